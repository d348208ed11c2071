/*
 * Builds a registration page in code, with e-mail, password and mobile number entries and an
 * account type picker placed at fixed positions on an AbsoluteLayout. Tapping the register image
 * checks connectivity, the required fields and the e-mail format, then hands off to mobileNoCheck.
 * mobileNoCheck sends the details through NetSync.checkMobileNO and turns the reply text into an
 * alert or an OTP page. Other taps switch the main page to Login or ForgotPassword, or show a
 * ToolTip modal when no login hint record is stored. The entry fields are shared state read by
 * both the tap handler and mobileNoCheck, and OnDisappearing clears them once the page stops being
 * the main page.
 */
using SelleBex.NetOps;
using SelleBex.SkoolSQLite;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text.RegularExpressions;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Registration : ContentPage
    {
        /// <summary>
        /// Queried by onLoginClicked for stored login hint records.
        /// </summary>
        SkoolSQLite.Skooldb database;
        Entry emailEntry;
        Entry passEntry;
        string LoginName = string.Empty;
        string password = string.Empty;
        string Status = string.Empty;
        string LoginType = string.Empty;
        Picker accountType;
        Entry mobileNoEntry;
        public ActivityIndicator indicator;
        /// <summary>
        /// Assigned only when the server reply reports a suspended account.
        /// </summary>
        string mobileNO = string.Empty;
        /// <summary>
        /// Holds the last ToolTip pushed by the login tap.
        /// </summary>
        ToolTip popuppage;  


        /// <summary>
        /// Creates the controls, wires the tap and click handlers and assigns the layout as
        /// Content; no network or database work happens until a tap.
        /// </summary>
        public Registration()
        {

            this.indicator = new ActivityIndicator
            {
                Color = Color.White
            };

            // Set up the "triggers" that starts the activity indicator.
            indicator.SetBinding(ActivityIndicator.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));

            // Set up the layout to include the ActivityIndicator.
            AbsoluteLayout.SetLayoutFlags(indicator,
                AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5,
                AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            Image createImg = new Image
            {
                Source = "register.png"
            };

            Image accTypeImg = new Image
            {
                Source = "accType.png"
            };

            Image emailImg = new Image
            {
                Source = "email.png"
            };

            Image passImg = new Image
            {
                Source = "lock.png"
            };

            Image mobileNoImg = new Image
            {
                Source = "mobile.png"
            };


            emailEntry = new Entry { Placeholder = "E-mail" };
            emailEntry.TextColor = Color.White;
            emailEntry.PlaceholderColor = Color.White;
            emailEntry.BackgroundColor = Color.Transparent;

            passEntry = new Entry { Placeholder = "Password", IsPassword = true };
            passEntry.TextColor = Color.White;
            passEntry.PlaceholderColor = Color.White;
            passEntry.BackgroundColor = Color.Transparent;

            mobileNoEntry = new Entry { Placeholder = "Mobile Number" };
            mobileNoEntry.TextColor = Color.White;
            mobileNoEntry.PlaceholderColor = Color.White;
            mobileNoEntry.BackgroundColor = Color.Transparent;

            // Item order fixes the indices: 0 is Teacher and 1 is Parent, while -1 means nothing
            // is picked; the chosen item's text is what gets sent as the account type.
            accountType = new Picker { Title = "Select Account Type" };
            accountType.Items.Add("Teacher");
            accountType.Items.Add("Parent");

           


            
            BackgroundImage = "bg.png";
            Button submit = new Button
            {
                Text = "Register",
                BorderColor = Color.White,
                TextColor = Color.Black
            };


            submit.Clicked += OnSubmitClicked;

            Label loginViaAccount = new Label
            {
                Text = "Login / Forgot Password ",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
            };

            Label forgotAccount = new Label
            {
                Text = "",
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,

            };

            TapGestureRecognizer loginTap = new TapGestureRecognizer();
            loginTap.Tapped += (s, e) =>
            {
                // Stays 0 only when fetchLoginHintStatus yields no records, which decides between
                // going to Login and showing the tooltip.
                int status = 0;
                Skooldb database = new Skooldb();
                foreach (HintStatus hstatus in database.fetchLoginHintStatus())
                {
                    status = 1;
                    // Runs once per record, so any stored hint record replaces the main page with
                    // Login.
                    Application.Current.MainPage = new Login("Login", "Account Type");
                }

                if (status == 0)
                {
                    // Without a stored hint, a tooltip modal is shown over this page instead of
                    // leaving it.
                    Navigation.PushModalAsync(popuppage = new ToolTip("Log In", "", 0, 0, "", ""));
                }

            };
            loginViaAccount.GestureRecognizers.Add(loginTap);

            indicator.IsVisible = true;

            TapGestureRecognizer tapReg = new TapGestureRecognizer();
            tapReg.Tapped += (s, e) =>
            {
                indicator.IsRunning = true;
                // Connectivity is checked first, so nothing is validated while offline.
                if (CrossConnectivity.Current.IsConnected == true)
                {
                    string EMAILPATTERN = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";
                    // All four inputs are required; null or empty text, or a picker with
                    // SelectedIndex -1, stops here.
                    if (String.IsNullOrEmpty(emailEntry.Text) || String.IsNullOrEmpty(passEntry.Text) || accountType.SelectedIndex == -1 || String.IsNullOrEmpty(mobileNoEntry.Text))
                    {
                        DisplayAlert("", "Please Fill All Details", "OK");
                    }
                    else if (Regex.IsMatch(emailEntry.Text.Trim(), EMAILPATTERN))
                    {
                        string scrubbedUser = Regex.Replace(emailEntry.Text.Trim(), EMAILPATTERN, string.Empty);
                        if (scrubbedUser.Length == 0)
                        {
                            indicator.IsRunning = true;
                            // Only this path reaches the server, with all fields filled and the
                            // whole e-mail text matching the pattern.
                            mobileNoCheck(mobileNoEntry.Text);
                        }
                        else
                        {
                            DisplayAlert("", "Please  enter correct email address", "OK");
                        }
                    }
                    else
                    {
                        DisplayAlert("", "Please  enter correct email address", "OK");
                    }
                }
                else
                {
                    // Offline is the only branch here that stops the indicator.
                    indicator.IsRunning = false;
                    DisplayAlert("", "Please check your WIFI or Data Connection", "OK");
                }
            };
            createImg.GestureRecognizers.Add(tapReg);

            TapGestureRecognizer tapForgot = new TapGestureRecognizer();
            tapForgot.Tapped += (s, e) =>
            {
                indicator.IsRunning = true;
                // Replacing the main page makes OnDisappearing clear this page's fields.
                Application.Current.MainPage = new ForgotPassword("Register");
            };
            forgotAccount.GestureRecognizers.Add(tapForgot);

            AbsoluteLayout layout = new AbsoluteLayout();

            // Rows are 50 units apart, starting at y 120; each icon sits 7 units below its entry's
            // top and to the left of the entry at x 40.
            AbsoluteLayout.SetLayoutBounds(emailImg, new Rectangle(12, 127, 28, 35));
            AbsoluteLayout.SetLayoutBounds(emailEntry, new Rectangle(40, 120, 270, 50));
            AbsoluteLayout.SetLayoutBounds(passImg, new Rectangle(12, 177, 28, 35));
            AbsoluteLayout.SetLayoutBounds(passEntry, new Rectangle(40, 170, 270, 50));
            AbsoluteLayout.SetLayoutBounds(mobileNoImg, new Rectangle(12, 227, 28, 35));
            AbsoluteLayout.SetLayoutBounds(mobileNoEntry, new Rectangle(40, 220, 270, 50));
            AbsoluteLayout.SetLayoutBounds(accTypeImg, new Rectangle(12, 277, 28, 35));
            AbsoluteLayout.SetLayoutBounds(accountType, new Rectangle(40, 270, 270, 50));
            AbsoluteLayout.SetLayoutBounds(createImg, new Rectangle(30, 340, 300, 45));
            AbsoluteLayout.SetLayoutBounds(loginViaAccount, new Rectangle(93, 405, 220, 30));
            AbsoluteLayout.SetLayoutBounds(forgotAccount, new Rectangle(133, 405, 220, 30));

            layout.Children.Add(indicator);
            layout.Children.Add(indicator);
            layout.Children.Add(createImg);
            layout.Children.Add(accTypeImg);
            layout.Children.Add(emailImg);
            layout.Children.Add(passImg);
            layout.Children.Add(mobileNoImg);
            layout.Children.Add(emailEntry);
            layout.Children.Add(passEntry);
            layout.Children.Add(mobileNoEntry);
            layout.Children.Add(accountType);
            layout.Children.Add(loginViaAccount);
            layout.Children.Add(forgotAccount);
            Content = layout;
        }

        /// <summary>
        /// Goes straight to mobileNoCheck without the connectivity and field checks that the
        /// register image tap performs.
        /// </summary>
        void OnSubmitClicked(object sender, EventArgs e)
        {


            this.indicator.IsRunning = true;

            mobileNoCheck(this.mobileNoEntry.Text);
        }

        /// <summary>
        /// Same hint lookup as the login tap, but it pushes Login modally instead of replacing the
        /// main page.
        /// </summary>
        void onLoginClicked(object sender, EventArgs e)
        {
            int val = 0;
            foreach (HintStatus hstatus in database.fetchLoginHintStatus())
            {
                val = 1;
            }

            if (val == 1)
            {
                Navigation.PushModalAsync(new Login("Login", "Account Type"));
            }
            else
            {
                Navigation.PushModalAsync(new ToolTip("Register", "", 0, 0, "", ""));
            }

        }


        /// <summary>
        /// Posts the mobile number, e-mail, password and selected account type text, then picks an
        /// outcome by searching the reply for marker substrings. It is async void, so callers
        /// cannot await it, and it reads the entry fields again after the await.
        /// </summary>
        public async void mobileNoCheck(string _mobileNo)
        {
            String reply = await NetSync.checkMobileNO(_mobileNo, this.emailEntry.Text, this.passEntry.Text, accountType.Items[accountType.SelectedIndex]);

            // The checks run in order, so a reply containing both "failed" and "Administrator" is
            // handled as failed.
            if (reply.Contains("AllReadyRegister"))
            {
                await DisplayAlert("", "You are already registered user , kindly Login", "OK");
            }
            else if (reply.Contains("failed"))
            {
                await DisplayAlert("", "Mobile number not register on web,Contact your school administrator", "OK");
            }
            else if(reply.Contains("Administrator"))
            {
                this.mobileNO = _mobileNo;
                await DisplayAlert("", "Your account has been suspended kindly contact your Administrator", "OK");
            }
            else
            {

                // Any other non-empty reply counts as success and is passed to the OTP page as its
                // second argument; an empty reply means the account is not registered.
                if (!String.IsNullOrEmpty(reply))
                {
                    await Navigation.PushModalAsync(new OTP(accountType.Items[accountType.SelectedIndex], reply, mobileNoEntry.Text, 0, 0, "", emailEntry.Text, passEntry.Text));
                }
                else
                {
                    await DisplayAlert("", "Account not register on web ", "OK");
                }
            }

        }

        /// <summary>
        /// Shows a success or error alert based only on the boolean result of
        /// NetSync.forgotPassword.
        /// </summary>
        public async void forgotPassword(string _mobileNo, string _accountType)
        {
            bool value = await NetSync.forgotPassword(_mobileNo, _accountType);

            if (value == true)
            {
                await DisplayAlert("", "Password Has been MAiled To your register emailid", "OK");
            }
            else
            {
                await DisplayAlert("", "Error while sending Mail,Please try again", "OK");
            }
        }


        void OnAppearing(EventArgs e)
        {
        }

        /// <summary>
        /// Returning true consumes the back press, so the page is never popped; the app is closed
        /// through the platform service when one is registered.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var closeSettings = DependencyService.Get<App_Code.ICloseApplication>();

            if (closeSettings != null)
            {
                closeSettings.closeApplication();
            }
            return true;
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // A modal pushed over this page leaves it as the main page, so it is kept intact.
            if (Application.Current.MainPage == this)
            {
                return;
            }

            // Content and the entry fields are cleared when the page is replaced as the main page,
            // so the page cannot be shown again without being rebuilt; mobileNoCheck still reads
            // these fields after its await and would fail if the page left meanwhile.
            this.Content = null;
            emailEntry = null;
            passEntry = null;
            mobileNoEntry = null;
            accountType = null;
            // Forces a collection right after the page drops its references to the content and
            // entries.
            GC.Collect();
        }


    }
}
