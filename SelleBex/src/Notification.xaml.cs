/*
 * Shows notifications fetched from the server under the school logo and a heading: teachers get
 * them by mobile number, parents by student id. The constructor stores its arguments in fields
 * that the back handlers reuse. It builds a list of NotificationCell rows bound to the fetched
 * items and places everything in an AbsoluteLayout with proportional bounds. Picking a row opens
 * its description page. The back image and the hardware back key both return to the teacher post
 * page or the parent dashboard. OnDisappearing drops the content and data.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Linq;
using Rg.Plugins.Popup.Extensions;

namespace SelleBex
{
		public partial class Notification:ContentPage
		{

			/// <summary>
			/// Holds whatever the fetch returned; it is both the list's ItemsSource and the data
			/// cleared on disappearing.
			/// </summary>
			dynamic dynJson;
			
			string schoolLog = string.Empty, mobileNo = String.Empty,type=String.Empty;
			int school_id,studentId;
			public Notification (string _type,string _mobileNo,int _school_id,int _studentId,string _schoolLogo) {
			
			type = _type;
			schoolLog = _schoolLogo;
			mobileNo = _mobileNo;
			school_id = _school_id;
			studentId = _studentId;
			// This label is replaced in both branches below; only the text differs, and teacher
			// pages keep "Notification Archives".
			var label = new Label { Text = "Notification Archives", Font = Font.SystemFontOfSize (NamedSize.Large),BackgroundColor = Color.Transparent, TextColor=Color.White, FontSize = 20, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
			var logoTop = new Image (){ Aspect = Aspect.AspectFit };
			// The caller's logo path is appended to the server base URL, so it must be relative to
			// that URL.
			logoTop.Source = ImageSource.FromUri (new Uri(Constants.SERVER_URL+_schoolLogo ));

 
			// Any type other than the exact string Teacher is treated as a parent.
			if(_type=="Teacher"){
					label = new Label { Text = "Notification Archives", Font = Font.SystemFontOfSize (NamedSize.Large),BackgroundColor = Color.Transparent, TextColor=Color.White, FontSize = 20, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
					this.BackgroundImage = "teabg.png";
				dynJson = NetOps.NetSync.GetTeacherNotificationList(mobileNo);
				}else{
					label = new Label { Text = "Notification", Font = Font.SystemFontOfSize (NamedSize.Large),BackgroundColor = Color.Transparent, TextColor=Color.White, FontSize = 20, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
					this.BackgroundImage = "bgblack.png";

					dynJson = NetOps.NetSync.GetParentNotiList(studentId);
				}

               
					var listView = new ListView
					{	

						BackgroundColor=Color.Transparent,
						SeparatorVisibility = SeparatorVisibility.Default,
						SeparatorColor = Color.FromHex("C8C7CC"),
						ItemsSource = dynJson,
						ItemTemplate = new DataTemplate(typeof(NotificationCell)),
						RowHeight = -1,
						HasUnevenRows=true

					};
					listView.ItemSelected += (sender, e) =>  {
						// A null selection, as raised when the selection is cleared, is ignored.
						if (e.SelectedItem == null)
							return;

						// Each item is cast to NetSync.ItemClass, so the fetched list must hold
						// those items or the cast throws.
						var notiid = ((SelleBex.NetOps.NetSync.ItemClass)e.SelectedItem).id;
						Navigation.PushModalAsync(new ParentNotificationDesc(_type,notiid,_schoolLogo,_mobileNo,_school_id,_studentId));
					};
			 

			AbsoluteLayout absLayout = new AbsoluteLayout ();

			// With AbsoluteLayoutFlags.All, x, y, width and height are fractions of the layout;
			// e.g. the logo is 20% wide and centred at x 0.5, and y -0.05 lifts it slightly past
			// the top edge.
			AbsoluteLayout.SetLayoutBounds (logoTop, new Rectangle (0.5, -0.05, 0.2, 0.2) );
			AbsoluteLayout.SetLayoutBounds (label, new Rectangle (0.5, 0.093, 0.8, 0.2) );
			AbsoluteLayout.SetLayoutBounds (listView, new Rectangle (0.55, 0.8, 0.98, 0.65));

			AbsoluteLayout.SetLayoutFlags(logoTop, AbsoluteLayoutFlags.All );
			AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(listView, AbsoluteLayoutFlags.All);


			// Later children draw on top, so the logo and heading sit above the list and the back
			// image above everything.
			absLayout.Children.Add (listView);
			absLayout.Children.Add (logoTop);
			absLayout.Children.Add (label);



			// Device.OnPlatform takes the iOS, Android and Windows Phone sources in that order;
			// only the last uses an Images folder path.
			Image backBtn = new Image { Aspect = Aspect.Fill, Source= Device.OnPlatform<ImageSource>(ImageSource.FromFile("backbtn.png"), 
				ImageSource.FromFile("backbtn.png"),
				ImageSource.FromFile("Images/backbtn.png")),};

			TapGestureRecognizer tap = new TapGestureRecognizer();

			tap.Tapped += (s, e) => {

				if (_type == "Teacher") {

					Navigation.PushModalAsync (new TeacherNotificationPost (mobileNo, school_id,"",0,0,"","") );

				} else {

					Navigation.PushModalAsync (new Dashboard ("Parent", mobileNo, school_id, studentId,schoolLog,""));
				}

			};

			backBtn.GestureRecognizers.Add(tap);

			AbsoluteLayout.SetLayoutBounds (backBtn, new Rectangle (0.01, 0.04, 0.075, 0.05) );

			AbsoluteLayout.SetLayoutFlags(backBtn, AbsoluteLayoutFlags.All);


			absLayout.Children.Add(backBtn);

			this.Content = absLayout;
			}


			/// <summary>
			/// Hardware back: if the student-preview popup is flagged open, it clears the flag and
			/// closes the popup. Otherwise it navigates like the back image. Returning true stops
			/// the default pop.
			/// </summary>
			protected override	bool OnBackButtonPressed()
			{
			if (PreviewStudListPopUp.popstatus) {

				PreviewStudListPopUp.popstatus = false;
				Navigation.PopPopupAsync (true);

			} else if(type=="Teacher") { 


				Navigation.PushModalAsync (new TeacherNotificationPost (mobileNo, school_id, type,0,0,"","") );

			}else{

				Navigation.PushModalAsync (new Dashboard ("Parent", mobileNo, school_id,studentId,schoolLog,""));
			}
				return true;   


			}
			/// <summary>
			/// Clearing the content and data, then forcing a collection, frees the list each time
			/// the page leaves the screen; returning to this same instance shows an empty page.
			/// </summary>
			protected override void OnDisappearing(){
				this.Content = null;
				dynJson = null;
				GC.Collect ();
				base.OnDisappearing ();
			}




		/// <summary>
		/// Row template: labels bound by name to msg, created_at, teacher_name and url of each
		/// item, stacked in that order, white except the yellow url.
		/// </summary>
		public class NotificationCell : ViewCell
					{
					public const int RowHeight=100;

					public NotificationCell ()
					{

						//Message
						var heading = new Label
						{
							TextColor= Color.White,
							FontAttributes = FontAttributes.Bold
						};
						heading.SetBinding (Label.TextProperty, "msg");

						//Teacher Name
						var nameLabel = new Label {

							TextColor= Color.White

						};
						nameLabel.SetBinding (Label.TextProperty, "teacher_name");

						//Time&date
						var msglabel = new Label {

							TextColor= Color.White

						};
						msglabel.SetBinding (Label.TextProperty, "created_at");

						//URL
						var urlLabel = new Label
						{
						
							TextColor=Color.FromHex("#FFC300")

						};
						urlLabel.SetBinding (Label.TextProperty, "url");

						//Page layout
						var layout = new StackLayout
						{
							Spacing = 2,
							Padding = 5,
							Children = {
								
								new StackLayout(){ Children = {
									
										heading,
										msglabel,
										nameLabel,
										urlLabel
									
									}

								},

							}
						};
						this. View = layout;
						}
				}
		}
}
