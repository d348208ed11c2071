/*
 * A page built in code lets the user type a short text and send it with NetSync.thoughtsOfTheDay,
 * reporting the outcome in an alert. The constructor stores the identity values it is given,
 * builds every view and wires two tap handlers. The send handler uses indicator.IsRunning as a
 * busy flag, so repeat taps are ignored while a send is in progress. The back image and the
 * hardware back button both push a Dashboard modally, built from the same stored fields.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Newtonsoft.Json;
using PCLStorage;
using Plugin.Permissions;

using SelleBex.NetOps;
namespace SelleBex
{
	public partial class PrincipalThoughtPost : ContentPage
	{
		string emailId = string.Empty;
		string schoolLogo = string.Empty;
		Editor ThoughtEntry;
		public ActivityIndicator indicator;

		string mobileNo = string.Empty;

		int school_id;




		/// <summary>
		/// The stored arguments are read again later: emailId by the send handler, and all four
		/// when either back path builds Dashboard.
		/// </summary>
		public PrincipalThoughtPost(string _emailId, string _schoolLogo, string _mobileNo, int _school_id)
		{ 


			school_id = _school_id;

			indicator = new ActivityIndicator { Color = Color.White };
			BackgroundImage = "pribg.png";
			emailId = _emailId;
			schoolLogo = _schoolLogo;
		




			var logo = new Image { Aspect = Aspect.AspectFit };
			// The logo address is SERVER_URL with schoolLogo appended, so schoolLogo must be a
			// path relative to that server.
			logo.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + schoolLogo));


			var headerdash = new Label
			{
				Text = "Daily Quotes",
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 20,
				BackgroundColor = Color.Transparent,
				TextColor = Color.White
			};

			ThoughtEntry = new Editor
			{
				
				TextColor=Color.White,
				BackgroundColor=  Color.Transparent
			};


			var thought = new Image { Aspect = Aspect.Fill };
			// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
			// only Windows Phone reads from an Images folder.
			thought.Source = ImageSource.FromFile(Device.OnPlatform("send.png", "send.png", "Images/send.png"));

			var thoughtBackground = new Image { Aspect = Aspect.Fill };
			thoughtBackground.Source = ImageSource.FromFile(Device.OnPlatform("rec.png", "rec.png", "Images/rec.png"));

			var tapGestureRecognizer = new TapGestureRecognizer();

			thought.GestureRecognizers.Add(tapGestureRecognizer);
			tapGestureRecognizer.Tapped += async (s, e) =>
			{
				// While a send is running, further taps return at once.
				if (indicator.IsRunning)
				    return;
				if (CrossConnectivity.Current.IsConnected)
				{



					indicator.IsRunning = true;
					// The short pause gives the spinner a chance to appear before the check and
					// the network call.
					await Task.Delay(300); 
					// Only null or empty text is rejected; text made only of spaces is still sent.
					if (ThoughtEntry.Text == "" || ThoughtEntry.Text == null)
					{
						await DisplayAlert("", "Please Fill all details", "OK");
					}
					else
					{
						
						// Only the exact string "success" counts as success; any other reply shows
						// the failure alert.
						if (await NetSync.thoughtsOfTheDay(emailId, ThoughtEntry.Text)== "success")
						{
							await DisplayAlert("", "Thought of the day shared successfully", "OK");
							// The text is cleared only after success, so a failed send keeps it
							// for a retry.
							ThoughtEntry.Text = "";
						}
						else
						{
							await DisplayAlert("", "Unable to shared Thoughts Of The Day,Please try again", "OK");
						}
					}
					indicator.IsRunning = false;
				}
				else
				{
					// When offline, the spinner is never started, so there is nothing to stop.
					await DisplayAlert("", "Please check your WIFI or Data Connection", "OK");
				}
			};



			var lyt = new AbsoluteLayout ();

			// With AbsoluteLayoutFlags.All, every rectangle value is a fraction of the layout; for
			// example, 0.5 for x centres the view horizontally.
			AbsoluteLayout.SetLayoutBounds(logo, new Rectangle(.5, -.05, .2, .2));
			AbsoluteLayout.SetLayoutBounds(headerdash, new Rectangle(.6, .2, .45, .18));



			AbsoluteLayout.SetLayoutBounds(thoughtBackground, new Rectangle(.5, .65, .8, .38));
			// The Editor has the same bounds as the background image. It is added after the image,
			// so it is drawn on top.
			AbsoluteLayout.SetLayoutBounds(ThoughtEntry, new Rectangle(.5, .65, .8, .38));
			AbsoluteLayout.SetLayoutBounds(thought, new Rectangle(.5, .92, .45, .1));
			AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(headerdash, AbsoluteLayoutFlags.All);

			AbsoluteLayout.SetLayoutFlags(thoughtBackground, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(ThoughtEntry, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(thought, AbsoluteLayoutFlags.All);

		



		


			this.mobileNo = _mobileNo;
		


			AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, 0.3, 0.3));
			AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);
			lyt.Children.Add(logo);
			lyt.Children.Add(headerdash);
			lyt.Children.Add(thoughtBackground);

			lyt.Children.Add(ThoughtEntry);
			
			lyt.Children.Add(thought);

	




			// The indicator is added after the form views, so it appears above them.
			lyt.Children.Add(indicator);


			var backShow = new Image { Aspect = Aspect.Fill };
			backShow.Source = ImageSource.FromFile(Device.OnPlatform("backbtn.png", "backbtn.png", "Images/backbtn.png"));

			var tapGestureRecognizerBack = new TapGestureRecognizer();
			backShow.GestureRecognizers.Add(tapGestureRecognizerBack);
			tapGestureRecognizerBack.Tapped += (s, e) =>
			{


				Navigation.PushModalAsync(new Dashboard("Principal", mobileNo, school_id, 0, schoolLogo, emailId));

			};
			AbsoluteLayout.SetLayoutBounds(backShow, new Rectangle(0.01, .04, .075, .05));
			AbsoluteLayout.SetLayoutFlags(backShow, AbsoluteLayoutFlags.All);


			lyt.Children.Add(backShow);



			Content = lyt;



		}








		protected override bool OnBackButtonPressed()
		{



			Navigation.PushModalAsync(new Dashboard("Principal", mobileNo, school_id, 0, schoolLogo, emailId));

			// Returning true stops the platform's default back action.
			return true;
		}


		protected override void OnDisappearing()
		{
			base.OnDisappearing();



			this.Content = null;
			ThoughtEntry = null;

			GC.Collect();
		}




	}
}
