/*
 * Shows a parent's welcome screen and routes onward from it. The constructor keeps the number,
 * school, student and logo values and lays out labels and tap targets in a proportional
 * AbsoluteLayout. Each target pushes a modal page: switch student opens SchoolSelect, logout
 * deletes the stored registration and opens Login, and continue opens Dashboard or a
 * principal-notification ToolTip. Continue first awaits the notification count from NetSync and
 * passes it on, and the local hint table picks the page. Back asks a platform service to close the
 * app, and WelcomeToolTip is a popup leading to a Forgot Password ToolTip.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using SelleBex.NetOps;
using SelleBex.SkoolSQLite;
using Plugin.Connectivity;
using SelleBex.App_Code;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

namespace SelleBex
{
    public class Welcome : ContentPage
    {
        Entry studentName;
        /// <summary>
        /// school_id, studentId and schoolLogo are passed unchanged to every page opened from here.
        /// </summary>
        int school_id;
        int studentId;
        private string schoolName = string.Empty;
        string mobileNo = string.Empty;
        string schoolLogo = string.Empty;
        /// <summary>
        /// The parent's number and the school and student ids are kept for the notification count and
        /// for the pages opened from here.
        /// </summary>
        public Welcome(string _mobileNo,int _school_id, int _studentId, string _studentName,string _schoolLogo)
        {
            mobileNo = _mobileNo;
            Image cont = new Image
            {
                Aspect = Aspect.Fill,
                Source =  Device.OnPlatform(ImageSource.FromFile("cont.png"),
                                                   ImageSource.FromFile("cont.png"),
                                                   ImageSource.FromFile("Images/cont.png"))
            };
            Image refresh = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("refresh.png"),
                                                  ImageSource.FromFile("refresh.png"),
                                                  ImageSource.FromFile("Images/refresh.png"))
                        
            };
            // One recognizer serves both the refresh image and the Switch Student label, so both
            // open school selection for a parent.
            var RefreshImageTap = new TapGestureRecognizer();
            RefreshImageTap.Tapped += (s, e) =>
            {
                Navigation.PushModalAsync(new SchoolSelect("Parent"));
            };
            Label switchStudent = new Label
            {
                Text = "Switch Student",
                BackgroundColor = Color.Transparent,
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                TextColor = Color.White
            };
            refresh.GestureRecognizers.Add(RefreshImageTap);
            switchStudent.GestureRecognizers.Add(RefreshImageTap);
            schoolLogo = _schoolLogo;
            school_id = _school_id;
            studentId = _studentId;
            Label welcomeLabel = new Label
            {
                Text = "Welcome",
                BackgroundColor = Color.Transparent,
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                TextColor = Color.White
            };
            // A null student name is shown as empty text.
            Label userLabel = new Label
            {
                Text = _studentName!=null?_studentName:"",
                BackgroundColor = Color.Transparent,
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize =20,
                TextColor = Color.White
            };
            _studentName?.Trim();
            Button btnWelcome = new Button
            {
                Text = "Continue",
                Font=Font.SystemFontOfSize(NamedSize.Large)
            };
            btnWelcome .Clicked += onbtnWelcomeClicked;

            Label logout = new Label{
                Text = "Logout",
                TextColor = Color.White,
                Font=Font.SystemFontOfSize(NamedSize.Large),
                FontSize=20

            };
            var LogoutImageTap = new TapGestureRecognizer();
            LogoutImageTap.Tapped += (s, e) =>
            {
                // The local registration record is deleted before Login is pushed.
                Skooldb db = new Skooldb();
                db.Deleteregistrationdetails();
                Navigation.PushModalAsync(new Login("Login", "Account Type"));
            };
            logout.GestureRecognizers.Add(LogoutImageTap);
            var continueTap = new TapGestureRecognizer();
            // The count is awaited before any page is built, so a slow call delays navigation and
            // a failing one stops it.
            continueTap.Tapped += async (s, e) =>
            {
                bool hintSeen = false;
                string ntfnCount = string.Empty;

                ntfnCount = await NetSync.NotificationCount(studentId);
                // Only whether at least one hint row exists matters; the loop stops at the first
                // and reads nothing from it. An empty result leads to the ToolTip, any row to the
                // Dashboard.
                foreach (HintStatus hint in new Skooldb().fetchPrincNotiHintStatus())
                {
                    hintSeen = true;
                    break;
                }
                if (hintSeen)
                    await Navigation.PushModalAsync(new Dashboard("Parent", mobileNo, school_id, studentId, schoolLogo, ntfnCount));
                else
                    await Navigation.PushModalAsync(new ToolTip("Principal Notification", mobileNo, school_id, studentId, schoolLogo, ntfnCount));
            };
            cont.GestureRecognizers.Add(continueTap);
            BackgroundImage = "bg.png";
           
            AbsoluteLayout AbsoluteLayoutObject = new AbsoluteLayout();
            // With flags All, x and y place each view within the free space and width and height
            // are fractions of the layout; for example cont at (0.5, 0.7, 0.4, 0.1) is 40% wide
            // and centred, since 0.5 splits the remaining 60% evenly.
            AbsoluteLayout.SetLayoutBounds(logout, new Rectangle(0.1, 0.3, 0.3, 0.3));
            AbsoluteLayout.SetLayoutBounds(refresh, new Rectangle(0.75, 0.17, 0.075, 0.05));
            AbsoluteLayout.SetLayoutBounds(switchStudent, new Rectangle(0.999, 0.24, 0.45, 0.1));
            AbsoluteLayout.SetLayoutBounds(welcomeLabel, new Rectangle(0.52, 0.52, 0.3, 0.1));
            AbsoluteLayout.SetLayoutBounds(cont, new Rectangle(0.5, 0.7, 0.4, 0.1));
           AbsoluteLayout.SetLayoutFlags(welcomeLabel, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(logout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(refresh, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(switchStudent, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(userLabel, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(cont, AbsoluteLayoutFlags.All);
            AbsoluteLayoutObject.Children.Add(welcomeLabel);
            AbsoluteLayoutObject.Children.Add(userLabel);
            AbsoluteLayoutObject.Children.Add(logout);
           AbsoluteLayoutObject.Children.Add(refresh);
            AbsoluteLayoutObject.Children.Add(switchStudent);
            AbsoluteLayoutObject.Children.Add(cont);

            this.Content = AbsoluteLayoutObject;
        }

        /// <summary>
        /// Unlike the continue image, this handler skips the hint check and always opens the
        /// Dashboard once the count arrives.
        /// </summary>
        async void onbtnWelcomeClicked(object sender, EventArgs e)
        {
            string ntfnCount = string.Empty;

            ntfnCount = await NetSync.NotificationCount(studentId);

            await Navigation.PushModalAsync(new Dashboard("Parent", mobileNo, school_id, studentId, schoolLogo, ntfnCount));

        }
        protected override bool OnBackButtonPressed()
        {
            // Get returns null when no platform has registered an implementation, and then the
            // back press is still swallowed.
            var closer = DependencyService.Get<ICloseApplication>();
            if (closer != null)
                closer.closeApplication();

            // Returning true cancels the default back navigation, so back never returns to earlier
            // pages from here.
            return true;
        }
        /// <summary>
        /// The content is kept when the page is hidden, so it is whole when it shows again; the
        /// constructor alone builds it.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            studentName = null;

            // GC.Collect forces a blocking collection of all generations each time the page hides.
            GC.Collect();
        }
    }

    /// <summary>
    /// This popup page is shown through the Rg popup stack, and it closes itself with
    /// PopPopupAsync.
    /// </summary>
    public class WelcomeToolTip : Rg.Plugins.Popup.Pages.PopupPage
    {

        public WelcomeToolTip()
        {
            BackgroundImage = "demo.png";



            Label schoolDetails = new Label
            {
                Text = "Click Here To see Child School Details",
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.White
            };
            Label continueLabel = new Label
            {
                Text = "Continue",
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.White
            };

            var callToolTip = new TapGestureRecognizer();
            callToolTip.Tapped += async (s, e) =>
            {
                // The popup is removed first, and then a ToolTip for "Forgot Password" is pushed
                // with empty strings and zero ids.
                await Navigation.PopPopupAsync();
                await Navigation.PushModalAsync(new ToolTip("Forgot Password", "",0,0,"",""));

            };
            continueLabel.GestureRecognizers.Add(callToolTip);
            AbsoluteLayout AbsoluteLayoutMonth = new AbsoluteLayout();
            // Without layout flags these rectangles are absolute units: both labels are 220 by 30
            // at x 10, one at y 200 and the next 40 below.
            AbsoluteLayout.SetLayoutBounds(schoolDetails, new Rectangle(10, 200, 220, 30));
            AbsoluteLayout.SetLayoutBounds(continueLabel, new Rectangle(10, 240, 220, 30));

            AbsoluteLayoutMonth.Children.Add(schoolDetails);
            AbsoluteLayoutMonth.Children.Add(continueLabel);

            Content = AbsoluteLayoutMonth;
        }
    }
}
