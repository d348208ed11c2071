/*
 * Shows a popup of notification images as 100×100 thumbnails stacked down a scrollable page, under
 * an overlay with a back button and, depending on static state, a category label and a link label.
 * Tapping a thumbnail opens ImagePreviewAssignment with that Image and the ids passed to the
 * constructor. The category label appears only when NotificationFromPrincipal.notificationtype is
 * neither empty nor "All", and the link label only when TeacherAssignmentPost.url is non-empty.
 * popstatus is set true on construction and false only by the back button.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace SelleBex
{
	public class NotificationImagePreview : Rg.Plugins.Popup.Pages.PopupPage
	{
		/// <summary>
		/// Static, so it is shared by every instance and readable from other pages.
		/// </summary>
		public static bool popstatus = false;
		StackLayout stackImages;
		StackLayout formComponentsSL;
		TapGestureRecognizer Image_tap;
		public NotificationImagePreview(List<byte[]> _images, string _mobileNo, int _school_id, int _studentId, string _schoolLogo)
		{
			popstatus = true;
			this.BackgroundImage = "pribg.png";

			stackImages = new StackLayout
			{
				Orientation = StackOrientation.Vertical,

				Padding = new Thickness(0, 120, 0, 0)
			};

			formComponentsSL = new StackLayout
			{
				Padding = new Thickness(5, 10),
			};

			// Each loop pass declares its own image variable, so every thumbnail's stream factory
			// reads its own array.
			foreach (byte[] image in _images)
			{
				// ImageSource.FromStream calls the factory whenever it loads, giving a new
				// MemoryStream over the same bytes each time.
				Image img = new Image
				{
					WidthRequest = 100,
					HeightRequest = 100,
					MinimumHeightRequest = 100,
					MinimumWidthRequest = 100,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					Aspect = Aspect.AspectFill,
					Source = ImageSource.FromStream(() => new MemoryStream(image)),
				};

				// The field is overwritten on each pass and keeps only the last recognizer, but
				// every thumbnail still holds its own.
				Image_tap = new TapGestureRecognizer();
				Image_tap.Tapped += (s, e) =>
				{
					var imgg = (Image)s;
					Navigation.PushPopupAsync(new ImagePreviewAssignment("NotificationImagePreview", "Principal", imgg, "", "", _schoolLogo, _mobileNo, _school_id, _studentId));
				};
				img.GestureRecognizers.Add(Image_tap);
				stackImages.Children.Add(img);
			}
			Label categoryLbl = new Label
			{
				Text = "Teacher List",
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 20,
				BackgroundColor = Color.Transparent,
				TextColor = Color.FromHex("#FFC300")
			};
			var categoryListTap = new TapGestureRecognizer();
			categoryListTap.Tapped += (object s, EventArgs e) =>
			{
				Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, new PreviewCategoryListPopUp(CategoryListPopUp.selectRows), true);
			};
			categoryLbl.GestureRecognizers.Add(categoryListTap);
			// Label text is "Teacher List" unless the type is "Parent"; the tap opens the same
			// popup either way.
			if (NotificationFromPrincipal.notificationtype == "Parent")
			{
				categoryLbl.Text = "Category List";
			}
			Label linkLbl = new Label
			{
				Text = "Link : " + TeacherAssignmentPost.url,
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 20,
				BackgroundColor = Color.Transparent,
				TextColor = Color.FromHex("#FFC300")
			};
			var link_tap = new TapGestureRecognizer();
			link_tap.Tapped += (object s, EventArgs e) =>
			{
				if (TeacherAssignmentPost.url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
				{
					Device.OpenUri(new Uri(TeacherAssignmentPost.url));
				}
				else
				{
					Device.OpenUri(new Uri("http://" + TeacherAssignmentPost.url ?? ""));
				}
			};
			linkLbl.GestureRecognizers.Add(link_tap);


			Image backButton = new Image
			{

				Aspect = Aspect.Fill,
				Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
			};
			var tgrbackbtn = new TapGestureRecognizer();
			tgrbackbtn.Tapped += (s, e) =>
			{
				popstatus = false;
				Navigation.PopPopupAsync();

			};
			backButton.GestureRecognizers.Add(tgrbackbtn);

			AbsoluteLayout absP = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(linkLbl, new Rectangle(.01, .2, .9, .4));
			// Back button bounds are chosen in order and the last match wins: 0.2×0.5 by default,
			// 0.1×0.3 when the category label shows, and 0.05×0.05 whenever the link shows, even
			// if the category label also shows.
			AbsoluteLayout.SetLayoutBounds(backButton, new Rectangle(.01, .04, .2, .5));
			AbsoluteLayout.SetLayoutBounds(categoryLbl, new Rectangle(.8, .04, .4, .3));
			AbsoluteLayout.SetLayoutFlags(categoryLbl, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(linkLbl, AbsoluteLayoutFlags.All);
			if (NotificationFromPrincipal.notificationtype != "" && NotificationFromPrincipal.notificationtype != "All")
			{
				AbsoluteLayout.SetLayoutBounds(backButton, new Rectangle(.01, .04, .1, .3));
				absP.Children.Add(categoryLbl);
			}
			// The text equals "Link : " exactly when the url is empty or null, since concatenating
			// null adds nothing.
			if (linkLbl.Text != "Link : ")
			{
				absP.Children.Add(linkLbl);
				AbsoluteLayout.SetLayoutBounds(backButton, new Rectangle(.01, .04, .05, .05));
				// This moves the category label even when it was not added above; it then has no
				// effect.
				AbsoluteLayout.SetLayoutBounds(categoryLbl, new Rectangle(.9, .04, .4, .3));
			}
			AbsoluteLayout.SetLayoutFlags(backButton, AbsoluteLayoutFlags.All);
			absP.Children.Add(backButton);
			AbsoluteLayout contentLayout = new AbsoluteLayout();
			contentLayout.Children.Add(stackImages);
			contentLayout.Children.Add(absP);
			contentLayout.Padding = new Thickness(0, 20, 0, 0);
			contentLayout.VerticalOptions = LayoutOptions.StartAndExpand;
			contentLayout.HorizontalOptions = LayoutOptions.StartAndExpand;
			// The image stack and the overlay scroll together whether or not a link exists.
			ScrollView scvw = new ScrollView
			{
				Content = (contentLayout)
			};
			Content = scvw;

		}
		/// <summary>
		/// Only the back button resets popstatus; leaving the popup another way keeps it true.
		/// </summary>
		protected override void OnDisappearing()
		{
			stackImages = null;
			formComponentsSL = null;
			Content = null;
			Image_tap = null;
			GC.Collect();
		}
	}
}
