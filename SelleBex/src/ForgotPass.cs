/*
 * Builds a page where the user types an email address and taps an image to request a password
 * mail. Tapping checks connectivity, then non-empty text, then awaits NetSync.PasswordMailSent and
 * reports each outcome in an alert. The controls sit in one AbsoluteLayout with proportional
 * bounds, and the page drops its content when it disappears.
 */
using System;
using Xamarin.Forms;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Connectivity;
using SelleBex.NetOps;
namespace SelleBex
{
	public class ForgotPass : ContentPage
	{
		Entry passEntry;
		public ActivityIndicator indicator;

		public ForgotPass()
		{
			BackgroundImage = "bgblack.png";
			indicator = new ActivityIndicator { Color = Color.White };
			indicator.SetBinding(IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
			// PositionProportional with x and y of 0.5 centres the indicator at its own natural
			// size.
			AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(indicator,
				new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));


			var image = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
			};

			var forgotImage = new Image();
			forgotImage.Source = "submit.png";

			passEntry = new Entry
			{
				IsPassword = true,
				Placeholder = "Enter Email Id"
			};
			passEntry.TextColor = Color.White;
			passEntry.PlaceholderColor = Color.White;
			passEntry.BackgroundColor = Color.Transparent;

			Button sendButton = new Button
			{
				Text = "Submit",
				BorderColor = Color.White,
				TextColor = Color.Black

			};

			var emailImage = new Image();
			emailImage.Source = "email.png";

			var forgotTap = new TapGestureRecognizer();
			// Checks run in a fixed order: connectivity first, then empty text, so an offline user
			// gets the connection alert even with an empty field.
			forgotTap.Tapped += async (s, e) =>
			{
				if (CrossConnectivity.Current.IsConnected)
				{
					if (!string.IsNullOrEmpty(passEntry.Text))
					{
						indicator.IsRunning = true;
						if (await NetSync.PasswordMailSent(passEntry.Text))
						{

							await DisplayAlert("", "Password Sent Successfully", "OK");
						}
						else
						{
							await DisplayAlert("", "Error while sending Mail,Please try again", "OK");
						}
					}
					else
					{
						await DisplayAlert("", "Please Enter Email Id", "OK");
					}
				}
				else
				{
					await DisplayAlert("", "Please check your WIFI or Data Connection", "OK");
				}
			};
			forgotImage.GestureRecognizers.Add(forgotTap);




			AbsoluteLayout absolutelayout = new AbsoluteLayout();

			// With AbsoluteLayoutFlags.All, x is placed as x*(W-width), so this icon starts at
			// 0.225*0.9W, about 0.2W.
			AbsoluteLayout.SetLayoutBounds(emailImage, new Rectangle(0.225, 0.28, 0.1, 0.15));
			AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.5, 0.3, 0.6, 0.1));
			// The entry starts at 0.6*(W-0.5W)=0.3W and ends at 0.8W, lying over the right part of
			// the background image, which spans 0.2W to 0.8W.
			AbsoluteLayout.SetLayoutBounds(passEntry, new Rectangle(0.6, 0.3, 0.5, 0.1));

			AbsoluteLayout.SetLayoutBounds(forgotImage, new Rectangle(0.5, 0.49, 0.5, 0.1));

			AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(emailImage, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(passEntry, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(forgotImage, AbsoluteLayoutFlags.All);


			// Later children draw on top, so the indicator, added first, sits beneath the rest.
			absolutelayout.Children.Add(indicator);
			absolutelayout.Children.Add(image);
			absolutelayout.Children.Add(passEntry);
			absolutelayout.Children.Add(emailImage);

			absolutelayout.Children.Add(forgotImage);


			Content = absolutelayout;
		}
		/// <summary>
		/// Content and the entry are cleared here, so an instance shown again displays an empty
		/// page.
		/// </summary>
		protected override void OnDisappearing()
		{
			Content = null;
			passEntry = null;
			GC.Collect();
			base.OnDisappearing();
		}
	}
}
