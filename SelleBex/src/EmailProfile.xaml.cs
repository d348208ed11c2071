/*
 * Looks up the email address registered for a mobile number and account type, and shows it in an
 * alert. The constructor builds the whole page in code on an AbsoluteLayout with proportional
 * bounds. Two tap handlers hold the behaviour. The submit image checks connectivity and the
 * inputs, then awaits NetSync.ProfileEmail. The back image pushes a Login page modally, passing
 * the account type given to the constructor. When the page disappears it drops its content and
 * control references, so a reshown instance is blank and a new one must be built.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelleBex.NetOps;
using Plugin.Settings;
using Plugin.Connectivity;

namespace SelleBex
{
    public partial class EmailProfile : ContentPage
    {
        public static MasterDetailPage masterDetailPage;
        Entry passEntry;
        Picker accountType;
        public ActivityIndicator indicator;
        string _mobileNp = string.Empty;
        string _accountType = string.Empty;
        string _mobileNo = string.Empty;
        string accountTyp = string.Empty;
        string _schoolLogo = string.Empty;
        string mobileNO = string.Empty;

        public EmailProfile(string _mobileNo, string _type)
        {
            // Only the exact string "Teacher" gets the teacher background; any other value, null
            // included, gets the default image.
            _accountType = _type;
      
                if (_accountType == "Teacher")
                {
                    BackgroundImage = "tea_bg.png";
                }
                else
                {
                    BackgroundImage = "bg.png";
                }
           
            indicator = new ActivityIndicator { Color = Color.White };
            // Visibility and spinning both follow an IsBusy property on whatever binding context
            // the indicator inherits, not a value set in this page.
            indicator.SetBinding(IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
            // Proportional position 0.5,0.5 with AutoSize centres the spinner at its natural size.
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            Image imgBar = new Image();
            imgBar.Source = "accType.png";

            var mInfoImage = new Image
            {
                Aspect = Aspect.Fill,
            };

            // OnPlatform takes the iOS, Android and Windows Phone values in that order, and only
            // the Windows source is read from an Images folder.
            mInfoImage.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));

            var kidinfoImage = new Image
            {
                Aspect = Aspect.Fill,
            };

            kidinfoImage.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));

            Image submitbutton = new Image();
            submitbutton.Source = "submit.png";

            passEntry = new Entry { Placeholder = "Enter Mobile No.", Keyboard = Keyboard.Numeric };
            passEntry.TextColor = Color.White;
            passEntry.PlaceholderColor = Color.White;
            passEntry.BackgroundColor = Color.Transparent;

            // Item order gives index 0 to "Teacher" and 1 to "Parent". The submit handler sends
            // the chosen item's text itself, so these strings are what reach the server.
            accountType = new Picker();
            accountType.Title = "Select Account Type";
            accountType.Items.Add("Teacher");
            accountType.Items.Add("Parent");

            Button sub = new Button()
            {
                Text = "Submit",
                BorderColor = Color.White,
                TextColor=Color.Black
            };
            var layout = new AbsoluteLayout();

            // Under AbsoluteLayoutFlags.All, width and height are fractions of the layout, and
            // left = (layoutWidth − childWidth) × x. For a 400-wide layout, mInfoImage is 240 wide
            // with left (400 − 240) × 0.5 = 80. The entry and picker sit over the two rec images
            // at the same heights, .3 and .15, so the images act as their backdrops.
            AbsoluteLayout.SetLayoutBounds(mInfoImage, new Rectangle(.5, .3, 0.6, 0.1));
            AbsoluteLayout.SetLayoutBounds(kidinfoImage, new Rectangle(.5, .15, 0.6, 0.1));
            AbsoluteLayout.SetLayoutBounds(passEntry, new Rectangle(.6, .3, .5, .1));
            AbsoluteLayout.SetLayoutBounds(submitbutton, new Rectangle(.5, .49, .5, .1));
            AbsoluteLayout.SetLayoutBounds(accountType, new Rectangle(.6, .15, .5, .1));
            AbsoluteLayout.SetLayoutBounds(imgBar, new Rectangle(.25, .17, 0.075, 0.05));

            AbsoluteLayout.SetLayoutFlags(mInfoImage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(kidinfoImage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(passEntry, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(accountType, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBar, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(submitbutton, AbsoluteLayoutFlags.All);

            // Children later in the list draw on top. Each backdrop image is added before the
            // entry or picker it sits behind, and the indicator goes first, beneath everything.
            layout.Children.Add(indicator);
            layout.Children.Add(mInfoImage);
            layout.Children.Add(passEntry);
            layout.Children.Add(kidinfoImage);
            layout.Children.Add(imgBar);
            layout.Children.Add(accountType);
            layout.Children.Add(submitbutton);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Checks run in order: connection first, then a non-empty number and a chosen type.
            // Only when both pass is the network call awaited, and each failed check shows its own
            // alert.
            tapGestureRecognizer.Tapped += async (s, e) =>
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // SelectedIndex is -1 while no account type has been picked.
                    if (passEntry.Text != null && passEntry.Text != "" && accountType.SelectedIndex != -1)
                    {
                        string resValue=await NetSync.ProfileEmail(passEntry.Text, accountType.Items[accountType.SelectedIndex]);
                        // An empty result is read as an unknown number; anything else is shown as
                        // the address.
                        if (resValue != "")
                        {
                            await DisplayAlert("", "Your Email ID is "+resValue, "OK");

                        }
                        else
                        {
                            await DisplayAlert("", "Please Enter Correct Mobile No.", "OK");
                        }
                    }
                    else
                    {
                        await DisplayAlert("", "Please Fill All Details", "OK");
                    }
                }
                else
                {
                    await DisplayAlert("", "Please check your WIFI or Data Connection", "OK");
                }
            };
            submitbutton.GestureRecognizers.Add(tapGestureRecognizer);

            var mInfoBackImage = new Image
            {
                Aspect = Aspect.Fill,
            };
            mInfoBackImage.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"));
            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += (s, e) =>
            {
                // Goes back by pushing a new Login page modally, not by popping, so the modal
                // stack grows with each round trip.
                Navigation.PushModalAsync(new Login("Login", _accountType)
                );
            };
            mInfoBackImage.GestureRecognizers.Add(tapGestureRecognizer1);

            // Pins the back image near the top-left corner at 7.5% by 5% of the layout.
            AbsoluteLayout.SetLayoutBounds(mInfoBackImage, new Rectangle(.01, .04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(mInfoBackImage, AbsoluteLayoutFlags.All);
            layout.Children.Add(mInfoBackImage);


            Content = layout;
        }



        protected override void OnDisappearing()
        {
            // Clearing Content and the fields before the forced collection lets the controls be
            // reclaimed. base.OnDisappearing runs last.
            Content = null;
            passEntry = null;
            accountType = null;
            GC.Collect();
            base.OnDisappearing();
        }
    }
}
