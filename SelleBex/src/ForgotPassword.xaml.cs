/*
 * Serves two modes, chosen by the constructor's string argument. With "Register" it builds an
 * email form like ForgotPass. Its back image navigates to Login or SplashScreen, depending on what
 * the local database holds. With any other value it builds no UI. It takes the mobile number and
 * account type from the last record that Skooldb.fetcmobileNoDetails returns, and at once asks
 * NetSync.forgotPassword to mail the password, showing the result in an alert.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelleBex.SkoolSQLite;
using SelleBex.NetOps;
using Plugin.Connectivity;

namespace SelleBex
{
	public partial class ForgotPassword : ContentPage
	{
		/// <summary>
		/// Set only in "Register" mode; it stays null otherwise, while database is set only in the
		/// other mode.
		/// </summary>
		Entry emailEntry;
		Skooldb database;

		public ActivityIndicator indicator;

		public ForgotPassword (string registration)
		{
			// String equality is ordinal and case-sensitive, so "register" takes the non-UI
			// branch.
			if (registration == "Register") {
				indicator = new ActivityIndicator { Color = Color.White };
				indicator.SetBinding(IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
				indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
				AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
				AbsoluteLayout.SetLayoutBounds (indicator,
					new Rectangle (0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

				BackgroundImage = "bgblack.png";

				emailEntry = new Entry {
					Placeholder = "Enter E-mail"
				};
				emailEntry.TextColor = Color.White;
				emailEntry.PlaceholderColor = Color.White;
				emailEntry.BackgroundColor = Color.Transparent;

				var image = new Image
				{
					Aspect = Aspect.Fill,
					Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
				};

				var forgotImage = new Image();
				forgotImage.Source = "submit.png";
				Button sendButton = new Button
				{
					Text = "Submit",
					BorderColor = Color.White,
					TextColor = Color.Black

				};

				var emailImage = new Image();
				emailImage.Source = "email.png";

				var forgotTap = new TapGestureRecognizer();
				forgotTap.Tapped += async(s,e)=>{

					if(CrossConnectivity.Current.IsConnected)
					{
						if(!string.IsNullOrEmpty(emailEntry.Text))
						{
							indicator.IsRunning = true;
							// Unlike ForgotPass, this calls an instance method on a new NetSync.
							if(await new NetSync().ForgotPasswordMailSentAsync(emailEntry.Text))
							{
								await DisplayAlert("","Password Sent Successfully","OK");
								// Clearing the field after success means a second tap without
								// retyping gets the "Please Enter Email Id" alert.
								emailEntry.Text = "";
							}
							else
							{
								await DisplayAlert("","Error while sending Mail,Please try again","OK");
							}
						}
						else
						{
							await DisplayAlert("","Please Enter Email Id","OK");
						}
					}
					else
					{
						await DisplayAlert("","Please check your WIFI or Data Connection","OK");
					}



				};
				forgotImage.GestureRecognizers.Add(forgotTap);

				var backbtn = new Image{
					Aspect = Aspect.Fill,
					Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png")) 
				};

				var backbtnTap = new TapGestureRecognizer();
				backbtnTap.Tapped += (s2,e)=>{

					// The create calls run before the fetches so the queries below have their
					// tables.
					var db = new Skooldb();
					db.createRegistrationTable();
					db.createHintStatusTable();
					db.createFristTimeTable();
					db.createStudentDetailsTable();
					db.createAttendanceable();
					int datas = 0;
					// Only the first registration record is used. Both inner paths push the same
					// Login, with that record's accountType, so with two registrations and no hint
					// rows the first row's accountType is passed. datas becomes 1, and
					// SplashScreen is skipped.
					foreach(var reg in db.fetchregistrationdetails()){

						datas =1;
						foreach(var hint in db.fetchLoginHintStatus()){

							Navigation.PushModalAsync(new Login("Forgot Passwoord",reg.accountType));

						return;


						}

						Navigation.PushModalAsync(new Login("Forgot Passwoord",reg.accountType));
						break;
					}
					

					// Reached with datas still 0 only when fetchregistrationdetails yields
					// nothing.
					if(datas == 0){

						// PushModalAsync is not awaited here or above, so the handler returns
						// before navigation completes.
						Navigation.PushModalAsync(new SplashScreen());
					}
				};
				backbtn.GestureRecognizers.Add (backbtnTap);


				AbsoluteLayout absolutelayout = new AbsoluteLayout();

				AbsoluteLayout.SetLayoutBounds(backbtn, new Rectangle(0.015, 0.04, 0.075, 0.05));
				AbsoluteLayout.SetLayoutBounds(emailImage, new Rectangle(0.095, 0.28, 0.1, 0.15));
				// The image and the entry share bounds, so the entry lies exactly over the
				// background, from 0.6*0.3W=0.18W to 0.88W.
				AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.6, 0.3, 0.7, 0.1));
				AbsoluteLayout.SetLayoutBounds(emailEntry, new Rectangle(0.6, 0.3, 0.7, 0.1));

				AbsoluteLayout.SetLayoutBounds(forgotImage, new Rectangle(0.5, 0.49, 0.5, 0.1));

				AbsoluteLayout.SetLayoutFlags(backbtn, AbsoluteLayoutFlags.All);
				AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
				AbsoluteLayout.SetLayoutFlags(emailImage, AbsoluteLayoutFlags.All);
				AbsoluteLayout.SetLayoutFlags(emailEntry, AbsoluteLayoutFlags.All);
				AbsoluteLayout.SetLayoutFlags(forgotImage, AbsoluteLayoutFlags.All);


				absolutelayout.Children.Add(indicator);
				absolutelayout.Children.Add(image);
				absolutelayout.Children.Add(emailEntry);
				absolutelayout.Children.Add(emailImage);

				absolutelayout.Children.Add(forgotImage);
				absolutelayout.Children.Add(backbtn);


				Content = absolutelayout;
			} else {

				var mobileNo = string.Empty;
				var accountType = string.Empty;
				database = new Skooldb();
				// Each pass overwrites both values, so the last record wins; with no records, two
				// empty strings are sent.
				foreach(var reg in database.fetcmobileNoDetails()){
				
					mobileNo = reg.mobileNo;
					accountType = reg.accountType;
				}

				// Not awaited, so the constructor returns at the first await inside, and the alert
				// appears later. Content is never set in this branch.
				forgotPassword (mobileNo,accountType);
			}
		
		}

		/// <summary>
		/// async void, so callers cannot await it or catch its exceptions; it branches on the bool
		/// that NetSync.forgotPassword returns.
		/// </summary>
		public async void forgotPassword(string _mobileNo,string _accountType){
			if (await NetSync.forgotPassword (_mobileNo, _accountType)) {

				await DisplayAlert ("", "Password Has been MAiled To your register emailid", "OK");
			} else {
				await DisplayAlert ("", "Error while sending Mail,Please try again", "OK");
			}

		}

		protected override void OnDisappearing()
		{
			Content = null;
			// In the non-Register mode emailEntry is already null, and Content was never set.
			emailEntry = null;
			GC.Collect();
			base.OnDisappearing();
		}
	}
}
