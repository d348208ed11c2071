/*
 * Builds a detail page for one notification entirely in code. The constructor fetches the
 * notification's records through NetSync, copies their date, message, teacher name and link into
 * fields, and stacks labels for them in a scrolling layout under a back image. The type argument
 * sets the background and the fourth label: for "Teacher" it is a tappable "Student List" that
 * loads recipients into PreviewStudListPopUp, and otherwise it shows the teacher's name. Both the
 * back image and the hardware back button leave through a new modal Notification page built from
 * the same type, mobile number, school, student and logo values.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using SelleBex.NetOps;

using Rg.Plugins.Popup.Extensions;

namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParentNotificationDesc : ContentPage
    {
        /// <summary>
        /// Kept only so the back image and back button can rebuild the Notification page with the
        /// arguments this page was opened with; school_id, type and studentId below serve the same
        /// purpose.
        /// </summary>
        private string mobileNo = string.Empty;
        private string schoolLog = string.Empty;
        private int school_id;
        private string type = string.Empty;
        private int studentId;

        private string created_at = string.Empty;

        /// <summary>
        /// Holds the NetSync result from the constructor until OnDisappearing drops it.
        /// </summary>
        private dynamic dynJson;
        private string title = string.Empty;
        private string url = string.Empty;

        /// <summary>
        /// A field rather than a local because its text and tap behaviour depend on the type
        /// branch, and OnDisappearing clears it.
        /// </summary>
        private Label lblteachername;
        private string teacher_name = string.Empty;
        /// <summary>
        /// Values copied out of the fetched records; each starts empty and stays empty when the
        /// result has no items.
        /// </summary>
        private string url1 = string.Empty;
        private string created = string.Empty;
        private string msg = string.Empty;

        public ParentNotificationDesc(string _type,string _notiId,string _schoolLogo,string _mobileNo,int _school_id,int _studentId)
        {
            InitializeComponent();
            this.type = _type;

            school_id = _school_id;

            mobileNo = _mobileNo;

            schoolLog = _schoolLogo;

            studentId = _studentId;

            // Exact, case-sensitive comparison, so any other value, including "teacher", gets the
            // non-teacher background and label.
            if (_type == "Teacher")
            {
                BackgroundImage = "tea_bg.png";
            }
            else
            {
                BackgroundImage = "bgblack.png";
            }

            // Called synchronously, so no part of the page is built until this call returns.
            dynJson = NetSync.GetParentNotiDetails(_notiId);

            // Each item overwrites all four fields, so with several records the last one's values
            // are shown; with none, the labels show only their captions.
            foreach (var item in dynJson)
            {
                created = item.created;

                msg = item.msg;

                teacher_name = item.teacher_name;

                url1 = item.url;
            }

            var lbltitle = new Label()
                      {
                          Text = "Notification",
                          Font = Font.SystemFontOfSize(NamedSize.Large),
                          FontSize = 20,
                          BackgroundColor = Color.Transparent,
                          TextColor = Color.White,
                          VerticalOptions = LayoutOptions.Center,
                          HorizontalOptions = LayoutOptions.Center
                      };

            var lblcreated = new Label()
                             {
                                 Text = "Date:-" + created ?? "",
                                 TextColor = Color.White,
                                 Font = Font.SystemFontOfSize(16).WithAttributes(
                                        FontAttributes.None),
                                 VerticalOptions = LayoutOptions.Fill,
                                 HorizontalOptions = LayoutOptions.Fill
                             };

            var lblmsg = new Label()
                         {
                             Text = "Mesage:-" + msg ?? "",
                             TextColor = Color.White,
                             Font = Font.SystemFontOfSize(16).WithAttributes(
                                    FontAttributes.None),
                             VerticalOptions = LayoutOptions.Center,
                             HorizontalOptions = LayoutOptions.Fill
                         };

            if (_type == "Teacher")
            {
                lblteachername = new Label()
                                 {
                                     Text ="Student List",
                                     TextColor = Color.FromHex("#FFC300"),
                                     Font = Font.SystemFontOfSize(16).WithAttributes(
                                            FontAttributes.None),
                                     VerticalOptions = LayoutOptions.Fill,
                                     HorizontalOptions = LayoutOptions.Fill
                                 };

                var recognizerStudentList = new TapGestureRecognizer();

                // The list is fetched again on every tap, using the notification id captured from
                // the constructor argument and the fixed category "Notification"; the popup is
                // pushed only after the fetch completes.
                recognizerStudentList.Tapped += async (s, e) =>
                                                {
                                                    var _RelationList = await NetSync.Student_list(_notiId,"Notification");

                                                    await Navigation.PushPopupAsync(new PreviewStudListPopUp(_RelationList));
                                                };

                lblteachername.GestureRecognizers.Add(recognizerStudentList);
            }
            else
            {
                lblteachername = new Label()
                                 {
                                     Text ="Teacher Name:-"+teacher_name??"",
                                     TextColor = Color.White,
                                     Font = Font.SystemFontOfSize(16).WithAttributes(
                                            FontAttributes.None),
                                     VerticalOptions = LayoutOptions.Fill,
                                     HorizontalOptions = LayoutOptions.Fill
                                 };
            }

            var img = new Image()
                      {
                          Aspect = Aspect.AspectFit
                      };

            // Device.OnPlatform takes its iOS, Android and Windows Phone values in that order, so
            // only Windows Phone looks for the image under Images/.
            img.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"),
                                           ImageSource.FromFile("backbtn.png"),
                                           ImageSource.FromFile("Images/backbtn.png"));

            var tgrback = new TapGestureRecognizer();
            // Pushes a new modal Notification page rather than popping this one off the stack.
            tgrback.Tapped += (sender, e) => {
                Navigation.PushModalAsync(new Notification(type,mobileNo,school_id,studentId,schoolLog));
            };

            img.GestureRecognizers.Add(tgrback);

            var AbsoluteBox = new AbsoluteLayout();

            // With AbsoluteLayoutFlags.All every value is proportional: x sits at 1% and the width
            // is 7.5% of the layout's width, and the height is half its height; a y of 1.1 puts
            // the image slightly below bottom alignment.
            AbsoluteLayout.SetLayoutBounds(img, new Rectangle(.01, 1.1, 0.075, 0.5));

            AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.All);

            AbsoluteBox.Children.Add(img);

            var stackLayout_Box = new StackLayout();

            // Children appear in this order, so the message is shown above the date, and the link,
            // when present, comes last.
            stackLayout_Box.Children.Add(AbsoluteBox);
            stackLayout_Box.Children.Add(lbltitle);
            stackLayout_Box.Children.Add(lblmsg);
            stackLayout_Box.Children.Add(lblcreated);
            stackLayout_Box.Children.Add(lblteachername);
            stackLayout_Box.Spacing = 20;

            // The link row is added only when the record carried a non-empty url.
            if (!string.IsNullOrEmpty(url1))
            {
                var lblurl = new Label()
                             {
                                 Text = "Link:-"+url1??"",
                                 TextColor = Color.FromHex("#FFC300"),
                                 Font = Font.SystemFontOfSize(16).WithAttributes(
                                        FontAttributes.None),
                                 VerticalOptions = LayoutOptions.Fill,
                                 HorizontalOptions = LayoutOptions.Fill
                             };

                var recognizerlblurl = new TapGestureRecognizer();

                recognizerlblurl.Tapped += (s, e) =>
                                           {
                                               if (url1.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                                               {
                                                   Device.OpenUri(new Uri(url1));
                                               }
                                               else
                                               {
                                                   Device.OpenUri(new Uri("http://"+url1??"")
                                                            );
                                               }
                                           };

                lblurl.GestureRecognizers.Add(recognizerlblurl);

                stackLayout_Box.Children.Add(lblurl);
            }

            var sv_stacklayout_Box = new ScrollView()
                                     {
                                         Content = stackLayout_Box
                                     };

            this.Content = sv_stacklayout_Box;
        }

        protected override bool OnBackButtonPressed()
        {
            // popstatus is a static flag on PreviewStudListPopUp; when it is set, back closes that
            // popup and clears the flag instead of leaving the page.
            if (PreviewStudListPopUp.popstatus)
            {
                PreviewStudListPopUp.popstatus = false;
                Navigation.PopPopupAsync();
            }
            else
            {
                Navigation.PushModalAsync(new Notification(type, mobileNo, school_id, studentId, schoolLog));
            }

            // Returning true in both branches keeps the platform from applying its own back
            // navigation.
            return true;
        }

        protected override void OnDisappearing()
        {
            // Drops the page's references and its content, then forces a garbage collection.
            lblteachername = null;
            this.Content = null;
            dynJson = null;
            GC.Collect();
        }
    }
}
