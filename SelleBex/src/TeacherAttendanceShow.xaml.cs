/*
 * Lets a teacher view students' attendance by choosing a class, a division, a date and a month.
 * The constructor loads classes, divisions and holidays and builds a proportional layout. Picking
 * a class fills the division and month pickers. Picking a division asks the server whether
 * attendance exists for the date on the date button, then lists the students. Picking a month
 * moves the calendar and reloads the list. A row button sends the student id through
 * MessagingCenter, and the page opens that student's detail popup for the chosen month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using SelleBex.NetOps;
using XamForms.Controls;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;

namespace SelleBex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TeacherAttendanceShow : ContentPage
	{
		private string mobileNo = string.Empty;
		private string schoolLogo = string.Empty;
		private string MonthYear = string.Empty;
		private string standard = string.Empty;
		private string standard_id = string.Empty;
		private int school_id;
		/// <summary>
		/// Maps each class name shown in classPicker to its id. A repeated class name from the
		/// server makes Add throw in the constructor, which has no catch.
		/// </summary>
		private Dictionary<String, short> nameToId = new Dictionary<String, short>();
		/// <summary>
		/// Holds only the divisions of the class picked last; it is cleared and refilled on every
		/// class change.
		/// </summary>
		private Dictionary<String, short> divisionNameToId = new Dictionary<String, short>();

		/// <summary>
		/// These ids are static, so every instance shares them. Only
		/// divisionPicker_SelectedIndexChanged writes them, and the month handler and OnAppearing
		/// read them.
		/// </summary>
		public static int divisionId;
		public static int standardId;
		public static string date = string.Empty;
		public static CalanderPopUp popuppage;
		/// <summary>
		/// The static calendar is replaced by each new page; the month handler moves its StartDate.
		/// </summary>
		public static Calendar calendar;
		public static string status = "";
		public static int monthcount = 0;
		public static int jsonmonthcount = 0;
		public static object dynJsonStudAttendence = null;

		dynamic dynJsonStudent, dynJsonMonthYear;
		Entry todaysDate;
		MyPicker monthPicker;
		dynamic dynJsonClass;
		dynamic dynJsonDiv;
		MyPicker classPicker, divisionPicker;
		public ListView listViewStudent;
		StudAttenShowPop popup;
		public Button btntodaysDate;
		/// <summary>
		/// All fetches here return their results directly, without being awaited, so the page is
		/// built only after classes, divisions and holidays have come back.
		/// </summary>
		public TeacherAttendanceShow(string _mobileNo, int _school_id,string _schoolLogo)
		{
			mobileNo = _mobileNo;
			school_id = _school_id;
			schoolLogo = _schoolLogo;
			BackgroundImage = "tea_bg.png";
			// The logo URL is the server root joined to the logo path as given.
			Image pic = new Image { Aspect = Aspect.AspectFit, Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo)) };
			dynJsonClass = NetSync.FetchClasses(_mobileNo, _school_id.ToString());
			classPicker = new MyPicker { BackgroundColor = Color.Transparent };
			classPicker.Title = "Select Class";
			// Each class record gives its display name and id; the id text is converted to short,
			// so a non-numeric id throws here.
			foreach (var stu in dynJsonClass)
			{
				standard = stu.standard;
				standard_id = stu.standard_id;

				classPicker.Items.Add(standard);
				nameToId.Add(standard, Convert.ToInt16(standard_id));
			}
			classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged;

			// Divisions for every class are loaded once and filtered later, in the class handler.
			dynJsonDiv = NetSync.FetchDivision(_mobileNo, _school_id.ToString());

			divisionPicker = new MyPicker { BackgroundColor = Color.Transparent };
			divisionPicker.Title = "Select Division";
			divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;

			// The date is kept only as this button's text in dd-MMM-yyyy form. Every handler sends
			// that text to the server, and the calendar popup receives this button.
			btntodaysDate = new Button { BackgroundColor = Color.Transparent, Text = DateTime.Now.ToString("dd-MMM-yyyy") };
			btntodaysDate.Clicked += btntodaysDate_clicked;
			todaysDate = new Entry { Text = DateTime.Now.ToString("dd-MMM-yyyy") };

			monthPicker = new MyPicker { BackgroundColor = Color.Transparent };
			monthPicker.Title = "Select Month";
			monthPicker.SelectedIndexChanged += monthPicker_SelectedIndexChanged;

			calendar = new Calendar()
			{
				MinDate = DateTime.Now.AddMonths(-12),
				MultiSelectDates = true,
				DisableAllDates = false,
				WeekdaysShow = true,
				ShowNumberOfWeek = true,
				ShowNumOfMonths = 1,
				EnableTitleMonthYearView = true,
				SelectedDate = DateTime.Now,
				WeekdaysTextColor = Color.Teal,
				StartDate = Convert.ToDateTime("04/01/2017"),
				StartDay = DayOfWeek.Sunday,
				SelectedTextColor = Color.Fuchsia
			};

			calendar.DateClicked += (s, e) =>
			{
			};
			// Get Holiday list------------------------
			TeacherAttendanceTake.dynJsonHoliday = NetSync.HolidayFetch(_mobileNo);
			// The list starts with no items; a division or month pick fills it.
			dynJsonStudent = null;
			listViewStudent = new ListView
			{
				BackgroundColor = Color.Transparent,
				ItemsSource = dynJsonStudent,
				ItemTemplate = new DataTemplate(typeof(UserCell)),
				SeparatorVisibility = SeparatorVisibility.Default,
				SeparatorColor = Color.FromHex ("C8C7CC"),
				HasUnevenRows= true,
				RowHeight =-1
			};
			// A row's button sends the student id as a string. A detail popup opens only if a
			// month is picked, and the month text such as "Mar 2018" is passed on with it. A
			// non-numeric id would make Convert.ToInt32 throw here, outside any catch.
			MessagingCenter.Subscribe<UserCell, string>(this, "OpenPage", (sender, arg) =>
			{
				if (!StudAttenShowPop.popUpOpenFlag)
				{
					if (monthPicker.SelectedIndex != -1)
					{
						string monthYear = monthPicker.Items[monthPicker.SelectedIndex];
						Navigation.PushPopupAsync(popup = new StudAttenShowPop(Convert.ToInt32(arg.ToString()), monthYear, "Teacher",mobileNo,school_id,schoolLogo));
					}
					else
						DisplayAlert("Attendance", "Please select a Month ", "Ok");
				}
			});
			var classImage = new Image() { Aspect = Aspect.Fill };
			// OnPlatform takes the iOS, Android and Windows Phone sources in that order; only the
			// Windows Phone path adds the Images folder.
			classImage.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("Images/rec.png"));


			var divisionImage = new Image() { Aspect = Aspect.Fill };
			divisionImage.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("Images/rec.png"));



			var dateImage = new Image() { Aspect = Aspect.Fill };
			dateImage.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("Images/rec.png"));

			var monthImage = new Image() { Aspect = Aspect.Fill };
			monthImage.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("Images/rec.png"));
			var listImage = new Image() { Aspect = Aspect.Fill };
			listImage.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("rec.png"),
				ImageSource.FromFile("Images/rec.png"));

			// With AbsoluteLayoutFlags.All, every rectangle is proportional: x and y place the
			// view within the free space, and width and height are fractions of the page. An x of
			// 1 pins a view to the right edge.
			AbsoluteLayout layout = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutBounds(pic, new Rectangle(0.5, -0.05, 0.2, 0.2));
			AbsoluteLayout.SetLayoutBounds(classImage, new Rectangle(.02, 0.17, 0.46, 0.095));
			AbsoluteLayout.SetLayoutBounds(divisionImage, new Rectangle(1, 0.17, 0.49, 0.095));
			AbsoluteLayout.SetLayoutBounds(monthImage, new Rectangle(1, 0.30, 0.49, 0.095));
			AbsoluteLayout.SetLayoutBounds(classPicker, new Rectangle(.02, 0.17, 0.46, 0.095));
			AbsoluteLayout.SetLayoutBounds(divisionPicker, new Rectangle(1, 0.17, 0.49, 0.095));
			AbsoluteLayout.SetLayoutBounds(dateImage, new Rectangle(.02, 0.30, 0.46, 0.095));
			AbsoluteLayout.SetLayoutBounds(btntodaysDate, new Rectangle(.02, 0.30, 0.46, 0.095));
			AbsoluteLayout.SetLayoutBounds(monthPicker, new Rectangle(1, 0.30, 0.49, 0.095));
			AbsoluteLayout.SetLayoutBounds(listViewStudent, new Rectangle(0.55, 0.82, 0.99, 0.34));
			AbsoluteLayout.SetLayoutBounds(listImage, new Rectangle(0.5, 0.83, 0.999, 0.44));
			AbsoluteLayout.SetLayoutFlags(pic, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(dateImage, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(divisionImage, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(monthImage, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(classPicker, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(divisionPicker, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(classImage, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(btntodaysDate, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(monthPicker, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(listImage, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(listViewStudent, AbsoluteLayoutFlags.All);
			// Children are drawn in the order they are added. Each background rectangle is added
			// before the picker, button or list that shares its bounds, so the control stays on
			// top and can take taps.
			layout.Children.Add(pic);
			layout.Children.Add(classImage);
			layout.Children.Add(divisionImage);
			layout.Children.Add(monthImage);
			layout.Children.Add(classPicker);
			layout.Children.Add(divisionPicker);
			layout.Children.Add(dateImage);
			layout.Children.Add(btntodaysDate);
			layout.Children.Add(monthPicker);
			layout.Children.Add(listImage);
			layout.Children.Add(listViewStudent);
			var backbutton = new Image { Aspect = Aspect.Fill };
			backbutton.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"),
				ImageSource.FromFile("backbtn.png"),
				ImageSource.FromFile("Images/backbtn.png"));

			var tap = new TapGestureRecognizer();
			tap.Tapped += (s, e) =>
			{
				// Going back pops this page, back to the dashboard that opened it.
				Navigation.PopModalAsync();
			};
			backbutton.GestureRecognizers.Add(tap);
			AbsoluteLayout.SetLayoutBounds(backbutton, new Rectangle(0.01, 0.04, 0.075, 0.050000));
			AbsoluteLayout.SetLayoutFlags(backbutton, AbsoluteLayoutFlags.All);
			layout.Children.Add(backbutton);
			Content = layout;
		}

		void classPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (classPicker.SelectedIndex != -1)
				{
					// Old divisions and months are cleared before refilling. If a later step
					// throws, the pickers keep whatever was added so far.
					divisionPicker.Items.Clear();
					divisionNameToId.Clear();
					string standardname = classPicker.Items[classPicker.SelectedIndex];
					// This local standardId hides the static field of the same name, so the class
					// pick alone does not change the ids used by the month handler.
					int standardId = nameToId[standardname];
					TeacherAttendanceTake.standardId = standardId;
					foreach (var division in dynJsonDiv)
					{
						String name = division.division;
						String id = division.division_id;
						// A division is kept only when its standard_id matches the picked id's
						// text. For example, class id 5 keeps divisions whose standard_id is "5".
						if (division.standard_id == standardId.ToString())
						{
							divisionPicker.Items.Add(name);
							divisionNameToId.Add(name, Convert.ToInt16(id));
						}
					}
					monthPicker.Items.Clear();
					// The month list depends on the class and school only. Each entry must read
					// "Mon yyyy" with a space, because the month handler splits on that space.
					dynJsonMonthYear = NetSync.templeteMonthFetch(standardId, school_id);
					foreach (var stu in dynJsonMonthYear)
					{
						MonthYear = stu.MonthYear;
						monthPicker.Items.Add(MonthYear);
					}

				}
			}
			catch (Exception ex)
			{
				// Any failure, such as a missing key or a failed fetch, shows one generic alert.
				// The alert is not awaited.
				DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
			}
		}
		async void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (divisionPicker.SelectedIndex != -1)
				{
					// A division can be picked only after a class has filled the list, so
					// classPicker.SelectedIndex is valid here.
					string std = classPicker.Items[classPicker.SelectedIndex];
					TeacherAttendanceShow.standardId = nameToId[std];

					string div = divisionPicker.Items[divisionPicker.SelectedIndex];
					TeacherAttendanceShow.divisionId = divisionNameToId[div];

					String state = await NetSync.checkAtteAllready(btntodaysDate.Text, TeacherAttendanceShow.standardId, TeacherAttendanceShow.divisionId);
					// A response containing "OK" means no attendance is recorded for that date,
					// class and division. The list is then emptied instead of loaded.
					if (state.Contains("OK"))
					{
						await DisplayAlert("", "Attendance not taken for the selected date", "OK");

						listViewStudent.ItemsSource = null;
						listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
					}
					else
					{

						dynJsonStudent = NetSync.AttendanceStatus(btntodaysDate.Text, TeacherAttendanceShow.standardId, TeacherAttendanceShow.divisionId);
						StudListPopUp.StudentList student = new StudListPopUp.StudentList(dynJsonStudent);
						listViewStudent.ItemsSource = student;
						listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
					}

				}
			}
			catch (Exception ex)
			{
				DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
			}
		}
		async void btntodaysDate_clicked(object sender, EventArgs e)
		{
			try
			{
				// Flag 1 is handed to the popup. OnAppearing reloads only when the flag is 2, and
				// this page itself sets only 1 and 0.
				TeacherAttendanceEdit.flag = 1;
				CalanderPopUp popPageCall = new CalanderPopUp(btntodaysDate, TeacherAttendanceEdit.flag, mobileNo, school_id, schoolLogo,"Show");
				// Closing the calendar popup raises Disappearing, which runs OnAppearing to
				// refresh the list for the possibly changed date.
				popPageCall.Disappearing += MyOnAppearing;
				await Navigation.PushPopupAsync(popPageCall);
			}
			catch (Exception ex)
			{
				await DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
			}
		}

		public class UserCell : ViewCell
		{
			public UserCell()
			{
				var nameLabel = new Label();
				// Each row shows the bound student_name and a button.
				nameLabel.SetBinding(Label.TextProperty, new Binding("student_name"));
				nameLabel.TextColor = Color.White;

				var aButton = new Button
				{
					Text = "Show Details1",
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					BorderColor = Color.Blue,
					BorderRadius = 6,
					TextColor = Color.White,
					Margin = new Thickness(0, 0, 10, 0)
				};
				// The bound ImagePath replaces the button's initial text.
				aButton.SetBinding(Button.TextProperty, new Binding("ImagePath"));
				// Binding "." hands the whole row item to the click handler, which reads its
				// Student_id.
				aButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
				aButton.Clicked += (sender, e) =>
				{
					// The flag is cleared before sending, so the page's subscriber goes on to open
					// a popup.
					StudAttenShowPop.popUpOpenFlag = false;
					StudListPopUp.Student Item = ((Button)sender).CommandParameter as StudListPopUp.Student;
					MessagingCenter.Send<UserCell, string>(this, "OpenPage", Item.Student_id);
				};

				var cellWrapper = new StackLayout
				{
					BackgroundColor = Color.Transparent,
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Fill,
					Children = { nameLabel, aButton }
				};
				nameLabel.FontSize = 14;
				View = cellWrapper;
			}
		}

		/// <summary>
		/// This adapter lets the popup's Disappearing event reuse OnAppearing's reload logic.
		/// </summary>
		private void MyOnAppearing(object sender, EventArgs e)
		{
			OnAppearing();
		}
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				// A reload happens only when a division has been picked and the flag has become 2
				// by the time the popup closes. It repeats the division handler's check-then-load
				// steps with the current button date.
				if ((TeacherAttendanceEdit.flag == 2) && (divisionPicker.SelectedIndex != -1))
				{
					String state = await NetSync.checkAtteAllready(btntodaysDate.Text, TeacherAttendanceShow.standardId, TeacherAttendanceShow.divisionId);

					if (state.Contains("OK"))
					{
						await DisplayAlert("", "Attendance not taken for the selected date", "OK");
						listViewStudent.ItemsSource = null;
						listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
					}
					else
					{
						dynJsonStudent = NetSync.AttendanceStatus(btntodaysDate.Text, TeacherAttendanceShow.standardId, TeacherAttendanceShow.divisionId);
					
						StudListPopUp.StudentList student = new StudListPopUp.StudentList(dynJsonStudent);
						
						listViewStudent.ItemsSource = student;
						listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
					}
				}
			}
			catch (Exception ex)
			{
				await DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
			}
		}
		protected override bool OnBackButtonPressed()
		{
			// If a calendar or detail popup is open, Back closes only that popup and clears both
			// flags. Otherwise it leaves the page and resets the shared flag to 0.
			if (CalanderPopUp.popupstatus || StudAttenShowPop.popUpOpenFlag)
			{
				StudAttenShowPop.popUpOpenFlag = false;
				CalanderPopUp.popupstatus = false;
				Navigation.PopPopupAsync();
			}
			else
			{
				Navigation.PopModalAsync();
				TeacherAttendanceEdit.flag = 0;
			}
			
			// Returning true always suppresses the default back handling. Leaving the page is done
			// only through the pop above.
			return true;
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Controls and JSON are nulled on every disappearance, so the page is not usable after
			// being hidden. A handler that runs afterwards fails into its catch; the page stops
			// answering "OpenPage", whose handler has none.
			MessagingCenter.Unsubscribe<UserCell, string>(this, "OpenPage");
			Content = null;
			classPicker = null;
			divisionPicker = null;
			dynJsonDiv = null;
			listViewStudent = null;
			popuppage = null;
			todaysDate = null;
			btntodaysDate = null;
			dynJsonStudent = null;
			dynJsonClass = null;
			dynJsonStudAttendence = null;
			dynJsonMonthYear = null;
			monthPicker = null;
			popup = null;
			GC.Collect();
		}
		void monthPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (monthPicker.SelectedIndex != -1)
				{
					// Only the text before the first space, a three-letter English month
					// abbreviation, chooses the month number. For example, "Sep 2018" gives "Sep"
					// and monthcount 9.
					String Monthtxt = monthPicker.Items[monthPicker.SelectedIndex].Split(' ')[0];
					switch (Monthtxt)
					{
						case "Jan":
							monthcount = 1;
							break;
						case "Feb":
							monthcount = 2;
							break;
						case "Mar":
							monthcount = 3;
							break;
						case "Apr":
							monthcount = 4;
							break;
						case "May":
							monthcount = 5;
							break;
						case "Jun":
							monthcount = 6;
							break;
						case "Jul":
							monthcount = 7;
							break;
						case "Aug":
							monthcount = 8;
							break;
						case "Sep":
							monthcount = 9;
							break;
						case "Oct":
							monthcount = 10;
							break;
						case "Nov":
							monthcount = 11;
							break;
						case "Dec":
							monthcount = 12;
							break;
						default:
							break;
					}
					// The calendar starts on the first of the month picked, in the year of the pick
					// ("Mar 2018" gives 1 March 2018), whatever the culture. If no case matched,
					// monthcount keeps its value from the previous selection because it is static.
					calendar.StartDate = new DateTime(Convert.ToInt32(monthPicker.Items[monthPicker.SelectedIndex].Split(' ')[1]), monthcount, 1);
					// This uses the static standardId and divisionId, which only the division handler
					// sets. Choosing a class without then choosing a division leaves the previous
					// class's ids here. The date sent is the button text in dd-MMM-yyyy form. A month
					// list cleared for another class leaves no month picked, and nothing is reloaded.
					dynJsonStudent = NetSync.GetStudListClassWise_withDate(mobileNo, standardId, divisionId, btntodaysDate.Text);
					// The fetched student rows are wrapped in StudentList and bound with a fresh
					// UserCell template, just as in the division handler.
					StudListPopUp.StudentList student = new StudListPopUp.StudentList(dynJsonStudent);
					listViewStudent.ItemsSource = student;
					listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
				}
			}
			catch (Exception ex)
			{
				// A year part that is missing or not numeric, or a failed fetch, ends up in this
				// generic alert.
				DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
			}
		}


	}
}
