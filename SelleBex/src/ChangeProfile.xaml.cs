/*
 * Builds a page where the user picks either the password or the email to change, types a new value
 * and submits it to NetSync.ChangeProfile. Tapping the Password or Email label sets flag to 1 or 2
 * and reveals the entry, its border and the submit image. The submit tap reads flag and the entry
 * text together, so a label must be tapped first; until then the submit image is hidden and cannot
 * be tapped. A successful change alerts the user and opens a fresh copy of this page, and the back
 * image opens SchoolSelect.
 */
using System;
using Xamarin.Forms;
using SelleBex.NetOps;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace SelleBex
{
	public class ChangeProfile : ContentPage
	{
		string accountTyp = string.Empty;
		public static MasterDetailPage masterDetailPage;
		string _mobileNp = string.Empty;
		string _accountType = string.Empty;
		string _mobileNo = string.Empty;
		string _schoolLogo = string.Empty;
		Entry passEntry;
		string mobileNO = string.Empty;
		/// <summary>
		/// Which field is changed: 1 for password, 2 for email, sent to the server as the text "1"
		/// or "2"; it stays 0 until a label is tapped.
		/// </summary>
		int flag;
		public ActivityIndicator indicator;
		/// <summary>
		/// Inside this constructor _mobileNo is the parameter, which hides the field of the same
		/// name, so the submit handler captures and sends the argument.
		/// </summary>
		public ChangeProfile(string _mobileNo,string _type)
		{
			_accountType = _type;
			if (_accountType == "Teacher")
			{
				this.BackgroundImage = "tea_bg.png";
			}
			else
			{
				this.BackgroundImage = "bg.png";
			}

			indicator = new ActivityIndicator
			{
				Color = Color.White,
			};
			// Both bindings read IsBusy from whatever BindingContext the indicator inherits, so it
			// shows and spins only while that value is true.
			indicator.SetBinding(ActivityIndicator.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
			AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

			Image borderImgClass = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")),
				IsVisible = false
			};

			Image imgsubmit = new Image
			{
				Source = "submit.png",
				IsVisible = false
			};

			// One entry serves both fields; only its placeholder and the flag tell which value is
			// being typed.
			passEntry = new Entry
			{
				IsVisible = false,
				TextColor = Color.White,
				PlaceholderColor = Color.White,
				BackgroundColor = Color.Transparent
			};

			Label lblChangesubmit = new Label
			{
				Text = "Change",
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 20,
				BackgroundColor = Color.Transparent,
				TextColor = Color.White
			};

			Label lblPassword = new Label
			{
				Text = "Password",
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 18,
				BackgroundColor = Color.Transparent,
				TextColor = Color.White
			};

			Label lblEmail = new Label
			{
				Text = "Email",
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 18,
				BackgroundColor = Color.Transparent,
				TextColor = Color.White
			};

			Button sbmtBtn = new Button();

			sbmtBtn.Text = "Submit";

			sbmtBtn.BorderColor = Color.White;
			sbmtBtn.TextColor = Color.Black;
			var tgrPass = new TapGestureRecognizer();
			// Each label tap clears the entry, so switching from Password to Email never carries
			// typed text across to the other field.
			tgrPass.Tapped += (s, e) =>
			{
				flag = 1;
				imgsubmit.IsVisible = true;
				passEntry.Text = "";
				passEntry.Placeholder = "Enter New Password";
				passEntry.IsVisible = true;
				borderImgClass.IsVisible = true;

			};
			lblPassword.GestureRecognizers.Add(tgrPass);

			var tgrEmail = new TapGestureRecognizer();
			tgrEmail.Tapped += (s, e) =>
			{
				flag = 2;
				imgsubmit.IsVisible = true;
				passEntry.Text = "";
				passEntry.Placeholder = "Enter New Email";
				passEntry.IsVisible = true;
				borderImgClass.IsVisible = true;
			};
			lblEmail.GestureRecognizers.Add(tgrEmail);


			var tgrSubmit = new TapGestureRecognizer();

			tgrSubmit.Tapped += async (s, e) =>
			{

				//for checking connecting is there or not
				if (CrossConnectivity.Current.IsConnected)
				{
					// Only the empty string is rejected; a value of spaces passes and is sent as
					// typed.
					if (passEntry.Text != "")
					{
						//Bind Setting Values For Profile Change
						var response = await NetSync.ChangeProfile(_mobileNo, _accountType, flag.ToString(), passEntry.Text);
						// Only the reply "success" means the change was made; the form stays as it is
						// for another try otherwise.
						if (response != "success")
						{
							await DisplayAlert("", Constants.exceptionMessge, "OK");
							return;
						}
						await DisplayAlert("", "Change done successfully . To use the new email id /  password , kindly request you to Logout and Login again ", "OK");
						// Pushing a new modal page instead of popping resets the form, with the
						// entry and submit image hidden again and flag back to 0.
						await this.Navigation.PushModalAsync(new ChangeProfile(_mobileNo, _accountType));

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

			imgsubmit.GestureRecognizers.Add(tgrSubmit);




			AbsoluteLayout absP = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(borderImgClass, new Rectangle(0.5, 0.3, 0.6, 0.1));
			AbsoluteLayout.SetLayoutBounds(passEntry, new Rectangle(0.6, 0.3, 0.5, 0.1));
			AbsoluteLayout.SetLayoutBounds(imgsubmit, new Rectangle(0.5, 0.49, 0.5, 0.1));
			// With AbsoluteLayoutFlags.All every value is a fraction of the layout; for a 400-wide
			// layout this label is 0.6 × 400 = 240 wide and its x is (400 − 240) × 0.1 = 16.
			AbsoluteLayout.SetLayoutBounds(lblPassword, new Rectangle(0.1, 0.2, 0.6, 0.2));
			AbsoluteLayout.SetLayoutBounds(lblEmail, new Rectangle(0.9, 0.2, 0.2, 0.2));
			AbsoluteLayout.SetLayoutBounds(lblChangesubmit, new Rectangle(0.5, 0.1, 0.25, 0.1));
			AbsoluteLayout.SetLayoutFlags(borderImgClass, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(passEntry, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(imgsubmit, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblPassword, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblEmail, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblChangesubmit, AbsoluteLayoutFlags.All);
			absP.Children.Add(indicator);
			absP.Children.Add(lblPassword);
			absP.Children.Add(lblEmail);
			absP.Children.Add(borderImgClass);
			absP.Children.Add(passEntry);
			absP.Children.Add(lblChangesubmit);
			absP.Children.Add(imgsubmit);
			Image backButton = new Image
			{

				Aspect = Aspect.Fill,
				Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
			};
			var tgrbackbtn = new TapGestureRecognizer();
			tgrbackbtn.Tapped += (s, e) =>
			{
				// The account type is passed on so SchoolSelect gets the same Teacher or other
				// role this page was opened with.
				Navigation.PushModalAsync(new SchoolSelect(_accountType));

			};
			backButton.GestureRecognizers.Add(tgrbackbtn);
			AbsoluteLayout.SetLayoutBounds(backButton, new Rectangle(0.01, 0.04, 0.075, 0.05));
			AbsoluteLayout.SetLayoutFlags(backButton, AbsoluteLayoutFlags.All);
			absP.Children.Add(backButton);
			Content = absP;
		}
		protected override void OnDisappearing()
		{
			// Content is built only in the constructor, so once it is cleared here the page shows
			// nothing if it appears again; a new instance is needed.
			Content = null;
			passEntry = null;
			GC.Collect();
			base.OnDisappearing();
		}
	}
}
