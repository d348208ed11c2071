/*
 * Builds a full-screen hint page whose picture, caption and CONTINUE link are chosen by the
 * message string passed to the constructor. Each case sets a black background, loads one image to
 * fill the page, and places two white labels over it on a proportional AbsoluteLayout. Tapping
 * CONTINUE records the hint as seen through NetSync.SaveHintStatus and then moves on. Some hints
 * push the next ToolTip in a chain, some push an app screen, and one closes the popup stack
 * instead. The mobile number, school id, student id, student name and school logo are never read
 * here; they are only forwarded unchanged to the next page.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace SelleBex
{
	public class ToolTip : ContentPage
	{
		
		/// <summary>
		/// _message picks the case below by exact, case-sensitive match. A value with no case, such
		/// as null or a string with an extra space, matches nothing and leaves Content and
		/// BackgroundColor unset, so the page shows nothing.
		/// </summary>
		public ToolTip(string _message, string _mobileNo, int _school_id, int _studentId, string _studentName, string _schoolLogo)

		{
		
			// AspectFit keeps the picture's proportions while fitting it inside the full-page
			// bounds set in each case. On a screen with a different ratio, the leftover strips
			// show the black page background.
			var helpimage = new Image {Aspect=Aspect.AspectFit};
					
			// The cases form chains through their tap handlers. Register leads to Forgot Password,
			// Principal Notification leads to Switch School, and both Logout and Child Details
			// lead to Welcome Logout. Each chain ends in an app screen: ForgotPassword, Dashboard
			// or Welcome.
			switch (_message) {

			case "Register":
				{
					BackgroundColor = Color.Black;
					helpimage.Source = "registerHint.png";
					var logo = new Label{ Text = "For New User Signup", BackgroundColor = Color.Transparent, FontAttributes= FontAttributes.Bold, FontSize=20, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};
					// Only the CONTINUE label gets a recognizer, so taps on the picture or the
					// caption do nothing.
					var logintapper = new TapGestureRecognizer ();
					// The Register hint leads on to the Forgot Password hint, which saves its own
					// status when tapped.
					logintapper.Tapped += async (s, e) => {
						// Here the save is awaited, so the next hint is pushed only after the save
						// task completes. Most other cases start the save and push at once.
						await new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Register");
						// PushModalAsync stacks the new page on top of this one, so each step of a
						// chain adds another modal page rather than replacing the current hint.
						await Navigation.PushModalAsync (new ToolTip("Forgot Password", _mobileNo, _school_id, _studentId, _studentName, _schoolLogo));
					};
					loginText.GestureRecognizers.Add(logintapper);
				

					var containerTop = new AbsoluteLayout {};

					// With AbsoluteLayoutFlags.All, every value of the Rectangle is proportional:
					// (0, 0, 1, 1) makes the image exactly as large as the layout.
					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					// The image is added before the labels, and later children are drawn over
					// earlier ones, so the text appears on top of the picture.
					containerTop.Children.Add (helpimage);

					// A proportional x or y places the child within the space left after its own
					// size. On a 400 by 800 page, this caption is 280 by 80, so x = (400 - 280) *
					// 0.1 = 12 and y = (800 - 80) * 0.25 = 180.
					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.25, 0.7, 0.1));
					// With the same 0.1 height, CONTINUE at y 0.33 lands at (800 - 80) * 0.33 =
					// 237.6 on an 800-unit page. Each 0.01 of y moves a label 7.2 units there.
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.33, 0.7, 0.1));
				
					// Without these flags the bounds would be read as device units, giving a label
					// 0.7 by 0.1 units in the top-left corner.
					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);
				
					containerTop.Children.Add (logo);
					containerTop.Children.Add (loginText);

					// Content is assigned only inside the matched case, and each case builds its
					// own layout and labels.
					Content = containerTop;
					break;

				}
			case "Log In":
				{
					BackgroundColor = Color.Black;
					helpimage.Source = "LgnHint.png";

					var logo = new Label{ Text = "For Already Registered User", FontSize = 20, BackgroundColor= Color.Transparent, FontAttributes = FontAttributes.Bold, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", FontSize=22, BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, TextColor = Color.White};
					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) =>{
						// The save is started without await, so the Login page is pushed without
						// waiting for it to finish.
						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Log In");
						await Navigation.PushModalAsync (new Login("Login","Account Type"));
					};
					loginText.GestureRecognizers.Add(logintapper);

					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.25, 0.7, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.33, 0.7, 0.1));
				
					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);
					// Here all bounds are set before any child is added. The add order still keeps
					// the image underneath.
					containerTop.Children.Add (helpimage);
					containerTop.Children.Add (logo);
					containerTop.Children.Add (loginText);

					Content = containerTop;
					break;
		
				}

			case "Forgot Password":
				{
					BackgroundColor = Color.Black;
					helpimage.Source = "forgotpassword.png";

					var logo = new Label {Text = "For  Recovering Your Password on Registered Email Id", BackgroundColor=Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=18, TextColor = Color.White };
					var loginText = new Label {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};
					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) => {
						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Forgot Password");
						await Navigation.PushModalAsync (new ForgotPassword("Register"));
					};
					loginText.GestureRecognizers.Add(logintapper);

					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					containerTop.Children.Add (helpimage);

					// This caption is longer than the others, so it is given width 0.9 and an
					// 18-point font, and CONTINUE moves down to 0.38.
					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.25, 0.9, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.38, 0.7, 0.1));
				
					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);
				
					containerTop.Children.Add (logo);
					containerTop.Children.Add (loginText);

					Content = containerTop;
					break;


				}

			case "Select School":
				{
					BackgroundColor = Color.Black;
					helpimage.Source = "schoolSelect.png";

					var logo = new Label{ Text = "If you want to Logout  from the App", BackgroundColor = Color.Transparent, FontAttributes = FontAttributes.Bold, FontSize = 18, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};
					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) => {
						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Select School");
						// Only the school logo is forwarded to SchoolSelect; the other constructor
						// values go no further from this case.
						await Navigation.PushModalAsync (new SchoolSelect(_schoolLogo));
					};
					loginText.GestureRecognizers.Add(logintapper);

					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					containerTop.Children.Add (helpimage);

					// Unlike every other case, this picture puts the caption at 0.45 and CONTINUE
					// at 0.6, lower on the page.
					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.45, 0.7, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.6, 0.7, 0.1));

					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);

					containerTop.Children.Add(logo);
					containerTop.Children.Add (loginText);

					Content = containerTop;
					break;


				}
			case "Logout":
				{
					// Uses the same image as Select School, with a different caption and label
					// positions.
					helpimage.Source = "schoolSelect.png";
					BackgroundColor = Color.Black;
					var logo = new Label{ Text = "Select to Logout from  the Profile", BackgroundColor = Color.Transparent, FontAttributes = FontAttributes.Bold, FontSize = 20, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};
					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) => {
						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Logout");
						// The push is not awaited, so the handler returns as soon as the Welcome
						// Logout hint starts opening.
						Navigation.PushModalAsync (new ToolTip("Welcome Logout",_mobileNo, _school_id, _studentId, _studentName, _schoolLogo));
					};
					loginText.GestureRecognizers.Add(logintapper);

					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					containerTop.Children.Add (helpimage);

					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.25, 0.8, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.36, 0.7, 0.1));

					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);
					
					containerTop.Children.Add(logo);
					containerTop.Children.Add (loginText);

					Content = containerTop;
					break;

				}
			case "Child Details":
				{
					// Child Details and Switch Child share this image and differ only in caption,
					// label height and what CONTINUE does.
					helpimage.Source = "switchimg.png";
					BackgroundColor = Color.Black;

					var logo = new Label{ Text = "To Switch between Child Profiles", BackgroundColor = Color.Transparent, FontAttributes = FontAttributes.Bold, FontSize = 20, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};
					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) => {

						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Child Details");
						// StudentSelection pushes this page modally; the Welcome Logout hint comes next.
						await Navigation.PushModalAsync (new ToolTip("Welcome Logout", _mobileNo, _school_id, _studentId, _studentName, _schoolLogo));
					};
					loginText.GestureRecognizers.Add(logintapper);

					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					containerTop.Children.Add (helpimage);

					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.25, 0.7, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.37, 0.7, 0.1));

					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);

					containerTop.Children.Add(logo);
					containerTop.Children.Add (loginText);

					Content = containerTop;
					break;

				}
			case "Switch Child":
				{
					helpimage.Source = "switchimg.png";
					BackgroundColor = Color.Black;
				
					var logo = new Label{ Text = "Select to Refresh Data", BackgroundColor = Color.Transparent, FontAttributes = FontAttributes.Bold, FontSize = 20, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};
					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) => {
						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Switch Child");
						// Instead of opening a page, this case pops the top page of the
						// Rg.Plugins.Popup stack with animation, so the hint ends here.
						await Navigation.PopPopupAsync(true);
					};
					loginText.GestureRecognizers.Add(logintapper);

					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					containerTop.Children.Add (helpimage);

					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.25, 0.7, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.33, 0.7, 0.1));

					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);

					containerTop.Children.Add(logo);
					containerTop.Children.Add (loginText);

					Content = containerTop;
					break;

				}
			case "Welcome Logout":
				{
					helpimage.Source = "lougout1.png";
					
					BackgroundColor = Color.Black;

					var logo = new Label{ Text = " If you want to Logout  from the App", BackgroundColor = Color.Transparent, FontAttributes = FontAttributes.Bold, FontSize = 20, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};

					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) => {
						// The status key here is "Welcome", while every other case passes its own
						// case name as the key.
						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Welcome");
						// Ends both the Logout and Child Details chains by opening Welcome with
						// the five forwarded values.
						await Navigation.PushModalAsync (new Welcome(_mobileNo, _school_id, _studentId, _studentName,_schoolLogo));
					};
					loginText.GestureRecognizers.Add(logintapper);

					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					containerTop.Children.Add (helpimage);

					// This caption starts with a space and sits a little lower, at 0.3, with
					// CONTINUE at 0.42.
					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.3, 0.7, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.42, 0.7, 0.1));

					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);

					containerTop.Children.Add(logo);
					containerTop.Children.Add (loginText);

					Content = containerTop;
					break;

				}
			case "Principal Notification":
				{
					helpimage.Source = "DBell.png";
					BackgroundColor = Color.Black;
					var logo = new Label{ Text = "Principal's Office Notifications displays here", BackgroundColor = Color.Transparent, FontAttributes = FontAttributes.Bold, FontSize = 20, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};
					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) => {
						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Principal Notification");
						// Leads to the Switch School hint, passing the same five values on
						// unchanged.
						await Navigation.PushModalAsync (new ToolTip("Switch School",_mobileNo, _school_id, _studentId, _studentName,_schoolLogo));
					};
					loginText.GestureRecognizers.Add(logintapper);
		
					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					containerTop.Children.Add (helpimage);

					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.25, 0.7, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.37, 0.7, 0.1));
				
					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);

					containerTop.Children.Add(logo);
					containerTop.Children.Add(loginText);
				
					Content = containerTop;
					break;
				}
			case "Switch School":
				{

					BackgroundColor = Color.Black;
					helpimage.Source = "DSwitch.png";

					var logo = new Label{ Text = "Select to choose another child's profile", BackgroundColor = Color.Transparent, FontAttributes = FontAttributes.Bold, FontSize = 20, TextColor = Color.White };
					var loginText = new Label  {Text="CONTINUE", BackgroundColor = Color.Transparent, FontAttributes=FontAttributes.Bold, FontSize=20, TextColor = Color.White};
					var logintapper = new TapGestureRecognizer ();
					logintapper.Tapped += async (s, e) => {
						new SelleBex.NetOps.NetSync().SaveHintStatus(true,"","Switch School");
						// Ends the Principal Notification chain by opening Dashboard with the
						// string "Parent" followed by the forwarded values.
						await Navigation.PushModalAsync (new Dashboard("Parent",_mobileNo,_school_id, _studentId, _studentName,_schoolLogo));
					};
					loginText.GestureRecognizers.Add(logintapper);

					var containerTop = new AbsoluteLayout {};

					AbsoluteLayout.SetLayoutBounds (helpimage, new Rectangle (0.00, 0.00, 1, 1)); 
					AbsoluteLayout.SetLayoutFlags(helpimage, AbsoluteLayoutFlags.All);
					containerTop.Children.Add (helpimage);

					AbsoluteLayout.SetLayoutBounds (logo, new Rectangle (0.1, 0.25, 0.7, 0.1));
					AbsoluteLayout.SetLayoutBounds (loginText, new Rectangle (0.1, 0.37, 0.7, 0.1));

					AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutFlags(loginText, AbsoluteLayoutFlags.All);

					containerTop.Children.Add(logo);
					containerTop.Children.Add(loginText);

					Content = containerTop;
					break;
				}
			}
		}
	}
}
