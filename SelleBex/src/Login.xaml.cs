/*
 * Builds a login page in code and picks one of two layouts from the constructor's action argument.
 * "Login" gives email, password and account-type fields that are validated and then checked by the
 * server. Any other value gives a password-only form that is checked against the local Skooldb. On
 * success, a Principal goes on to an OTP page built from school data fetched by email, and other
 * account types go to SchoolSelect. The forgot-password handlers take the mobile number and
 * account type from the last registration row stored locally. Both layouts share one busy
 * indicator, which handlers start and LoginFromServer stops.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using System.Text.RegularExpressions;
using SelleBex.App_Code;
using SelleBex.SkoolSQLite;
using SelleBex.NetOps;
using Plugin.Connectivity;
namespace SelleBex
{
    public partial class Login : ContentPage
    {
        public static MasterDetailPage masterDetailPage;
        /// <summary>
        /// Handlers replace this with a fresh Skooldb before reading registration rows, but the
        /// password check in the constructor uses the instance created there.
        /// </summary>
        Skooldb database;
		string accountTyp = string.Empty;
		Entry emailEntry;
		Entry passEntry;
		Picker accountType;
		/// <summary>
		/// Holds the mobile number of the last registration row read, which is passed to the
		/// forgot-password flows; it stays empty if no row exists.
		/// </summary>
		string _mobileNp = string.Empty;
		/// <summary>
		/// Inside the constructor, the parameter of the same name hides this field, so the lambdas
		/// there read and write the captured parameter instead; only the methods after the
		/// constructor use this field.
		/// </summary>
		string _accountType = string.Empty;
		public ActivityIndicator indicator;
		/// <summary>
		/// Set by schoolLogoFetch from the fetched school data and passed to the OTP page.
		/// </summary>
		string _mobileNo = string.Empty;
		string _schoolLogo = string.Empty;
		string mobileNO = string.Empty;
		/// <summary>
		/// The action selects the layout and the account type selects the background image; both
		/// are compared exactly, so case matters.
		/// </summary>
		public Login(string action,string _accountType)
		{
			if(_accountType=="Teacher"){
				this.BackgroundImage = "tea_bg.png";
			}else if(_accountType=="Principal") {
				this.BackgroundImage = "pribg.png";
			}else {
				this.BackgroundImage = "bg.png";
			}

			// One indicator serves both layouts; its visibility and running state are bound to
			// IsBusy on the page's binding context, and handlers also set IsRunning directly.
			indicator = new ActivityIndicator { Color = Color.White };
			indicator.SetBinding(ActivityIndicator.IsVisibleProperty, new Binding("IsBusy"));
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
			AbsoluteLayout.SetLayoutFlags(indicator,AbsoluteLayoutFlags.PositionProportional);
			// Proportional position with automatic size centres the indicator at its natural size,
			// whatever the screen dimensions.
			AbsoluteLayout.SetLayoutBounds(indicator,new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			database = new Skooldb();

                // Only the exact string "Login" builds the full form; any other value, including
                // null, builds the password-only form.
                if ("Login" == action)
                {
				Image accountTypeIcon = new Image
				{
                        	Source="accType.png"
                    };

				Image emailIcon = new Image
				{
                        	Source="email.png"
                    	};

			Image passIcon = new Image
				{
                        	Source="lock.png"
                    	};
				emailEntry = new Entry
                        	{
                        	Placeholder = "E-mail",
                    	};
				emailEntry.TextColor = Color.White;
				emailEntry.PlaceholderColor = Color.White;
				emailEntry.BackgroundColor = Color.Transparent;
				passEntry = new Entry
				{
					IsPassword = true,
					Placeholder = "Password",
				};
				passEntry.TextColor = Color.White;
				passEntry.PlaceholderColor = Color.White;
				passEntry.BackgroundColor = Color.Transparent;
				accountType = new Picker
				{
					Title = "Select Account Type"
				};
				// The selected item's text, not its index, is sent to the server and later
				// compared with "Principal", so these strings must match what the server and the
				// rest of the page expect.
				accountType.Items.Add("Teacher");
				accountType.Items.Add("Parent");
				accountType.Items.Add("Principal");
				
                    	Button loginButton = new Button
                    	{
                        	Text = "Log In",
				BorderColor = Color.White,
				TextColor = Color.Black,
                        	
                    	};
                    	loginButton.Clicked += onLoginClicked;
                    	var forgotPassword = new Label
                    	{
                        	Text = "Forgot Email ",
                        	Font = Font.SystemFontOfSize(NamedSize.Small),
                        	FontSize = 16,
						BackgroundColor = Color.Transparent,
						TextColor=Color.White,
                    	};

                    	var forgotPasswordTapped = new TapGestureRecognizer();
                    	// When the device is online, every registration row is read and the last
                    	// one's mobile number and type win, then EmailProfile opens modally; with
                    	// no rows, the empty mobile number and the constructor's account type are
                    	// passed.
                    	forgotPasswordTapped.Tapped += (s, e) =>
                    	{
                        // The push is not awaited, so this catch only sees exceptions thrown
                        // before the first await, such as a failing database read, and it swallows
                        // them without a message.
                        try
                        {

							if(CrossConnectivity.Current.IsConnected){
					   			database = new Skooldb();
												foreach(RegistrationTable dt in database.fetcmobileNoDetails())
											{
												_mobileNp = dt.mobileNo;
												_accountType = dt.accountType;
											}
                            			Navigation.PushModalAsync(new EmailProfile(_mobileNp,_accountType));
							}else{
								DisplayAlert("","Please check your WIFI or Data Connection","OK");
							}
                        }
                        catch (Exception ex)
                        {

                        }
                    };

                    	forgotPassword.GestureRecognizers.Add(forgotPasswordTapped);
					var forgotAccount = new Label
                    {
						Text = "/   Password",
						Font = Font.SystemFontOfSize(NamedSize.Small),
						FontSize = 16,
						BackgroundColor = Color.Transparent,
						TextColor=Color.White,
					};

					var forgotAccountTapped = new TapGestureRecognizer();
                    	// Replacing MainPage discards this page and its navigation stack instead
                    	// of stacking ForgotPassword on top, so the user cannot go back to it.
                    	forgotAccountTapped.Tapped += (s, e) =>
                    	{
					indicator.IsRunning = true;
                            			Application.Current.MainPage = new ForgotPassword("Register");
                    };

					forgotAccount.GestureRecognizers.Add(forgotAccountTapped);
					var registerClick = new Label
					{
						Text = "Don't have an account? Sign up",
						Font = Font.SystemFontOfSize(NamedSize.Small),
						FontSize = 16,
						BackgroundColor = Color.Transparent,
						TextColor=Color.White,
					};

					var registerClickTapped = new TapGestureRecognizer();
					// Registration replaces the whole main page in the same way.
					registerClickTapped.Tapped += (s, e) =>
					{
					indicator.IsRunning = true;
							Application.Current.MainPage = new Registration();
					};

					registerClick.GestureRecognizers.Add(registerClickTapped);

                    	// Device.OnPlatform takes iOS, Android and Windows Phone sources in that
                    	// order; only the third looks in an Images folder.
                    	Image loginImage = new Image()
                    	{
                        	Aspect = Aspect.AspectFit,
						Source = Device.OnPlatform(ImageSource.FromFile("login.png"),
													ImageSource.FromFile("login.png"),
													ImageSource.FromFile("Images/login.png"))
                    	};
                    	Image HelpImage = new Image()
                    	{
                        	Aspect = Aspect.AspectFit,
						Source = Device.OnPlatform(ImageSource.FromFile("help.png"),
													ImageSource.FromFile("help.png"),
													ImageSource.FromFile("Images/help.png"))
                    	};
					indicator.IsVisible = true;
					var helpTapped = new TapGestureRecognizer();
					helpTapped.Tapped += (s, e) =>
					{
						// Opens the help document through the platform's URI handler; no
						// connectivity check comes first.
						Device.OpenUri(new Uri("https://drive.google.com/open?id=HELP_DOCUMENT_ID"));
					};
					HelpImage.GestureRecognizers.Add(helpTapped);
					var loginTapped = new TapGestureRecognizer();
                    // The checks run in a fixed order: connectivity, then all three fields
                    // present, then the email pattern; the first that fails shows its own alert
                    // and stops.
                    loginTapped.Tapped += async (s, e) =>
					{
						if (CrossConnectivity.Current.IsConnected)
						{
							if (string.IsNullOrEmpty(emailEntry.Text) || string.IsNullOrEmpty(passEntry.Text) || accountType.SelectedIndex == -1)
							{
								await DisplayAlert("","Please Fill All Details","OK");
							}
							else
							{
								// Matches word characters around an @ and a dotted domain; the
								// pattern has no anchors, so it can match part of a longer string.
								const string MatchEmailPattern =
						"\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
								if (Regex.IsMatch(emailEntry.Text.Trim(), MatchEmailPattern))
								{
									if (Regex.Replace(emailEntry.Text.Trim(), MatchEmailPattern, string.Empty).Length == 0)
									{
										indicator.IsRunning = true;
										// LoginFromServer is async void and is not awaited, so
										// this handler returns at once; the untrimmed email text
										// is what gets sent, because only the check used the
										// trimmed value.
										LoginFromServer(emailEntry.Text, passEntry.Text, accountType.Items[accountType.SelectedIndex]);
									}
									else
									{

										await DisplayAlert("","Please  enter correct email address","OK");
									}
								}
								else
								{
									await DisplayAlert("","Please  enter correct email address","OK");
								}
							}
						}
						else
						{
							await DisplayAlert("","Please check your WIFI or Data Connection","OK");
						}
						
					};
					loginImage.GestureRecognizers.Add(loginTapped);

                    	// With AbsoluteLayoutFlags.All, every number is a fraction of the layout:
                    	// the email entry at (0.5, 0.18, 0.8, 0.1) is 80% wide, 10% tall, centred
                    	// horizontally and 18% of the way down.
                    	AbsoluteLayout absoluteLayout = new AbsoluteLayout();
                    	AbsoluteLayout.SetLayoutBounds(emailIcon, new Rectangle(0.03, 0.19, 0.075, 0.05));
						AbsoluteLayout.SetLayoutBounds(emailEntry, new Rectangle(0.5, 0.18, 0.8, 0.1));
						AbsoluteLayout.SetLayoutBounds(passIcon, new Rectangle(0.03, 0.29, 0.075, 0.05));
						AbsoluteLayout.SetLayoutBounds(passEntry, new Rectangle(0.5, 0.28, 0.8, 0.1));
						AbsoluteLayout.SetLayoutBounds(accountTypeIcon, new Rectangle(0.03, 0.4, 0.075, 0.05));
						AbsoluteLayout.SetLayoutBounds(accountType, new Rectangle(0.5, 0.39, 0.8, 0.1));
						AbsoluteLayout.SetLayoutBounds(loginImage, new Rectangle (0.5, 0.55, 0.5, 0.1));
						AbsoluteLayout.SetLayoutBounds(registerClick, new Rectangle(0.65, 0.7, 0.7, 0.1));
						
						AbsoluteLayout.SetLayoutBounds(forgotPassword, new Rectangle(0.35, 0.8, 0.3, 0.1));
						AbsoluteLayout.SetLayoutBounds(forgotAccount, new Rectangle(0.78, 0.8, 0.3, 0.1));

						AbsoluteLayout.SetLayoutBounds(HelpImage, new Rectangle (0.5, 0.83, 0.15, 0.05));

                    		// Without these flags the bounds above would be read as device units,
                    		// so each view would be under one unit in size and sit in the top-left
                    		// corner.
                    		AbsoluteLayout.SetLayoutFlags(emailIcon, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(emailEntry, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(passIcon, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(passEntry, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(accountTypeIcon, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(accountType, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(loginImage, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(registerClick, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(forgotPassword, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(forgotAccount, AbsoluteLayoutFlags.All);
						AbsoluteLayout.SetLayoutFlags(HelpImage, AbsoluteLayoutFlags.All);
						
						
                    		// Children are drawn in the order added; the indicator goes last here
                    		// so it sits above the form.
                    		absoluteLayout.Children.Add(emailIcon);
						absoluteLayout.Children.Add(passIcon);
						absoluteLayout.Children.Add(accountTypeIcon);
						absoluteLayout.Children.Add(emailEntry);
						absoluteLayout.Children.Add(passEntry);
						absoluteLayout.Children.Add(accountType);
						absoluteLayout.Children.Add(loginImage);
						absoluteLayout.Children.Add(registerClick);
						absoluteLayout.Children.Add(forgotPassword);
						absoluteLayout.Children.Add(forgotAccount);
						absoluteLayout.Children.Add(HelpImage);
					absoluteLayout.Children.Add(indicator);
                    	Content = absoluteLayout;
                

                
            		}else {

  				
						// Password-only form: the stored registration rows, not the server, decide
						// whether the password is accepted.
						Image shoudIMage = new Image()
                    	{
                        				Aspect = Aspect.AspectFit,
								Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
											ImageSource.FromFile("rec.png"),
											ImageSource.FromFile("Images/rec.png"))
                    	};
						Image submitImg = new Image()
                    	{
                        				Source="submit.png"
                    	};

				
					passEntry = new Entry
					{
						IsPassword = true,
						Placeholder = "Enter Password",
					};
					passEntry.TextColor = Color.White;
					passEntry.PlaceholderColor = Color.White;
					passEntry.BackgroundColor = Color.Transparent;
					Button submitButton = new Button
                    	{
                        	Text = "Submit",
					BorderColor = Color.White,
					TextColor = Color.Black,
                        	
                    	};
                    	Label passLabel = new Label
                    	{
                        	Text="Forgot Password",
                        	Font = Font.SystemFontOfSize(NamedSize.Small),
                        	FontSize = 18,
						BackgroundColor = Color.Transparent,
						TextColor=Color.White,
                    	};
                    	Image passIcon = new Image
				{
                        	Source="lock.png"
                    	};
                    	var passGenerateClicked = new TapGestureRecognizer();
                    	// Starts the indicator, reads the last registration row's mobile number
                    	// and type into the captured variables, then calls forgotPassword without
                    	// awaiting it.
                    	passGenerateClicked.Tapped += async (s, e) =>
                    	{
						if (CrossConnectivity.Current.IsConnected)
						{
							indicator.IsRunning = true;
							database = new Skooldb();
							
							foreach(RegistrationTable dt in database.fetcmobileNoDetails())
							{
								_mobileNp = dt.mobileNo;
								_accountType = dt.accountType;
							}
							forgotPassword(_mobileNp,_accountType);
						}else{
							await DisplayAlert("","Please check your WIFI or Data Connection","OK");
						}
                          };
                    	passLabel.GestureRecognizers.Add(passGenerateClicked);
						var submitButtonClicked = new TapGestureRecognizer();
                    	// The password is matched against local rows; a matching Teacher is also
                    	// checked for resignation on the server before navigation.
                    	submitButtonClicked.Tapped += async (s, e) =>
						{
						if (CrossConnectivity.Current.IsConnected)
						{
							// Only an exact empty string is rejected by this comparison.
							if (passEntry.Text != "")
							{
								indicator.IsRunning = true;
								var _mobile = string.Empty;
								var _empExist = string.Empty;
								var _access = 0;
								// Every matching row overwrites the previous values, so the last
								// match wins; _access becomes 1 once any row matches.
								foreach (var dt in database.checkPassword(passEntry.Text))
								{
									_mobile = dt.mobileNo;
									_accountType = dt.accountType;
									_empExist = dt.emailId;
									_access = 1;
								}
								var _resign = string.Empty;
								// Only Teacher accounts query resignation, so for other types
								// _resign stays empty and the suspension test below is false.
								if (_accountType == "Teacher"){
									_resign = await NetSync.checkIsResign(_mobile);
								}
								// The suspension alert needs both a matched password and a reply
								// containing "Administrator"; without a match the password alert
								// is shown instead.
								if(_resign.Contains("Administrator") && _access==1){
									await DisplayAlert("","Your account has been suspended kindly contact your Administrator","OK");
								}else{
									if (_access == 1)
									{
										if (_accountType == "Principal")
										{
											// A Principal continues through schoolLogoFetch using
											// the stored email, which leads to the OTP page.
											schoolLogoFetch(_empExist);
										}
										else
										{
											await Navigation.PushModalAsync(new SchoolSelect(_accountType));
										}
									}
									
									else{
										await DisplayAlert("","Please check your password","OK");
									}
								}
							}
							else
							{
								await DisplayAlert("","Please Fill All Details","OK");
							}
						}
						else
						{

							await DisplayAlert("","Please check your WIFI or Data Connection","OK");
						}
                         };
						submitImg.GestureRecognizers.Add(submitButtonClicked);
                    	AbsoluteLayout absoluteLayout = new AbsoluteLayout();
					// These use the same proportional rules as the login layout; the lock icon at
					// x 0.225 sits over the left side of the background image centred at 0.5.
					AbsoluteLayout.SetLayoutBounds(passIcon, new Rectangle(0.225, 0.28, 0.1, 0.15));
					AbsoluteLayout.SetLayoutBounds(shoudIMage, new Rectangle(0.5, 0.3, 0.6, 0.1));
                    	AbsoluteLayout.SetLayoutBounds(passEntry, new Rectangle(0.6, 0.3, 0.5, 0.1));
						AbsoluteLayout.SetLayoutBounds(submitImg, new Rectangle (0.5, 0.49, 0.5, 0.1));
						AbsoluteLayout.SetLayoutBounds(passLabel, new Rectangle(0.73, 0.7, 0.6, 0.2));

					AbsoluteLayout.SetLayoutFlags(shoudIMage, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(passIcon, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(passEntry, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(submitImg, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(passLabel, AbsoluteLayoutFlags.All);
					// Here the indicator is added first, so the form's views are drawn above it.
					absoluteLayout.Children.Add(indicator);
					absoluteLayout.Children.Add(shoudIMage);
					absoluteLayout.Children.Add(passEntry);
					absoluteLayout.Children.Add(passIcon);
					absoluteLayout.Children.Add(submitImg);
					absoluteLayout.Children.Add(passLabel);
					Content = absoluteLayout;
            

            	}
            
        }

		/// <summary>
		/// Does the same as the password form's label handler but writes the field, not the
		/// constructor parameter; with no registration rows it passes the field values as they are,
		/// empty unless set earlier.
		/// </summary>
		private void OnPassForgotClicked(object sender, EventArgs e)
		{
			database = new Skooldb();
			foreach (RegistrationTable dt in database.fetcmobileNoDetails())
			{
				_mobileNp = dt.mobileNo;
				_accountType = dt.accountType;
			}
			forgotPassword(_mobileNp, _accountType);
		}

		/// <summary>
		/// Opens Registration as a modal over this page, unlike the label handler, which replaces
		/// the main page.
		/// </summary>
		private void OnSubmitClicked(object sender, EventArgs e)
		{
			Navigation.PushModalAsync(new Registration());
		}

		/// <summary>
		/// Tests only for empty strings and a chosen type, without the email pattern check that the
		/// login image applies.
		/// </summary>
		private void onLoginClicked(object sender, EventArgs e)
		{
			// The indicator starts before the connectivity test; the offline branch stops it
			// again, and on the login path LoginFromServer stops it.
			indicator.IsRunning = true;
			if (CrossConnectivity.Current.IsConnected)
			{
				if (emailEntry.Text == "" || passEntry.Text == "" || accountType.SelectedIndex == -1)
				{
					DisplayAlert("", "Please Enter All Details", "OK");
					return;
				}
				LoginFromServer(emailEntry.Text, passEntry.Text, accountType.Items[accountType.SelectedIndex]);
				return;
			}
			indicator.IsRunning = false;
			DisplayAlert("", "Please check your WIFI or Data Connection", "OK");
		}

		/// <summary>
		/// Checks the password against local rows only; a Principal goes straight to Dashboard with
		/// _schoolLogo and zero ids, with no OTP step and no suspension check.
		/// </summary>
		private void OnSubmitPasswordClicked(object sender, EventArgs e)
		{
			int _access = 0;
			foreach (RegistrationTable dt in database.checkPassword(passEntry.Text))
			{
				_accountType = dt.accountType;
				_access = 1;
			}
			if (_access == 1)
			{
				if (_accountType == "Principal")
				{
					Navigation.PushModalAsync(new Dashboard(_accountType, "", 0, 0, _schoolLogo, ""));
				}
				else
				{
					Navigation.PushModalAsync(new SchoolSelect(_accountType));
				}
			}
			else
			{
				DisplayAlert("", "Please check your password", "OK");
			}
		}

		/// <summary>
		/// The parameters hide the fields of the same names, so emailEntry here is the text itself
		/// and not the Entry view.
		/// </summary>
		public async void LoginFromServer(string emailEntry, string passEntry, string accountType)
		{
			string result = await new NetSync().CheckLoginAsync(emailEntry, passEntry, accountType);
			// The suspension test runs first, so any reply containing "Administrator" shows the
			// suspension alert even if it also contains other text.
			if (result.Contains("Administrator"))
			{
				await DisplayAlert("", "Your account has been suspended kindly contact your Administrator", "OK");
			}
			else if (result == "success")
			{
				if (accountType == "Principal")
				{
					schoolLogoFetch(emailEntry);
				}
				else
				{
					await Navigation.PushModalAsync(new SchoolSelect(accountType));
				}
			}
			else if (result == "failed")
			{
				await DisplayAlert("Login", "Kindly enter correct login details ", "OK");
			}
			else
			{
				await DisplayAlert("Login", "We have detected a network issue , please try again , we suggest you use a stable Wi-Fi or 3G/4G connection ", "OK");
			}
			// Runs after whichever alert or navigation above has been awaited, so the indicator
			// keeps spinning until then.
			indicator.IsRunning = false;
		}

		/// <summary>
		/// FetchSchoolLogo is called without await and its result is walked as dynamic; the last
		/// item's values win. With no items, the OTP page gets an empty code, school id 0 and an
		/// empty logo, and _mobileNo keeps whatever value it had.
		/// </summary>
		public async void schoolLogoFetch(string emailId)
		{
			int schoolId = 0;
			string logoName = string.Empty;
			string otp = string.Empty;
			dynamic schoolData = NetSync.FetchSchoolLogo(emailId);
			foreach (var item in schoolData)
			{
				// Members are resolved at run time, so a missing member or a value of another type
				// throws here instead of at compile time.
				otp = (string)item.OTP;
				schoolId = (int)item.school_id;
				_mobileNo = (string)item.priniciple_mobileno;
				logoName = (string)item.profile_pictureName;
			}
			// The push is not awaited; the OTP page receives "Principal", the code, mobile number,
			// school id, a zero and the logo name, and the email.
			Navigation.PushModalAsync(new OTP("Principal", otp, _mobileNo, schoolId, 0, logoName, emailId, ""));
		}

		/// <summary>
		/// The parameters hide the fields of the same names; the awaited NetSync result alone
		/// decides which alert is shown.
		/// </summary>
		public async void forgotPassword(string _mobileNo, string _accountType)
		{
			if (await new NetSync().ForgotPasswordMailSentAsync(_mobileNo, _accountType))
			{
				await DisplayAlert("", "Password Sent Successfully", "OK");
			}
			else
			{
				await DisplayAlert("", "Error while sending Mail,Please try again", "OK");
			}
		}

    	/// <summary>
    	/// If a platform close service is registered, the app is closed; either way it returns
    	/// true, so the back button never pops this page.
    	/// </summary>
    	protected override bool OnBackButtonPressed()
    	{
        	var ic = DependencyService.Get<ICloseApplication>();
        		if (ic != null)
        		{
            			ic.closeApplication();
            		return true;
        		}
        	return true;

    	}

        /// <summary>
        /// Forces a full garbage collection every time the page leaves view, including when a modal
        /// page is pushed over it.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
			// The entries and the picker are kept: a modal page opened from here returns to them.
			GC.Collect();
        }
    }
}
