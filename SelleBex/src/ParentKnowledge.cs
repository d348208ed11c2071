/*
 * Builds a page that lists knowledge entries for a school and lets the user open one. The
 * constructor picks the data source and background from the role string, binds the result to a
 * list of KnowledgeCell rows, and lays everything out on an AbsoluteLayout. The static type field
 * is shared with KnowledgeCell, which reads it when each row is built. Both the on-screen back
 * image and the hardware back button push a new modal page instead of popping this one.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Com.OneSignal;
using SelleBex.NetOps;

namespace SelleBex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParentKnowledge : ContentPage
	{
		private dynamic dynJson;
		/// <summary>
		/// Static so the nested KnowledgeCell can read it; each new page overwrites it for all
		/// instances.
		/// </summary>
		public static string type = string.Empty;
		private int school_id;
		private int studentId;
		private string schoolLog = string.Empty;
		private string mobileNo = string.Empty;
		private string emailId = string.Empty;
		public ParentKnowledge (string _type, string _mobileNo, int _school_id, int _studentId, string _schoolLogo, string _emailId)
		{

			type = _type;
			schoolLog = _schoolLogo;
			mobileNo = _mobileNo;
			school_id = _school_id;
			studentId = _studentId;
			emailId = _emailId;
			// Only "Principal" fetches history by email; "Teacher" and any other value load the
			// same school list and differ only in background.
			if (_type == "Principal") {
				this.BackgroundImage = "pribg.png";
				dynJson = NetSync.fetchPrinHistory("Knowledge", emailId);
			} else if (_type == "Teacher") {
				this.BackgroundImage = "teabg.png";
				dynJson = NetSync.GetKnowledgeList (_school_id);
			} else {
				this.BackgroundImage = "bgblack.png";
				dynJson = NetSync.GetKnowledgeList (_school_id);
			}
			Image schoolImg = new Image {
				Aspect = Aspect.AspectFit,
				Source = ImageSource.FromUri (new Uri (Constants.SERVER_URL + _schoolLogo))
			};
			// HasUnevenRows with RowHeight -1 lets each cell size itself to its three labels.
			var listView = new ListView {
				SeparatorVisibility = SeparatorVisibility.Default,
				SeparatorColor = Color.FromHex("C8C7CC"),
				ItemsSource = dynJson,
				ItemTemplate = new DataTemplate (typeof(KnowledgeCell)),
				HasUnevenRows = true,
				RowHeight = -1,
				BackgroundColor = Color.Transparent // Transparent to see the inner listview background, but means that we must do the custom backgrounds ourself.
			};
			listView.ItemSelected += (sender, e) => {
				// ItemSelected also fires with a null item when the selection is cleared, so that
				// case is ignored.
				if (e.SelectedItem == null) return;
				var item = (e.SelectedItem as NetSync.ItemClass).id;
				Navigation.PushModalAsync(new KnowledgeDescription(_type,item,_schoolLogo, _mobileNo, _school_id, _studentId, emailId));
			};
			Label headtext = new Label {
				Text = "Knowledge",
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize = 20,
				BackgroundColor = Color.Transparent,
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			// Build the page.
			var absLayout = new AbsoluteLayout ();
			// With AbsoluteLayoutFlags.All, x and y are proportional positions and width and
			// height are fractions of the layout, e.g. the list spans 98% width and 65% height
			// near the bottom.
			AbsoluteLayout.SetLayoutBounds (schoolImg, new Rectangle (0.5, -0.05, 0.2, 0.2));
			AbsoluteLayout.SetLayoutBounds (headtext, new Rectangle (0.5, 0.093, 0.8, 0.2));
			AbsoluteLayout.SetLayoutBounds (listView, new Rectangle (0.55,0.95, 0.98, 0.65));

			AbsoluteLayout.SetLayoutFlags(schoolImg, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(headtext, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags (listView, AbsoluteLayoutFlags.All);
			// Children added later draw on top, so the logo, heading and then the back button sit
			// above the list.
			absLayout.Children.Add (listView);
			absLayout.Children.Add (schoolImg);
			absLayout.Children.Add (headtext);

			Image backButton = new Image {
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource> (ImageSource.FromFile ("backbtn.png"), ImageSource.FromFile ("backbtn.png"), ImageSource.FromFile ("Images/backbtn.png")),
			};
			var tapGestureRecognizer = new TapGestureRecognizer ();
			// Same routing as OnBackButtonPressed, so both back paths lead to the same page.
			tapGestureRecognizer.Tapped += (s, e) => {
				if (type == "Principal")
					Navigation.PushModalAsync (new PrincipalKnowledgePost (emailId, schoolLog,mobileNo, school_id));
				else
					Navigation.PushModalAsync (new Dashboard (type, mobileNo, school_id, studentId, schoolLog, emailId));
			};

			backButton.GestureRecognizers.Add (tapGestureRecognizer);

			AbsoluteLayout.SetLayoutBounds (backButton, new Rectangle (0.01, 0.04, 0.075, 0.05));
			AbsoluteLayout.SetLayoutFlags (backButton, AbsoluteLayoutFlags.All);
			absLayout.Children.Add (backButton);

			Content = absLayout;
		}
		/// <summary>
		/// Drops the view tree and data when the page leaves; the content is only built in the
		/// constructor, so it is not rebuilt if the page returns.
		/// </summary>
		protected override void OnDisappearing() {
			this.Content = null;
			dynJson = null;
			GC.Collect ();
		}
		protected override bool OnBackButtonPressed() {
			if (type == "Principal")
				Navigation.PushModalAsync (new PrincipalKnowledgePost (emailId, schoolLog,mobileNo, school_id));
			else
				Navigation.PushModalAsync (new Dashboard (type, mobileNo, school_id, studentId, schoolLog, emailId));
			// Returning true stops the default back navigation, leaving the pushed modal as the
			// only navigation.
			return true;
		}


		public class KnowledgeCell : ViewCell
		{
			public const int RowHeight = 55;

			public KnowledgeCell ()
			{
				var heading = new Label {
					TextColor = Color.White,
					FontAttributes = FontAttributes.Bold
				};
				// Binding paths must match property names on each item in dynJson.
				heading.SetBinding (Label.TextProperty,"title");
				var created_at = new Label {
					TextColor = Color.White
				};
				created_at.SetBinding (Label.TextProperty, "created_at");

				var url = new Label {
					TextColor = Color.FromHex("#FFC300")
				};
				url.SetBinding (Label.TextProperty, "url");
				// Read once per cell as it is created, using whatever role the most recent page
				// set.
				if (type == "Principal")
					url.TextColor = Color.Yellow;

				var layout = new StackLayout {
					Padding = 5,
					Spacing = 2,
					Children = {
						heading,
						created_at,
						url
					}
				};
				View = layout;
			}
		}
	}
}
