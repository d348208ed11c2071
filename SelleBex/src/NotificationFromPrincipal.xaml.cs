/*
 * Shows a list of notifications for the account type passed in and lets the user open one or go
 * back. For Principal the principal history is fetched, and the static notificationtype picks
 * which kind. Other types fetch school notification details. Each fetched item binds to a
 * NotificationPrincipalCell showing title, created_at and url. Choosing an item opens
 * NotificationDescription with that item's id and the caller's identifiers. Both the on-screen
 * back image and the hardware back button push a new modal page instead of popping: a post page
 * for Principal, otherwise Dashboard.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using Xamarin.Forms;

namespace SelleBex
{
	public partial class NotificationFromPrincipal : ContentPage
	{
		dynamic dynJson;
		private string schoolLogo1 = string.Empty;
		private string mobileNo = string.Empty;
		private string emailid = string.Empty;
		private int school_id, id;

		/// <summary>
		/// Static so that NotificationPrincipalCell, which the DataTemplate creates with no
		/// reference to the page, can read the account type; each constructor call overwrites it,
		/// so the most recently built page decides it.
		/// </summary>
		public static string type = string.Empty;
		/// <summary>
		/// Read but not written in this class; its value when the page is built picks the principal
		/// history endpoint, and its value on back picks the return page.
		/// </summary>
		public static string notificationtype = string.Empty;

		public class NotificationPrincipalCell : ViewCell
		{
			public const int RowHeight = 55;

			public NotificationPrincipalCell()
			{
				Label title1 = new Label()
				{
					TextColor = Color.White,
					FontAttributes = FontAttributes.Bold
				};
				title1.SetBinding(Label.TextProperty, new Binding("title"));

				Label lblCreated = new Label()
				{
					TextColor = Color.White
				};
				lblCreated.SetBinding(Label.TextProperty, new Binding("created_at"));

				Label lblURL = new Label { TextColor = Color.FromHex("#FFC300") };
				lblURL.SetBinding(Label.TextProperty, new Binding("url"));

				// Read when each cell is created, so principal rows show the url in plain yellow
				// instead of the amber set above.
				if (type == "Principal") {
					lblURL.TextColor = Color.Yellow;
				}

				var cellWrapper = new StackLayout { Spacing = 2 };

				var verticalLayout = new StackLayout { Spacing = 2 };
				verticalLayout.Padding = 5;
				verticalLayout.Children.Add(title1);
				verticalLayout.Children.Add(lblCreated);
				verticalLayout.Children.Add(lblURL);

				cellWrapper.Children.Add(verticalLayout);
				View = cellWrapper;
			}
		}


		public NotificationFromPrincipal(string _type,int _school_id,string _schoolLogo,int _id,string _emailId,string _mobileNo)
		{
			id = _id;//it's here because i need it to navigate to back
			mobileNo = _mobileNo;
			school_id = _school_id;
			schoolLogo1 = _schoolLogo;
			emailid = _emailId;
			type = _type;

			Xamarin.Forms.Image img = new Xamarin.Forms.Image() { Aspect = Aspect.AspectFit };


			if (_type == "Principal")
			{
				this.BackgroundImage = "pribg.png";

				// If notificationtype is none of the three values, dynJson stays null and the list
				// shows no rows.
				if (notificationtype == "All")
				{
					dynJson = SelleBex.NetOps.NetSync.fetchPrinHistory("Notification", _emailId);
				}
				else if (notificationtype == "Parent")
				{
					dynJson = SelleBex.NetOps.NetSync.fetchPrinHistory("NotificationParent", _emailId);
				}
				else if (notificationtype == "Teacher")
				{
					dynJson = SelleBex.NetOps.NetSync.fetchPrinHistory("NotificationTeacher", _emailId);
				}
			}
			else if (_type == "Teacher")
			{
				this.BackgroundImage = "teabg.png";
				// Teacher notifications are looked up by mobile number, while every other
				// non-principal type uses the numeric id turned into a string.
				dynJson = SelleBex.NetOps.NetSync.fetchNotificationDetails(_school_id, type, mobileNo);
			}
			else
			{
				this.BackgroundImage = "bgblack.png";
				dynJson = SelleBex.NetOps.NetSync.fetchNotificationDetails(_school_id, type, id.ToString());
			}


			// The logo address is the server URL with the logo path appended, and the Uri
			// constructor throws if the joined text is not a valid absolute URI.
			img.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));

			var list = new ListView
			{
				SeparatorVisibility = SeparatorVisibility.Default,
				SeparatorColor = Color.FromHex("C8C7CC"),
				ItemsSource = dynJson,
				ItemTemplate = new DataTemplate(typeof(NotificationPrincipalCell)),

			};

			// Uneven rows with RowHeight -1 let each row size itself to its three stacked labels
			// rather than to a fixed height.
			list.HasUnevenRows = true;
			list.RowHeight = -1;
			list.BackgroundColor = Color.Transparent;

			list.ItemSelected += (sender, e) => {
				// ItemSelected also fires with null when a selection is cleared, so that case is
				// ignored.
				if (e.SelectedItem == null)
				{
					return;
				}
				// The cast means the fetched collection must hold NetSync.ItemClass objects; any
				// other item type throws here.
				string notificationId = ((SelleBex.NetOps.NetSync.ItemClass)e.SelectedItem).id;
				Navigation.PushModalAsync(new NotificationDescription(notificationId, _schoolLogo, _type, _school_id, _id, _emailId, _mobileNo));
			};

			Label lblNotification = new Label() { Text = "Notification", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
			Label lblNotification1 = new Label() { Text = "(Principals Office)", Font = Font.SystemFontOfSize(NamedSize.Large),FontSize=19, BackgroundColor = Color.Transparent, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center};


			AbsoluteLayout layout = new AbsoluteLayout();
			// With AbsoluteLayoutFlags.All, x and y are proportional positions and width and
			// height are fractions of the page; for example, the list takes 98% of the width and
			// 65% of the height, anchored near the bottom at y 0.95.
			AbsoluteLayout.SetLayoutBounds(img, new Rectangle(.5, -.05, 0.2, 0.2));
			AbsoluteLayout.SetLayoutBounds(lblNotification, new Rectangle(.5, 0.093, 0.8,0.2));
			AbsoluteLayout.SetLayoutBounds(lblNotification1, new Rectangle(.5, 0.16, 0.8, 0.2));
			AbsoluteLayout.SetLayoutBounds(list, new Rectangle(.55, 0.95, .98, 0.65));

			AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblNotification, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblNotification1, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(list, AbsoluteLayoutFlags.All);

			// Children added later draw on top, so the logo and headings sit above the list and
			// the back image, added last, stays tappable.
			layout.Children.Add(list);
			layout.Children.Add(img);
			layout.Children.Add(lblNotification);
			layout.Children.Add(lblNotification1);

			Xamarin.Forms.Image back = new Xamarin.Forms.Image() { Aspect = Aspect.Fill };

			// OnPlatform takes iOS, Android, then Windows Phone values; only the last looks under
			// an Images folder.
			back.Source = ImageSource.FromFile(Device.OnPlatform("backbtn.png", "backbtn.png", "Images/backbtn.png"));

			var itemGrTapGestureRecognizer = new TapGestureRecognizer();
			// Mirrors OnBackButtonPressed but uses the captured constructor arguments instead of
			// the fields.
			itemGrTapGestureRecognizer.Tapped += (s, e) => {
				if (_type == "Principal")		{
					if (notificationtype=="All")
					{
						Navigation.PushModalAsync(new PrincipalNotificationPost(_emailId, schoolLogo1, mobileNo, school_id, "", ""));
					}
					else
					{
						Navigation.PushModalAsync(new PrincipalNotificationPostToPT(_emailId, schoolLogo1, mobileNo, school_id, "", "", notificationtype));
					}

				}
				else	{
					Navigation.PushModalAsync(new Dashboard(_type, mobileNo, school_id, id, schoolLogo1, emailid));
				}
			};
			back.GestureRecognizers.Add (itemGrTapGestureRecognizer);
			AbsoluteLayout.SetLayoutBounds(back,new Rectangle(.01,.04,.075,.05));
			AbsoluteLayout.SetLayoutFlags (back, AbsoluteLayoutFlags.All);
			layout.Children.Add (back);
			this.Content = layout;
		}


		/// <summary>
		/// The content is built only in the constructor, so once it is cleared here it is not
		/// rebuilt if this same instance is shown again.
		/// </summary>
		protected override void OnDisappearing()
		{
			Content = null;
			dynJson = null;
			System.GC.Collect();
		}

		protected override bool OnBackButtonPressed()
		{
			if (type == "Principal")		{
				if (notificationtype == "All")
				{
					Navigation.PushModalAsync(new PrincipalNotificationPost(emailid, schoolLogo1, mobileNo, school_id, "", ""));
				}
				else
				{
					Navigation.PushModalAsync(new PrincipalNotificationPostToPT(emailid, schoolLogo1, mobileNo, school_id, "", "", notificationtype));
				}
					
			}
			else {
				Navigation.PushModalAsync (new Dashboard (type, mobileNo, school_id, id, schoolLogo1,emailid ));
			}

			// Returning true stops the platform's own back handling, so the only navigation is the
			// modal push above.
			return true;

		}
	}
}
