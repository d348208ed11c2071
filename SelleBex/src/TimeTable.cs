/*
 * Shows a timetable image for one school and student, fetched in the constructor by a blocking
 * call to NetSync.getTimeTableImage. The returned file name is joined to Constants.SERVER_URL to
 * load the image. Tapping the image opens ImagePreview as a modal page. The back-arrow image and
 * the hardware back button both push a new Dashboard with the same mobile number, school, student
 * and logo. The activity indicator follows the image's loading state, and leaving the page drops
 * the content and references it built.
 */
using System;
using Xamarin.Forms;
using SelleBex.NetOps;

namespace SelleBex
{
	public partial class TimeTable : ContentPage
	{
		private int studentId;
		public ActivityIndicator indicator;
		private Image webImage;
		private TapGestureRecognizer TimeTable_tap;

		/// <summary>
		/// Holds the result of getTimeTableImage; it is only read with foreach, so each item must
		/// expose a DocumentFileName member.
		/// </summary>
		dynamic dynJson;
		String timeTableDocumentFileName = String.Empty;
		private string mobileNo = String.Empty;
		private string schoolLogo = String.Empty;
		/// <summary>
		/// Kept as a string, so it is turned back into an int with Convert.ToInt32 each time it is
		/// passed to another page.
		/// </summary>
		private string school_id = String.Empty;

		public TimeTable(string _mobileNo,int _school_id, int _studentId,string _schoolLogo)
		{
			
			BackgroundColor = Color.Black;
			indicator = new ActivityIndicator
			{

				Color = Color.Green,
			};
			indicator.SetBinding(IsVisibleProperty, "IsBusy");
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

			AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(.9, .9, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

			indicator.IsVisible = true;


			indicator.IsRunning = true;
			schoolLogo = _schoolLogo;
			school_id = _school_id.ToString();

			studentId = _studentId;
			mobileNo = _mobileNo;

			dynJson = NetSync.getTimeTableImage(_school_id, _studentId);

			if(dynJson!=null)
			{
				// Each pass overwrites the name, so the last item wins: items "a.jpg" then "b.jpg"
				// leave "b.jpg". A null or empty result leaves the name empty.
				foreach(var item in dynJson)
				{
					timeTableDocumentFileName = item.DocumentFileName;

				}
			}

			webImage = new Image(){
				Aspect=Aspect.AspectFit
			};

			// With no file name the image is created with no source, so the page shows an empty
			// image area.
			if (!String.IsNullOrEmpty(timeTableDocumentFileName)) {
				// Plain string concatenation: no separator is added between the server URL and the
				// file name.
				webImage.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + timeTableDocumentFileName));
			}
			TimeTable_tap = new TapGestureRecognizer ();


			TimeTable_tap.Tapped +=  (object s, EventArgs e) =>{
				// The sender can be cast to Image because this recognizer is only added to
				// webImage.
				Image img = (Image)s;

				Navigation.PushModalAsync(new ImagePreview("TimeTable","Parent",img,Constants.SERVER_URL + timeTableDocumentFileName,"",schoolLogo,mobileNo,Convert.ToInt32(school_id), studentId,""));
			};


			webImage.GestureRecognizers.Add(TimeTable_tap);
		

			Image backBtn = new Image { Aspect = Aspect.Fill };
			// The three sources are the iOS, Android and Windows Phone choices; the last one is
			// read from an Images folder.
			backBtn.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"));

			var backTap = new TapGestureRecognizer();
			backTap.Tapped += (s, e) =>
			{
				Navigation.PushModalAsync(new Dashboard("Parent",mobileNo,Convert.ToInt32(school_id),studentId,schoolLogo,""));
			};


			backBtn.GestureRecognizers.Add(backTap);


			var backBar = new AbsoluteLayout();
			// With all flags proportional, the button sits at 1% across and 110% down, and is 7.5%
			// wide and 50% tall relative to backBar.
			AbsoluteLayout.SetLayoutBounds(backBtn, new Rectangle(.01, 1.1, .075, .5));
			AbsoluteLayout.SetLayoutFlags(backBtn, AbsoluteLayoutFlags.All);

			backBar.Children.Add(backBtn);
			var stack = new StackLayout();
			stack.Children.Add(backBar);
			stack.Children.Add(webImage);
			stack.Children.Add(indicator);
			stack.Spacing = 10;
			Content = stack;

			webImage.PropertyChanged += (sender, args) =>
			{
				Image img = (Image)sender;
				// Only changes to IsLoading are handled, so the indicator keeps spinning until the
				// image reports that loading has finished.
				if (args.PropertyName == "IsLoading")
				{
					if(!img.IsLoading)
					{
						indicator.IsRunning = false;
					
					}
					else
					{
						indicator.IsRunning = true;

					}

				}



			};

		}
		protected override bool OnBackButtonPressed()
		{
			Navigation.PushModalAsync(new Dashboard("Parent",mobileNo,Convert.ToInt32(school_id),studentId,schoolLogo,""));
				// Returning true tells the platform the press is handled, so the default pop does
				// not run.
				return true;
		}



		private void OnAppearing(EventArgs e)
		{
		
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// The layout is built only in the constructor, so if this same instance appears again
			// it shows no content.
			this.Content = null;

			dynJson = null;
			webImage = null;

			TimeTable_tap = null;
			GC.Collect();

		}
	}
}
