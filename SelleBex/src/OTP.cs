/*
 * Checks a one-time code the user types against the expected code handed in, then finishes sign-up
 * according to the account type. On a match, Principal goes straight to Dashboard. Teacher and
 * every other type first call NetSync.updateEmailPass, and only on a "success" reply store email,
 * password, mobile number and account type locally and open SchoolSelect. A mismatch or any other
 * reply shows the same not-verified alert. A OneSignal callback reports the push user id together
 * with the stored mobile number.
 */
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using SelleBex.NetOps;
using SelleBex.SkoolSQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SelleBex
{
	public class OTP : ContentPage
	{
		Entry passEntry;
		Skooldb database;
		/// <summary>
		/// mobileNo is kept in a field because the push-id callback receives only the ids and needs
		/// the number from here.
		/// </summary>
		string mobileNo = string.Empty,_mobileNp=string.Empty;
		public OTP(string _accountType,string _OTP,string _mobileNo,int _school_id,int studentId,string _schoolLogo,string _emailId,string _password)
		{
			mobileNo = _mobileNo;
			if (_accountType == "Principal")
			{
				this.BackgroundImage = "pribg.png";
			}
			else if (_accountType == "Teacher")
			{
				this.BackgroundImage = "tea_bg.png";
			}
			else
			{
				this.BackgroundImage = "bg.png";
			}


			Xamarin.Forms.Image layer = new Xamarin.Forms.Image() { Aspect = Aspect.Fill };


			layer.Source = Device.OnPlatform("rec.png", "rec.png", "Images/rec.png");
			Xamarin.Forms.Image submit = new Xamarin.Forms.Image ();
			submit.Source = "submit.png";

			// The numeric keyboard only shapes input; the check below is a plain string
			// comparison, so leading zeros count.
			passEntry = new Entry () { Placeholder = "Enter OTP",Keyboard=Keyboard.Numeric};
			passEntry.TextColor = Color.White;
			passEntry.PlaceholderColor = Color.White;
			passEntry.BackgroundColor = Color.Transparent;
			passEntry.Text = "";

			Label lblEnterOTP = new Label(){Text = "Enter OTP", Font = Font.SystemFontOfSize (NamedSize.Large), FontSize =20, BackgroundColor = Color.Transparent, TextColor = Color.White };
			Xamarin.Forms.Image imgLock = new Xamarin.Forms.Image ();
			imgLock.Source = "lock.png";

			var submitTap = new TapGestureRecognizer();
			submitTap.Tapped +=  (s, e) => {
				// Only surrounding whitespace is trimmed before comparing; for example, an
				// expected "0421" matches a typed " 0421 " but not "421".
				if (_OTP == passEntry.Text.Trim())	{
					// The alert is not awaited, so the navigation below starts without waiting for
					// Ok.
					DisplayAlert("OTP","Account details verified","Ok");

					if (_accountType == "Principal") {
						Navigation.PushModalAsync (new Dashboard (_accountType, _mobileNo, _school_id, 0, _schoolLogo,_emailId));
					}
					else if(_accountType=="Teacher")		{
						if (NetSync.updateEmailPass(_accountType, _mobileNo,_emailId, _password) == "success")
						{
							// Declares a new local that hides the database field, so the field
							// itself is never assigned.
							Skooldb database = new Skooldb ();
							// Registration values go in a fixed order: email, password, mobile
							// number, then account type.
							List<string> items = new List<string> ();
							items.Add (_emailId.ToString ());
							items.Add (_password.ToString ());
							items.Add (_mobileNo.ToString ());
							items.Add (_accountType);

							database.insertRegistration(items);
							Navigation.PushModalAsync(new SchoolSelect (_accountType));
						}
						else
						{
							DisplayAlert("OTP", "Account details not verified", "Ok");
						}

					}
					else
					{
						if (NetSync.updateEmailPass(_accountType, _mobileNo, _emailId, _password) == "success")
						{
							Skooldb database = new Skooldb ();
							List<string> items = new List<string> ();
							items.Add (_emailId.ToString ());
							items.Add (_password.ToString ());
							items.Add (_mobileNo.ToString ());
							items.Add (_accountType);

							database.insertRegistration(items);
							Navigation.PushModalAsync(new SchoolSelect (_accountType));
						}
						else
						{
							DisplayAlert("OTP", "Account details not verified", "Ok");
						}

					}
				}	
				else {
					DisplayAlert("OTP", "Account details not verified", "Ok");
				}
			};

			submit.GestureRecognizers.Add (submitTap);

			AbsoluteLayout layout = new AbsoluteLayout ();
			AbsoluteLayout.SetLayoutBounds (imgLock, new Rectangle (0.225,.28, .1,.15));
			AbsoluteLayout.SetLayoutBounds (layer,new Rectangle(.5, .3, .6, .1));

			AbsoluteLayout.SetLayoutBounds (passEntry, new Rectangle(.6, .3, .5, .1));
			AbsoluteLayout.SetLayoutBounds (submit,new Rectangle (.5, .5, .5, .1));
			AbsoluteLayout.SetLayoutBounds (lblEnterOTP, new Rectangle (.698, .7, .6, .2));

			AbsoluteLayout.SetLayoutFlags (layer, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags (imgLock, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags (passEntry, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags (submit, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags (lblEnterOTP, AbsoluteLayoutFlags.All);

			// The layer image is added before the entry so the entry draws over that backdrop.
			layout.Children.Add (layer);
			layout.Children.Add (passEntry);
			layout.Children.Add (imgLock);
			layout.Children.Add (submit);
			this.Content = layout;
		}

		void ListenForPushIds()
		{
			OneSignal.Current.IdsAvailable(IdsAvailable);
		}

		void IdsAvailable(string userID, string pushToken)
		{
			// Uses an empty string when mobileNo is null and always sends the account type as
			// "Parent", whatever type this page was built for.
			NetSync.UpdateGcmid(userID, mobileNo ?? "", "Parent");
		}

		/// <summary>
		/// Drops the view tree and the entry when the page leaves the screen and forces a
		/// collection; the content is built only in the constructor, so it is not restored if this
		/// instance returns.
		/// </summary>
		protected override void OnDisappearing()
		{
			Content = null;
			passEntry = null;
			System.GC.Collect();
		}
	}
}
