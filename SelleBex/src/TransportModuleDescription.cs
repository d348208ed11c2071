/*
 * Shows one student's transport record for a given date as a popup page. The constructor does all
 * the work: it stores its arguments, picks a background by the type argument, fetches records
 * through NetOps.NetSync.transportDetailsFetch, copies their values into fields, and then builds a
 * column of white labels under the school logo. The static popUpOpenFlag is set true on
 * construction and false before either the back image or the hardware back button pops the popup.
 * OnDisappearing then releases the content and the fetched data.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Net.Http;
using Rg.Plugins.Popup.Pages;
using Plugin.Connectivity;
using System.Linq;
using Rg.Plugins.Popup.Extensions;

namespace SelleBex
{
	public class TransportModuleDescription :PopupPage
	{
		public TransportModuleDescription (string _type,string _schoolLogo,string _date,int _studentId,string _mobileNo ,int _school_id,string _emailId)
		{
			popUpOpenFlag = true;
			type = _type;
			mobileNo = _mobileNo;
			school_id = _school_id;
			schlLog = _schoolLogo;
			emailId = _emailId;
			if (_type=="Teacher") {
				this.BackgroundImage ="tea_bg.png";
			} else {
				this.BackgroundImage ="pribg.png";
			}
				
			// The page is built only after this call returns, so the labels show whatever it
			// yields.
			dynJsonTransportDetails = NetOps.NetSync.transportDetailsFetch (_date,_studentId);

			// Each record overwrites the fields, so the labels show the last record's values. A
			// field that a record does not set keeps its value from an earlier record.
			foreach (var items in dynJsonTransportDetails) {	
				studentName = items.student_name;
				attendance = items.Status;
				transportType = items.ModeOfTransport;

				// These two modes carry no vehicle details, so all four vehicle fields show "NA".
				if (transportType == "Parent" || transportType== "Alone") {
					title="NA";
					vechicleNO = "NA";
					driverName = "NA";
					Description = "NA";
				} else {
					TransName = items.TransName;
					if (!string.IsNullOrEmpty(TransName)) {
						// TransName is expected to hold four '-'-separated parts (title, vehicle
						// number, driver, description); a missing part leaves its field empty. Any parts
						// after the fourth are ignored.
						string[] parts = TransName.Split ('-');
						// For example, "Van-12" gives title "Van" and vehicle "12", and leaves
						// driver and description empty.
						title = parts[0];
						vechicleNO = parts.Length > 1 ? parts [1] : string.Empty;
						driverName = parts.Length > 2 ? parts [2] : string.Empty;
						Description = parts.Length > 3 ? parts [3] : string.Empty;
					}
				}
			}

			// The logo address is SERVER_URL joined directly to the logo path; new Uri throws if
			// the result is not an absolute URI.
			Image tec_logo = new Image(){
				Source=ImageSource.FromUri(new Uri(Constants.SERVER_URL+_schoolLogo )),
				WidthRequest = 70,
				HeightRequest=70,
				MinimumHeightRequest=70,
				MinimumWidthRequest=70,
				VerticalOptions = LayoutOptions.Center, 
				HorizontalOptions = LayoutOptions.Center,
				Aspect=Aspect.AspectFill
			};

			Label lbl_transDes = new Label(){
				Text="Transport Details",
				Font = Font.SystemFontOfSize(NamedSize.Large),
				FontSize=20,
				BackgroundColor=Color.Transparent,
				TextColor=Color.White,
				VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,

			};

			// In C#, + binds tighter than ??, so ?? applies to the whole concatenated string. A
			// null value simply adds nothing, which yields "Student Name :".
			Label lbl_studentCname = new Label () {
				Text="Student Name :"+studentName??"",
				TextColor=Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,
			};

			Label lbl_attendance = new Label () {
				Text="Attendance :"+attendance??"",
				TextColor=Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,


			};

			Label lbl_transportType= new Label () {
				Text="Transport Type :"+transportType??"",
				TextColor=Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,


			};

			Label lbl_title = new Label () {
				Text="Title :"+title??"",
				TextColor=Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,

			};

			Label lbl_vechicle_no= new Label () {
				Text="Vehicle No :"+vechicleNO??"",
				TextColor=Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,

			};

			Label lbl_driver_name= new Label () {
				Text="Driver Name :"+driverName??"",
				TextColor=Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,

			};

			Label lbl_discription= new Label () {
				
				Text="Description : "+Description??"",
				TextColor=Color.White,
				Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
				VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,

			};

			Image backbtn = new Image () {
				Aspect = Aspect.Fill,
			};

			// The arguments are for iOS, Android and Windows Phone in that order; only Windows
			// Phone loads the image from the Images folder.
			backbtn.Source = Device.OnPlatform (
				ImageSource.FromFile ("backbtn.png"),
				ImageSource.FromFile ("backbtn.png"),
				ImageSource.FromFile ("Images/backbtn.png")
			);

			var backbtnClick = new TapGestureRecognizer();
			// The flag is cleared before the pop starts, so it already reads false while the popup
			// closes.
			backbtnClick.Tapped += (s, e) => {
				popUpOpenFlag=false;
				Navigation.PopPopupAsync(); 
			};
			backbtn.GestureRecognizers.Add (backbtnClick);


			AbsoluteLayout absolte_backbtn = new AbsoluteLayout ();
			// With AbsoluteLayoutFlags.All every value is proportional: x 0.01 and y 1.1 of the
			// layout, with a width of 7.5% and a height of 50%.
			AbsoluteLayout.SetLayoutBounds (backbtn, new Rectangle (0.01, 1.1, 0.075, 0.5));
			AbsoluteLayout.SetLayoutFlags (backbtn, AbsoluteLayoutFlags.All);
			absolte_backbtn.Children.Add (backbtn);
			this.Content= new StackLayout { 
				Children = {
					absolte_backbtn,
					tec_logo,
					lbl_transDes,
					lbl_studentCname,
					lbl_attendance,
					lbl_transportType,
					lbl_title,
					lbl_vechicle_no,
					lbl_driver_name,
					lbl_discription,
				}
			};
		}
		/// <summary>
		/// Returning true marks the back press as handled, so only this popup closes.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			popUpOpenFlag=false;
			Navigation.PopPopupAsync();
			return true;
		}

		protected override void OnDisappearing() {
			base.OnDisappearing ();
			// Clearing Content and the fetched records drops the page's references to its views
			// and data; GC.Collect then forces a collection.
			Content = null;
			dynJsonTransportDetails = null;
			GC.Collect ();
		}

		private int school_id;
		/// <summary>
		/// Its members are resolved at run time, so a record lacking student_name, Status,
		/// ModeOfTransport or TransName throws during construction.
		/// </summary>
		private dynamic dynJsonTransportDetails;
		private string Transport=string.Empty;
		private string TransName=string.Empty;
		private string studentName=string.Empty;
		private string attendance=string.Empty;
		private string transportType=string.Empty;
		private string title=string.Empty;
		private string vechicleNO=string.Empty;
		private string driverName=string.Empty;
		private string Description=string.Empty;
		private string type = string.Empty;
		private string mobileNo  = string.Empty;
		private string schlLog  = string.Empty;
		private string emailId  = string.Empty;
		/// <summary>
		/// Static, so one value is shared by every instance of this page.
		/// </summary>
		public static bool popUpOpenFlag = false;

	}
}
