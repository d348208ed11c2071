/*
 * Shows the details of one notification: the constructor fetches it through NetSync, marks it read
 * for every type but "Principal", and builds a scrollable page of labels, an optional link,
 * thumbnail images and an activity indicator. Each image's load events raise a shared counter, and
 * checkStatus stops the indicator once that counter matches the number of images created. Taps
 * open an image preview, a popup listing teachers or categories, the link, or a new
 * NotificationFromPrincipal page. The hardware back button closes that popup first when its static
 * flag is set. OnDisappearing drops the page's views and references.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelleBex.NetOps;
using System.Net.Http;

using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json.Linq;
using System.Dynamic;

namespace SelleBex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationDescription : ContentPage
	{
		string list = string.Empty,url=string.Empty,url1=string.Empty;
		string msg = string.Empty, title = string.Empty,notification_date=string.Empty,readnotification=string.Empty,type=string.Empty,
		schoolLogo1=string.Empty,mobileNo=string.Empty,emailid=string.Empty;


		dynamic dynJson;
		StackLayout stackImages,stackIndiacator;
		TapGestureRecognizer Image_tap;
		StackLayout layout;



		ScrollView scrollView;
		public ActivityIndicator indicator;

		/// <summary>
		/// Imagecount is the number of images created from non-empty urls, and ImageLoadcount is
		/// how many of them have finished loading; checkStatus compares the two.
		/// </summary>
		int Imagecount,ImageLoadcount,school_id,id;
		Label lblteachername;

		public NotificationDescription(string _notificationId,string _schoolLogo,string _type,int _school_id,int _id,string _emailId,string _mobileNo)
		{
			id = _id;
			mobileNo = _mobileNo;
			school_id = _school_id;
			schoolLogo1 = _schoolLogo;
			emailid = _emailId;
			type=_type;
		 	indicator = new ActivityIndicator
			{
				Color = Color.White,
			};
			// The IsBusy bindings are set first, and IsVisible and IsRunning are then given
			// explicit starting values.
			indicator.SetBinding(ActivityIndicator.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
			indicator.IsVisible = true;
			indicator.IsRunning = false;
			stackIndiacator = new StackLayout { Orientation = StackOrientation.Vertical, Padding = 0 };

			stackImages = new StackLayout { Orientation = StackOrientation.Vertical, Padding = 0 };

			// The read call is made only for "Teacher" and other types, not for "Principal".
			// Teachers are identified by mobile number, and every other type by the numeric id.
			if (_type == "Principal") {
				
				BackgroundImage = "pribg.png";
				 
				
			}
			else if (_type == "Teacher") {
				
				BackgroundImage = "teabg.png";
				readnotification = NetOps.NetSync.readnotification(_type, _notificationId, mobileNo);
			}
			else {

				BackgroundImage = "bgblack.png";
				readnotification = NetOps.NetSync.readnotification(_type, _notificationId, id.ToString());
			}
			dynJson = NetOps.NetSync.GetNotificationDetails(_notificationId);
			if (dynJson != null)
			{
				// Every item overwrites these four fields, so the page shows the values of the
				// last item in the result.
				foreach (var item in dynJson)
				{
					msg = item.msg;
					title = item.title;
					notification_date = item.created_at;
					url1 = item.url1;
				}
				// A second pass makes one 100x100 tappable thumbnail for each item with a
				// non-empty url. Items without a url add nothing.
				foreach (var item in dynJson)
				{
					url = item.url;
					if (!string.IsNullOrEmpty(url))
					{
						Imagecount++;

								var image = new Image
								{
									WidthRequest = 100,
									HeightRequest = 100,
									MinimumHeightRequest = 100,
									MinimumWidthRequest = 100,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Center,
									Aspect = Aspect.AspectFill,
								};
								image.Source = ImageSource.FromUri(new Uri(url));
							
								image.PropertyChanged +=
									(sender, args) =>
								{
									// When an image finishes loading, the shared counter goes up.
									// With three images, the indicator stops after the third load
									// ends.
									if (args.PropertyName == "IsLoading")
									{
										if (!((Image)sender).IsLoading)
										{
											ImageLoadcount = ImageLoadcount + 1;
											checkStatus(ImageLoadcount);
										}
										else
										{
											indicator.IsRunning = true;
										}

									}
								};
								Image_tap = new TapGestureRecognizer();
								Image_tap.Tapped += (s, e) =>
								{
									var o = s as Image;
									// The tapped Image itself is handed to the preview along with
									// the ids needed to navigate back here.
									Navigation.PushModalAsync(new ImagePreview("NotificationDescription",_type,o, "", _notificationId, schoolLogo1, mobileNo, school_id,id, emailid));
								};
								image.GestureRecognizers.Add(Image_tap);
								stackImages.Children.Add(image);
						

					}
					// This check runs inside the loop, so the indicator starts as soon as any
					// image has been counted.
					if (Imagecount != 0)
					{
						indicator.IsRunning = true;
					}
				}

			}
			var logotext = new Label()
			{
				Text = "Notification",
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 20,
				BackgroundColor = Color.Transparent,
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,

			};

			Label lbl = new Label
			{
				Text = "Title:-" + title ?? "",
				TextColor = Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
			};
			Label lblMessage = new Label
			{
				Text = "Message:-" + msg ?? "",
				TextColor = Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
			};
			Label notification_DateLabel = new Label
			{
				Text = "Created Date:-" + notification_date ?? "",
				TextColor = Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Fill,
			};
			Label lbldummy = new Label
			{
				Text = "  ",
				TextColor = Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Fill,
			};
			lblteachername = new Label
			{
				Text = "Teacher List",
				TextColor =Color.FromHex("#FFC300"),
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
			};
			var labeltap = new TapGestureRecognizer();
			// The list is fetched only on tap. It uses the static notification type from
			// NotificationFromPrincipal, and the returned string is given to the popup to display.
			labeltap.Tapped += async (s, e) =>
			{


			  string msg=await NetSync.Student_list(_notificationId,NotificationFromPrincipal.notificationtype);
				await NavigationExtension.PushPopupAsync(Navigation, new PreviewCategoryListPopUp(msg),true);
			};
			lblteachername.GestureRecognizers.Add(labeltap);
			// The same label reads "Category List" for parent notifications and "Teacher List"
			// otherwise.
			if (NotificationFromPrincipal.notificationtype == "Parent") {
				lblteachername.Text = "Category List";
			}
			var contentStack = new StackLayout
			{
				Children = { }
			};

			var backbtn = new Image { Aspect = Aspect.Fill,

				Source = Device.OnPlatform (ImageSource.FromFile ("backbtn.png"), ImageSource.FromFile ("backbtn.png"), ImageSource.FromFile ("Images/backbtn.png"))
			};
			var image_tap = new TapGestureRecognizer();
			image_tap.Tapped += (s, e) =>
			{
				// Back navigation pushes a fresh NotificationFromPrincipal page modally rather
				// than popping this one.
				Navigation.PushModalAsync(new NotificationFromPrincipal(type,school_id,schoolLogo1,id,emailid,mobileNo));
			};
			backbtn.GestureRecognizers.Add(image_tap);

			var absolutecircle = new AbsoluteLayout();
			// With AbsoluteLayoutFlags.All, every rectangle value is proportional: x 0.01, y 1.1,
			// width 0.075 and height 0.5 of the layout.
			absolutecircle.Children.Add(backbtn, new Rectangle(0.01, 1.1, 0.075, 0.5), AbsoluteLayoutFlags.All);
			contentStack.Children.Add(absolutecircle);
			contentStack.Children.Add(logotext);
			contentStack.Children.Add(lbl);
			contentStack.Children.Add(lblMessage);
			contentStack.Children.Add(notification_DateLabel);
			// The list label appears only when the static notification type is neither empty nor
			// "All".
			if (NotificationFromPrincipal.notificationtype != "" && NotificationFromPrincipal.notificationtype != "All") {
				contentStack.Children.Add (lblteachername);
			}


			if (!string.IsNullOrEmpty(url1)) {
				Label url1lable = new Label {
					Text = "Link:-" + url1 ?? "",
					TextColor =Color.FromHex("#FFC300"),
					Font = Font.SystemFontOfSize (16).WithAttributes (FontAttributes.None),
					VerticalOptions = LayoutOptions.Fill,
					HorizontalOptions = LayoutOptions.Fill,
				};
				// Principal pages draw the link in plain yellow instead of the hex amber used for
				// others.
				if (_type == "Principal") {
					url1lable.TextColor = Color.Yellow;
				}
				var url1Tap = new TapGestureRecognizer();
				url1Tap.Tapped += (s, e) =>   {
					if (url1.StartsWith("http", StringComparison.OrdinalIgnoreCase)) {
						Device.OpenUri(new Uri(url1));
					} else {
						Device.OpenUri (new Uri ("http://" +url1 ?? ""));
					} 
				};
				url1lable.GestureRecognizers.Add (url1Tap);
				contentStack.Children.Add (url1lable);
			}

			contentStack.Children.Add(stackImages);
			contentStack.Children.Add(indicator);
			contentStack.Children.Add(lbldummy);
			contentStack.Spacing = 20;
			scrollView = new ScrollView { Content = contentStack };
			Content = scrollView;
		}



		/// <summary>
		/// The parameter shadows the field of the same name, and the comparison uses the value
		/// passed in by the load handler.
		/// </summary>
		public void checkStatus(int ImageLoadcount)
		{
			if (ImageLoadcount == Imagecount)
			{
				indicator.IsRunning = false;
			}
		}
		/// <summary>
		/// Content is built only by the constructor, so once these references are cleared the page
		/// has no views. GC.Collect then requests a full collection.
		/// </summary>
		protected override void OnDisappearing()
		{
			stackImages = null;
			layout = null;
			Content = null;
			dynJson = null;
			stackIndiacator = null;
			Image_tap = null;
			scrollView = null;
			GC.Collect();
		}

		protected override bool OnBackButtonPressed()
		{
			// The popup's static flag decides what back does. If it is set, the flag is cleared
			// and the popup is closed. Otherwise the principal notification list is pushed.
			if (PreviewCategoryListPopUp.popstatus) {
				PreviewCategoryListPopUp.popstatus = false;
				Navigation.PopPopupAsync(true);
			} else {
				Navigation.PushModalAsync(new NotificationFromPrincipal(type,school_id,schoolLogo1,id,emailid,mobileNo));
			}
			// Returning true stops the platform's default back handling in both branches.
			return true;
		}


	}
}
