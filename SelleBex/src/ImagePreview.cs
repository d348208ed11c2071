/*
 * Shows one image full screen in a zoomable view, on a background picked by the caller's role. The
 * other constructor arguments are kept only to rebuild the page named by formName. The on-screen
 * back button and the hardware back button both push a new instance of that page with those stored
 * values.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace SelleBex
{
    public class ImagePreview : ContentPage
    {
        private int studentId;
        private int school_id;
        private string assignmentId = string.Empty;
        private string type=string.Empty;
        private string schoolLogo = string.Empty;
        private string mobileNo = string.Empty;
        private string formName = string.Empty;
        private string email = string.Empty;
        public ImagePreview(string _formName, string _type, Image img, string url, string _assignmentId, string _schoolLogo, string _mobileNo, int _school_id, int _studentId,string _email)
        {
            email = _email;
            this.formName = _formName;
            this.type = _type;
            this.schoolLogo = _schoolLogo;
            this.mobileNo = _mobileNo;
            this.school_id = _school_id;
            this.studentId = _studentId;
            this.assignmentId = _assignmentId;

            // Any type other than "Parent" or "Principal" gets the teacher background.
            if (_type == "Parent")
            {
                BackgroundImage = "bgblack.png";
            }
            else if (_type == "Principal")
            {
                BackgroundImage = "pribg.png";
            }
            else
            {
                BackgroundImage = "tea_bg.png";
            }

            ZoomImage zoomImage = new ZoomImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 600,
                WidthRequest = 200,
                AnchorY = 50,
            };
            // A URL, when given, takes priority; img is read only when url is null or empty.
            if (string.IsNullOrEmpty(url))
            {
                zoomImage.Source = img.Source;
            }
            else
            {
                zoomImage.Source = ImageSource.FromUri(new Uri(url));
            }

            var btn_back = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
            };
            var tgr_back = new TapGestureRecognizer();
            tgr_back.Tapped += (s, e) =>
            {
                // Back pushes a fresh modal page instead of popping this one. The four names are
                // distinct, so at most one push runs, and an unknown formName does nothing. The
                // four constructors take the stored values in different orders.
                if (formName == "TimeTable")
                {
                    Navigation.PushModalAsync(new TimeTable(mobileNo, school_id, studentId,schoolLogo));
                }
                if (formName == "Scores")
                {
                    Navigation.PushModalAsync(new Scores(mobileNo, school_id, studentId,schoolLogo));
                }
                if (formName == "AssignmentDescription")
                {
                    Navigation.PushModalAsync(new AssignmentDescription(type, assignmentId, schoolLogo, mobileNo, school_id,studentId));
                }

                if (formName == "NotificationDescription")
                {
                    Navigation.PushModalAsync(new NotificationDescription(assignmentId, schoolLogo, type, school_id,studentId, email, mobileNo));
                }

            };

            AbsoluteLayout layout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(btn_back, new Rectangle(0.02, 0.05, 0.1, 0.05));
            // Proportional y is (layout height - child height) * 0.2, which is 0 when the height
            // is 1, so the image fills the whole layout. It is added before the back button, so
            // the button is drawn over it.
            AbsoluteLayout.SetLayoutBounds(zoomImage, new Rectangle(0, 0.2, 1, 1));
            AbsoluteLayout.SetLayoutFlags(btn_back, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(zoomImage, AbsoluteLayoutFlags.All);
            layout.Children.Add(zoomImage);
            layout.Children.Add(btn_back);

            btn_back.GestureRecognizers.Add(tgr_back);
            this.Content = layout;
        }
        /// <summary>
        /// Repeats the tap handler's routing and returns true, so the platform never pops this page
        /// itself, even when formName matches none of the names.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (formName == "TimeTable")
            {
                Navigation.PushModalAsync(new TimeTable(mobileNo, school_id, studentId,schoolLogo));
            }
            if (formName == "Scores")
            {
                Navigation.PushModalAsync(new Scores(mobileNo, school_id, studentId,schoolLogo));
            }
            if (formName == "AssignmentDescription")
            {
                Navigation.PushModalAsync(new AssignmentDescription(type, assignmentId, schoolLogo, mobileNo, school_id,studentId));
            }
            if (formName == "NotificationDescription")
            {
                Navigation.PushModalAsync(new NotificationDescription(assignmentId, schoolLogo, type, school_id, studentId, email, mobileNo));
            }
            
            return true;
        }
        protected override void OnDisappearing()
        {
            // The layout is built only in the constructor, so this page stays empty if it is shown
            // again.
            this.Content = null;
            GC.Collect();

            base.OnDisappearing();
         }
    }
}
