/*
 * Shows a student's score document as a tappable image, with a back button and a loading spinner.
 * The constructor does all the work: it asks NetSync.getScoreImage for the student's documents,
 * builds the image URL from Constants.SERVER_URL and the last document file name, and lays the
 * controls out for iOS or Android. Tapping the image opens ImagePreview with that URL, and both
 * the back image and the hardware back button push Dashboard with the same mobile number, school,
 * student and logo.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelleBex;
using Plugin.Connectivity;
using SelleBex.SkoolSQLite;
using System.ComponentModel;

using SelleBex.NetOps;

namespace SelleBex
{
	public class Scores : ContentPage
	{
		private string mobileNo = string.Empty;
		private string schoolLogo = string.Empty;
		/// <summary>
		/// These are kept as fields so the back handlers can pass them on to Dashboard; school_id
		/// is stored as text and turned back into an int with Convert.ToInt32.
		/// </summary>
		private string school_id = string.Empty;
		private int studentId;
		/// <summary>
		/// Holds the last DocumentFileName returned by getScoreImage and stays empty when there is
		/// none. Its emptiness decides whether an image is loaded and how the back button is sized.
		/// </summary>
		private string scoreDocumentFileName = string.Empty;

        public ActivityIndicator indicator;

        private Image webImage;
        private TapGestureRecognizer Scores_tap;

        public Scores (string _mobileNo, int _school_id, int _studentId, string _schoolLogo)
		{
            BackgroundColor = Color.Black;

            indicator = new ActivityIndicator
            {
                Color = Color.Green
            };
            indicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsBusy");
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            schoolLogo = _schoolLogo;
			school_id = _school_id.ToString();
			studentId = _studentId;
			mobileNo = _mobileNo;

            dynamic content = NetSync.getScoreImage(_school_id, _studentId);
            // Each pass overwrites the name, so with several documents only the last one is shown,
            // and an empty result leaves the name empty.
            foreach (var ss in content)
            {
                scoreDocumentFileName = ss.DocumentFileName;
            }
            webImage = new Image { Aspect = Aspect.AspectFit };
            if (!String.IsNullOrEmpty(scoreDocumentFileName))
            {
                // The file name is appended straight to SERVER_URL, so any slash between the two
                // has to come from one of the values.
                webImage.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + scoreDocumentFileName));
            }
            else
            {
                // Nothing will load, so the spinner is stopped and hidden here; otherwise the
                // IsLoading handler below drives it.
                indicator.IsRunning = false;
                indicator.IsVisible = false;
            }
            Scores_tap = new TapGestureRecognizer();
            Scores_tap.Tapped += (s, e) => {
                // handle the tap
                var im = s as Image;
                    // The push is not awaited; the preview gets the tapped image and the same full
                    // URL built above.
                    Navigation.PushModalAsync(new ImagePreview("Scores", "Parent", im,Constants.SERVER_URL + scoreDocumentFileName,"",schoolLogo, mobileNo, Convert.ToInt32(school_id),_studentId, ""));
            };

            webImage.GestureRecognizers.Add(Scores_tap);

            var layout = new AbsoluteLayout();
            var btn = new Image { Aspect = Aspect.Fill };
            // Device.OnPlatform takes its values in the order iOS, Android, Windows Phone, and
            // only the last one looks in an Images folder.
            btn.Source = Device.OnPlatform(
            ImageSource.FromFile("backbtn.png"),
            ImageSource.FromFile("backbtn.png"),
            ImageSource.FromFile("Images/backbtn.png"));
            TapGestureRecognizer btn_tap = new TapGestureRecognizer();
            btn_tap.Tapped += (s, e) => {

				                 Navigation.PushModalAsync(new Dashboard("Parent", mobileNo, Convert.ToInt32(school_id), _studentId, schoolLogo,""));
            };
            btn.GestureRecognizers.Add(btn_tap);

            // With AbsoluteLayoutFlags.All the bounds are proportional: with a document the button
            // sits near the top left at 7.5% of the width and half the height; without one it
            // fills the layout.
            if (!String.IsNullOrEmpty(scoreDocumentFileName))
            {

                AbsoluteLayout.SetLayoutBounds(btn, new Rectangle(0.02, 0.05, 0.075, 0.5));
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(btn, new Rectangle(0.01, 0.04, 1, 1));
            }
            AbsoluteLayout.SetLayoutFlags(btn, AbsoluteLayoutFlags.All);
            layout.Children.Add(btn);


            // Content is set only inside these two platform checks.
            if (Constants.IS_IOS) //iOS toolbar is at bottom
            {
                var stackRef = new StackLayout
                {
                    Children ={
				                 layout,
				                 webImage,
					indicator
			                  }, 
                    Spacing = 10
                };

                Content = stackRef;
            }

            if (Constants.IS_ANDROID) //Android toolbar is at top
            {
                    var stackRef = new StackLayout
                    {
                        Children ={
				                 layout,
				                 webImage,indicator
			                  },
                        Padding = new Thickness(0, 20, 0, 0),
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    };

                    Content = stackRef;
            }
            // The spinner runs only while the image reports IsLoading. IsVisible is left alone, so
            // once loading ends the spinner stays on screen but stops.
            webImage.PropertyChanged += (object sender, PropertyChangedEventArgs args) =>
            {
                var WebImage = (Image)sender;
                if (args.PropertyName == "IsLoading")
                {
                    if (!WebImage.IsLoading)
                    {
                        indicator.IsRunning = false;
                    }
                    else
                    { indicator.IsRunning = true; }
                }
            };
        }

		void OnAppearing(EventArgs e)
		{
		}

		protected override bool OnBackButtonPressed()
		{
			
			// Back opens Dashboard as a new modal page instead of popping this one, and returning
			// true skips the default back handling.
			Navigation.PushModalAsync(new Dashboard ("Parent", mobileNo, Convert.ToInt32(school_id), studentId, schoolLogo,""));
			return true;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Drops the content, image and tap references before forcing a collection; the
			// constructor is the only place Content is built.
			Content = null;
            Scores_tap = null;
            webImage = null;
			GC.Collect ();

		}
	}


}
