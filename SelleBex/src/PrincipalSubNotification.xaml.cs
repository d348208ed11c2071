/*
 * Builds, in code, a principal's notification menu page. It places a school logo loaded from the
 * server, three tappable images and a back image on one AbsoluteLayout. The constructor stores the
 * email, logo path, mobile number and school id in fields, and each tap pushes a modal page with
 * them. The image for all opens PrincipalNotificationPost, and the parent and teacher images open
 * PrincipalNotificationPostToPT with "Parent" or "Teacher". Back actions, by tap or by hardware
 * button, push Dashboard modally rather than popping, and on disappearing the content is dropped
 * and a collection is forced.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace SelleBex
{
    public partial class PrincipalSubNotification : ContentPage
    {
        /// <summary>
        /// These four fields keep the constructor arguments so the tap handlers and the methods
        /// below pass the same identity to every page they open.
        /// </summary>
        string schoolLogo = string.Empty;
        string mobileNo = string.Empty;
        string emailid = string.Empty;
        int school_id;

        /// <summary>
        /// Its IsVisible and IsRunning follow an IsBusy property on the indicator's binding
        /// context, which this constructor does not set.
        /// </summary>
        public ActivityIndicator indicator;

        public PrincipalSubNotification(string _emailId, string _schoolLogo, string _mobileNo, int _school_id)
        {
            // Clears a static value on NotificationFromPrincipal before any notification page can
            // be opened from here.
            NotificationFromPrincipal.notificationtype = "";
            indicator = new ActivityIndicator { Color = Color.White };
            indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay, null, null, null, null));
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay, null, null, null, null));
            // Sets the layout options if the indicator is inside an AbsoluteLayout.
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            indicator.IsVisible = true;


            this.BackgroundImage = "pribg.png";
            // The logo URI is the server base URL with the logo path appended, so the combined
            // string must parse as a URI, or the Uri constructor throws and the page is never
            // built.
            var imgSchoolLogo = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo))
            };

            mobileNo = _mobileNo;
            school_id = _school_id;
            schoolLogo = _schoolLogo;
            emailid = _emailId;

            // Device.OnPlatform picks the file per platform; on Windows Phone the images are read
            // from an Images folder instead of the root.
            var imgPostToAll = new Image
            {
				Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                    iOS: ImageSource.FromFile("All.png"),
                    Android: ImageSource.FromFile("All.png"),
                    WinPhone: ImageSource.FromFile("Images/All.png"))
            };


            // Despite the name, this is the parent button: its tap opens
            // PrincipalNotificationPostToPT with "Parent".
            var imgHistory = new Image
            {
                Source = Device.OnPlatform(
                    iOS: ImageSource.FromFile("Parent.png"),
                    Android: ImageSource.FromFile("Parent.png"),
                    WinPhone: ImageSource.FromFile("Images/Parent.png"))
            };

            // Despite the name, this is the teacher button: its tap opens
            // PrincipalNotificationPostToPT with "Teacher".
            var imgElection = new Image
            {

                Source = Device.OnPlatform(
                    iOS: ImageSource.FromFile("Teacher.png"),
                    Android: ImageSource.FromFile("Teacher.png"),
                    WinPhone: ImageSource.FromFile("Images/Teacher.png"))
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            // PushModalAsync is not awaited, so the handler returns at once while the page is
            // pushed.
            tapGestureRecognizer.Tapped += (s, e) => {
                Navigation.PushModalAsync(new PrincipalNotificationPost(emailid, schoolLogo, mobileNo, school_id, "", ""));
            };
            imgPostToAll.GestureRecognizers.Add(tapGestureRecognizer);

            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += (s, e) => {
                Navigation.PushModalAsync(new PrincipalNotificationPostToPT(emailid, schoolLogo, mobileNo, school_id, "", "", "Parent"));
            };
            imgHistory.GestureRecognizers.Add(tapGestureRecognizer1);


            var tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (s, e) => {
                Navigation.PushModalAsync(new PrincipalNotificationPostToPT(emailid, schoolLogo, mobileNo, school_id, "", "", "Teacher"));
            };
            imgElection.GestureRecognizers.Add(tapGestureRecognizer2);

            // Every child below uses AbsoluteLayoutFlags.All, so width and height are fractions of
            // the layout and x or y place the child within the space left over; on a 400-wide
            // layout imgElection is 160 wide and starts at (400 - 160) × 0.18 = 43.2.
            var absoluteLayout = new AbsoluteLayout();


            double btnHeighBig = 0.4;
            double btnWidthBig = 0.4;

            double btnHeight = 0.2;
            double btnWidth = 0.2;

            double btniosLayoutY = 0.55;
            double btnAndroidLayoutY = 0.55;
            // A y of -0.05 with height 0.2 shifts the logo above the top edge by 0.8 × 0.05, that
            // is 4 percent of the layout height.
            AbsoluteLayout.SetLayoutBounds(imgSchoolLogo, new Rectangle(0.5, -0.05, btnWidth, btnHeight));
            // The teacher and parent images share y 0.19 and size 0.4, at x 0.18 and 0.87, giving
            // two large buttons side by side.
            AbsoluteLayout.SetLayoutBounds(imgElection, new Rectangle(0.18, 0.19, btnWidthBig, btnHeighBig));
            AbsoluteLayout.SetLayoutBounds(imgHistory, new Rectangle(0.87, 0.19, btnWidthBig, btnHeighBig));
            // Only iOS and Android give the post-to-all image its bounds here; the two cases
            // differ only in height, 0.16 against 0.17.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    AbsoluteLayout.SetLayoutBounds(imgPostToAll, new Rectangle(0.52, btniosLayoutY, btnWidthBig, 0.16)); break;
                case Device.Android:
                    AbsoluteLayout.SetLayoutBounds(imgPostToAll, new Rectangle(0.52, btnAndroidLayoutY, btnWidthBig, 0.17)); break;

            }

            AbsoluteLayout.SetLayoutFlags(imgSchoolLogo, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgElection, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgHistory, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgPostToAll, AbsoluteLayoutFlags.All);

            // Children are drawn in insertion order, so the indicator, added first, lies beneath
            // the images.
            absoluteLayout.Children.Add(indicator);
            absoluteLayout.Children.Add(imgSchoolLogo);
            absoluteLayout.Children.Add(imgElection);
            absoluteLayout.Children.Add(imgHistory);
            absoluteLayout.Children.Add(imgPostToAll);

            var imgBack = new Image
            {
				Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                    iOS: ImageSource.FromFile("backbtn.png"),
                    Android: ImageSource.FromFile("backbtn.png"),
                    WinPhone: ImageSource.FromFile("Images/backbtn.png"))
            };
            var tapGestureRecognizerimgBack = new TapGestureRecognizer();
            tapGestureRecognizerimgBack.Tapped += (s, e) => {
                // Back pushes a new Dashboard with role "Principal" and the stored values instead
                // of popping, so each back press adds another modal page to the stack.
                Navigation.PushModalAsync(new Dashboard("Principal", mobileNo, school_id, 0, schoolLogo, emailid));
            };
            imgBack.GestureRecognizers.Add(tapGestureRecognizerimgBack);
            // The back image takes 7.5 percent of the width and 5 percent of the height near the
            // top-left corner.
            AbsoluteLayout.SetLayoutBounds(imgBack, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(imgBack, AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(imgBack);
            this.Content = absoluteLayout;
        }


        /// <summary>
        /// These three handlers open the same pages as the image taps above, in the same order:
        /// all, parent, teacher.
        /// </summary>
        void OnbtnTeacherEditAttendenceClicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new PrincipalNotificationPost(emailid, schoolLogo, mobileNo, school_id, "", ""));
        }
        void OnbtnTeacherShowAttendenceClicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new PrincipalNotificationPostToPT(emailid, schoolLogo, mobileNo, school_id, "", "", "Parent"));
        }
        void OnbtnTeacherTakeAttendenceClicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new PrincipalNotificationPostToPT(emailid, schoolLogo, mobileNo, school_id, "", "", "Teacher"));
        }
        /// <summary>
        /// Returning true marks the press as handled, so the default pop does not run and the
        /// Dashboard push takes its place.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushModalAsync(new Dashboard("Principal", mobileNo, school_id, 0, schoolLogo, emailid));
            return true;
        }
        /// <summary>
        /// Setting Content to null drops the layout and its tap handlers before the forced
        /// collection; only the constructor builds content, so showing this same instance again
        /// would show an empty page.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.Content = null;
            System.GC.Collect();
        }

    }
}
