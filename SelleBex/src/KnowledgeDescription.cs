/*
 * Shows one knowledge entry fetched by its id. The constructor picks a background by user role and
 * fetches the entry synchronously through NetOps.NetSync.GetKnowledgeDetails. It then copies out
 * the title, message and link and builds the whole view tree once. Role, contact and id values are
 * kept in fields so the hardware back handler can open the same ParentKnowledge page as the
 * on-screen back image. Leaving the page drops both the view and the fetched data.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KnowledgeDescription : ContentPage
    {
        private string url1 = string.Empty;
        private string title = string.Empty;
        private string msg = string.Empty;
        private string type = string.Empty;
        private dynamic dynJson;
        /// <summary>
        /// These fields, with type, copy constructor arguments so OnBackButtonPressed can pass them
        /// on; id holds the student id.
        /// </summary>
        private string schoolLogo1 = string.Empty;
        private string mobileNo = string.Empty;
        private int school_id;
        private int id;
        private string emailid = string.Empty;

        public KnowledgeDescription(string _type, string _KnowledgeId, string _schoolLogo, string _mobileNo, int _school_id, int _studentId, string _emailId)
        {
            id = _studentId;
            mobileNo = _mobileNo;
            school_id = _school_id;
            schoolLogo1 = _schoolLogo;
            emailid = _emailId;
            type = _type;

            // Any role other than Principal or Teacher, including null, gets the dark background.
            if (_type == "Principal")
            {
                this.BackgroundImage = "pribg.png";
            }
            else if (_type == "Teacher")
            {
                this.BackgroundImage = "teabg.png";
            }
            else
            {
                this.BackgroundImage = "bgblack.png";
            }

            // The fetch runs inside the constructor, so the page is only built after it returns; a
            // null result leaves title, msg and url1 as empty strings.
            dynJson = NetOps.NetSync.GetKnowledgeDetails(_KnowledgeId);

            if (dynJson != null)
            {
                // Each item overwrites the previous values, so with several items the last one is
                // shown.
                foreach (var item in dynJson)
                {
                    title = item.title;

                    msg = item.msg;
                    url1 = item.url1;
                }
            }

            Label lblheader = new Label
            {
                Text = "Knowledge",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Label lblTitle = new Label
            {
                Text = "Title:-" + title,
                TextColor = Color.White,
                Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Label lblmsg = new Label
            {
                Text = "Message:-" + msg,
                TextColor = Color.White,
                Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill
            };

            Label lblspace = new Label
            {
                Text = "  ",
                TextColor = Color.White,
                Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill
            };
            Image img = new Image { Aspect = Aspect.Fill };
            // OnPlatform takes the iOS, Android and Windows Phone sources in that order; only the
            // last looks in the Images folder.
            img.Source = Device.OnPlatform(
                    ImageSource.FromFile("backbtn.png"),
                    ImageSource.FromFile("backbtn.png"),
                    ImageSource.FromFile("Images/backbtn.png"));
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += (s, e) =>
            {
                // Back opens a new ParentKnowledge page modally on top instead of popping this
                // one.
                Navigation.PushModalAsync(new ParentKnowledge(_type, _mobileNo, _school_id, _studentId, _schoolLogo, _emailId));
            };
            img.GestureRecognizers.Add(backTap);
            AbsoluteLayout absolute = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All every value is a proportion of the layout, so the image
            // is 7.5% of its width and half its height.
            AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0.01, 1.1, 0.075, 0.5));

            AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.All);
            absolute.Children.Add(img);

            StackLayout stack = new StackLayout();
            stack.Children.Add(absolute);
            stack.Children.Add(lblheader);
            stack.Children.Add(lblTitle);
            stack.Children.Add(lblmsg);

            // The link row only appears when url1 is non-empty; a null url1 from the fetch does
            // not pass this check.
            if (!string.IsNullOrEmpty(url1))
            {
                Label lblurl1 = new Label
                {
                    Text = "Link:-" + url1,
                    TextColor = Color.FromHex("#FFC300"),
                    Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };

                if (_type == "Principal")
                {
                    lblurl1.TextColor = Color.Yellow;
                }
                var imgurlEvent = new TapGestureRecognizer();
                imgurlEvent.Tapped += (s, e) =>
                {
                    if (url1.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        Device.OpenUri(new Uri(url1));

                    }
                    else
                    {
                        Device.OpenUri(new Uri("http://" + url1));

                    }
                };
                lblurl1.GestureRecognizers.Add(imgurlEvent);

                stack.Children.Add(lblurl1);
            }
            stack.Children.Add(lblspace);

            stack.Spacing = 10;
            var sview = new ScrollView
            {
                Content = stack
            };
            Content = sview;
        }

        /// <summary>
        /// Releases the view tree and the fetched data, then forces a collection. The content is
        /// built only in the constructor, so this instance stays blank if it is shown again.
        /// </summary>
        protected override void OnDisappearing()
        {
            Content = null;
            dynJson = null;
            GC.Collect();
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {

            // Opens the same page as the back image, using the stored fields; returning true stops
            // the platform's default back handling.
            Navigation.PushModalAsync(new ParentKnowledge(type, mobileNo, school_id, id, schoolLogo1, emailid));
            return true;
        }
    }
}
