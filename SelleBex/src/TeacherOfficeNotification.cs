using System;
using Xamarin.Forms;
using SelleBex.NetOps;

namespace SelleBex
{
    public class TeacherOfficeNotification : ContentPage
    {
        /// <summary>
        /// The fetch result must be enumerable to serve as ItemsSource, and its items must be
        /// NetSync.ItemClass for the cast in the selection handler.
        /// </summary>
        dynamic dynJson;
        string schoolLog = string.Empty;
        string mobileNo = string.Empty;
        int school_id;
        int studentId;

        public TeacherOfficeNotification(string _type, string _mobileNo, int _school_id, int _studentId, string _schoolLogo)
        {
            schoolLog = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _school_id;
            studentId = _studentId;

            Image myLogoBanner = new Image
            {
                Aspect = Aspect.AspectFit,
            };
            // The logo path is appended to Constants.SERVER_URL and loaded from that address.
            myLogoBanner.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo ?? ""));
            Label headerLabel = new Label { Text = "Office Notification", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            BackgroundImage = "teabg.png";

            // Data is fetched only here, at construction, so the list shows what existed when the
            // page was created.
            dynJson = NetSync.fetchOfficeNotificationDetails (_mobileNo);

            // RowHeight -1 together with HasUnevenRows lets each row size itself to its four
            // labels.
            ListView mScheduleListView = new ListView
            {
                BackgroundColor=Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.FromHex("C8C7CC"),
                ItemsSource =dynJson,
                ItemTemplate = new DataTemplate(typeof(NotificationCell)),
                RowHeight = -1,
                HasUnevenRows = true
            };
            mScheduleListView.ItemSelected += (sender, e) =>
            {
                // ItemSelected also fires with a null item when the selection is cleared, so that
                // case is ignored.
                if (e.SelectedItem == null) return;
                string url=((NetSync.ItemClass)e.SelectedItem).url;
                if(!string.IsNullOrEmpty(url))
                {
                    if(url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        Device.OpenUri(new Uri(url));
                    }
                    else
                    {
                        Device.OpenUri(new Uri("http://"+ url) );
                    }
                }
            };

            AbsoluteLayout listlayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(myLogoBanner, new Rectangle(0.5, -0.05, 0.2, 0.2));
            AbsoluteLayout.SetLayoutBounds(headerLabel, new Rectangle(0.5, 0.093, 0.8, 0.2));
            // With proportional y, top = (H − 0.65H) × 0.8 = 0.28H, so the list spans from 28% to
            // 93% of the page height.
            AbsoluteLayout.SetLayoutBounds(mScheduleListView, new Rectangle(0.55, .8, 0.98, 0.65));

            AbsoluteLayout.SetLayoutFlags(myLogoBanner, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(headerLabel, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(mScheduleListView, AbsoluteLayoutFlags.All);

            // The list is added first so the logo and header draw above it where they overlap.
            listlayout.Children.Add(mScheduleListView);
            listlayout.Children.Add(myLogoBanner);
            listlayout.Children.Add(headerLabel);


            var mInfoImage = new Image
            {
                Aspect = Aspect.Fill,
            };

            mInfoImage.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"));
            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += (s, e) =>
            {
                // A page opened modally is popped. Otherwise a fresh "Teacher" Dashboard is pushed
                // with the saved mobile number, ids and logo, and an empty final argument.
                if (Navigation.ModalStack.Count > 0)
                    Navigation.PopModalAsync();
                else
                Navigation.PushModalAsync(new Dashboard("Teacher", mobileNo, school_id, studentId, _schoolLogo, "")
                );
            };
            mInfoImage.GestureRecognizers.Add(tapGestureRecognizer1);

            AbsoluteLayout.SetLayoutBounds(mInfoImage, new Rectangle(.01, .04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(mInfoImage, AbsoluteLayoutFlags.All);
            listlayout.Children.Add(mInfoImage);

            Content = listlayout;
        }

        /// <summary>
        /// Dropping dynJson does not empty the list, because the ListView keeps its own ItemsSource
        /// reference.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The content is kept, so the page is whole when it shows again.
            dynJson = null;
            GC.Collect();
        }


        /// <summary>
        /// Each row binds four labels by property name: title, msg, created and url. These names
        /// must match the item's properties for the text to appear.
        /// </summary>
        public class NotificationCell : ViewCell
        {
            public const int RowHeight = 100;

            public NotificationCell()
            {
                var titleLabel = new Label { TextColor = Color.White, FontAttributes = FontAttributes.Bold };
                titleLabel.SetBinding(Label.TextProperty, "title");

                var msgLabel = new Label { TextColor = Color.White, FontAttributes = FontAttributes.Bold };
                msgLabel.SetBinding(Label.TextProperty, "msg");

                var dateLabel = new Label { TextColor = Color.White };
                dateLabel.SetBinding(Label.TextProperty, "created");

                // The url line is coloured yellow to set it apart from the white title, message
                // and date.
                var urlLabel = new Label { TextColor = Color.FromHex("#FFC300") };
                urlLabel.SetBinding(Label.TextProperty, "url");

                var stackLayout = new StackLayout
                {
                    Spacing = 2,
                    Padding = 5
                };
                stackLayout.Children.Add(titleLabel);
                stackLayout.Children.Add(msgLabel);
                stackLayout.Children.Add(dateLabel);
                stackLayout.Children.Add(urlLabel);
                View = stackLayout;
            }
        }
    }
}
