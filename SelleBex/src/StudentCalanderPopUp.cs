/*
 * Shows a popup calendar for picking an attendance date, with days coloured by the status entries
 * found in the static data on TeacherAttendanceTake. The constructor chooses a background by role
 * and limits the calendar range to the first entry for the current standard. It then marks that
 * standard's entries as coloured special dates and lays out a header image, a back button and the
 * calendar. A date click first looks for an entry on that day and shows its description, then
 * rejects future days. Otherwise it writes the date into the given button, sets
 * TeacherAttendanceEdit.flag to 2 and closes. The static popupstatus is true from construction
 * until the back button is tapped or a date is accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using XamForms.Controls;

namespace SelleBex
{
	public class StudentCalanderPopUp : PopupPage
	{
		static StudentCalanderPopUp()
		{
		}

		/// <summary>
		/// Set true in the constructor and false in the back tap and accepted-date handlers;
		/// OnDisappearing leaves it unchanged.
		/// </summary>
		public static bool popupstatus;

		Calendar calendar;

		/// <summary>
		/// Static, so each new popup replaces it, and the click handler writes to whichever button
		/// the most recent popup received.
		/// </summary>
		public static Button btnSelectedDate;

		/// <summary>
		/// Scratch value holding the std_ids of the entry currently examined in each loop, compared
		/// against TeacherAttendanceTake.standardId.
		/// </summary>
		int standardId;

		/// <summary>
		/// Chains with an empty type, so the background falls through to pribg.png.
		/// </summary>
		public StudentCalanderPopUp(Button _btnSelectedDate1) : this(_btnSelectedDate1, 1, "", "",0,"","",0)
		{
		}

		/// <summary>
		/// Reused to hold the date string of the entry being read, both in the constructor and in
		/// the click handler.
		/// </summary>
		string date = string.Empty;
		string month = string.Empty;
		string status = string.Empty;
		string MaxDate = string.Empty;
		string MinDate = string.Empty;

		public StudentCalanderPopUp(Button _btnSelectedDate, int flg, string _type, string _mobileNo, int _school_id, string _schoolLogo, string _emailId, int _studentId)
		{
			popupstatus = true;

			if (_type == "Teacher")
			{
				this.BackgroundImage = "tea_bg.png";
			}
			else if (_type == "Parent")
			{
				this.BackgroundImage = "bgblack.png";
			}
			else
			{
				this.BackgroundImage = "pribg.png";
			}
			btnSelectedDate = _btnSelectedDate;
			calendar = new Calendar
			{
				SelectedBorderColor = Color.White
			};

			DateTime dt = DateTime.Now;
			// Default range starts one year back from now and is replaced if a matching entry
			// supplies start_date and end_date.
			calendar.MinDate = dt.AddMonths(-12);
			calendar.MultiSelectDates = true;
			calendar.DisableAllDates = false;

			calendar.WeekdaysShow = true;
			calendar.ShowNumberOfWeek = false;
			calendar.ShowNumOfMonths = 1;
			calendar.EnableTitleMonthYearView = true;
			calendar.WeekdaysTextColor = Color.Teal;
			calendar.StartDate = DateTime.Now;
			calendar.StartDay = DayOfWeek.Sunday;
			// Only the first entry for the current standard sets the range, because of the break
			// below.
			if (TeacherAttendanceTake.dynJsonHoliday != null)
			{
				foreach (var data in TeacherAttendanceTake.dynJsonHoliday)
				{
					standardId = data.std_ids;
					if (TeacherAttendanceTake.standardId == standardId)
					{
						MaxDate = data.end_date;
						MinDate = data.start_date;
						calendar.MinDate = Convert.ToDateTime(MinDate);
						calendar.MaxDate = Convert.ToDateTime(MaxDate);
						break;
					}
				}
			}
			List<SpecialDate> SpecialDates = new List<SpecialDate>();

			// A second pass covers every entry for the current standard and adds one special date
			// per entry by Status. Unknown statuses add nothing. MinDate and MaxDate are
			// overwritten here but not applied to the calendar again.
			if (TeacherAttendanceTake.dynJsonHoliday!=null)
			{
				foreach (var data in TeacherAttendanceTake.dynJsonHoliday)
				{
					MaxDate = data.end_date;
					MinDate = data.start_date;
					standardId = data.std_ids;
					if (TeacherAttendanceTake.standardId == standardId)
					{
						date = data.date;
						status = data.Status;
						switch (status)
						{
							case "P":
								SpecialDates.Add(new SpecialDate(Convert.ToDateTime(date))
								{
									BackgroundColor = Color.Green,
									TextColor = Color.Accent,
									BorderColor = Color.Lime,
									BorderWidth = 8,
									Selectable = true
								});
								break;
							case "F":
								SpecialDates.Add(new SpecialDate(Convert.ToDateTime(date))
								{
									BackgroundColor = Color.FromHex("#4c4c4c"),
									TextColor = Color.Accent,
									BorderColor = Color.Lime,
									BorderWidth = 8,
									Selectable = true
								});
								break;
							case "S":
								SpecialDates.Add(new SpecialDate(Convert.ToDateTime(date))
								{
									BackgroundColor = Color.FromHex("#b2b2b2"),
									TextColor = Color.Accent,
									BorderColor = Color.Lime,
									BorderWidth = 8,
									Selectable = true
								});
								break;
							case "A":
								SpecialDates.Add(new SpecialDate(Convert.ToDateTime(date))
								{
									BackgroundColor = Color.Red,
									TextColor = Color.Accent,
									BorderColor = Color.Lime,
									BorderWidth = 8,
									Selectable = true
								});
								break;
							case "H":
								SpecialDates.Add(new SpecialDate(Convert.ToDateTime(date))
								{
									BackgroundColor = Color.FromHex("#FF6142"),
									TextColor = Color.Accent,
									BorderColor = Color.Lime,
									BorderWidth = 8,
									Selectable = true
								});
								break;
							case "WH":
								SpecialDates.Add(new SpecialDate(Convert.ToDateTime(date))
								{
									BackgroundColor = Color.FromHex("#9C34FF"),
									TextColor = Color.Accent,
									BorderColor = Color.Lime,
									BorderWidth = 8,
									Selectable = true
								});
								break;
							case "LH":
								SpecialDates.Add(new SpecialDate(Convert.ToDateTime(date))
								{
									BackgroundColor = Color.FromHex("#01FFFF"),
									TextColor = Color.Accent,
									BorderColor = Color.Lime,
									BorderWidth = 8,
									Selectable = true
								});
								break;
							default:
								break;
						}
					}
				}
			}
            // The list is assigned once, after it is filled.
            calendar.SpecialDates = SpecialDates;

            var imgCalander = new Image
            {
				Source = Device.OnPlatform(ImageSource.FromFile("selectdate.png"), ImageSource.FromFile("selectdate.png"), ImageSource.FromFile("Images/selectdate.png")),
            };

            var btnBack = new Image
            {
				Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png")),
                Aspect = Aspect.Fill
            };

			var backbtnTapped = new TapGestureRecognizer();
			// popupstatus is cleared for any type, but the popup is only popped for Parent,
			// Principal or Teacher.
			backbtnTapped.Tapped += (object s, EventArgs e) =>
			{
				popupstatus = false;
				if (_type == "Parent")
				{
					this.Navigation.PopPopupAsync();
				}

				if (_type == "Principal")
				{
					this.Navigation.PopPopupAsync();
				}

				if (_type == "Teacher")
				{
					this.Navigation.PopPopupAsync();
				}
			};
			btnBack.GestureRecognizers.Add(backbtnTapped);

			var imgbtn = new AbsoluteLayout();

			// With AbsoluteLayoutFlags.All, position and size are proportions of the parent: here
			// 20% wide and 50% tall.
			AbsoluteLayout.SetLayoutBounds(btnBack, new Rectangle(0.01, 0.3, 0.2, 0.5));
			AbsoluteLayout.SetLayoutFlags(btnBack, AbsoluteLayoutFlags.All);

			imgbtn.Children.Add(btnBack);

			AbsoluteLayout MainLayout = new AbsoluteLayout();
			
			AbsoluteLayout.SetLayoutBounds(imgCalander, new Rectangle(0.5, 0.06, 2.3, 0.16));
			AbsoluteLayout.SetLayoutBounds(calendar, new Rectangle(0.4, 0.55, 1.01, 0.6));

			AbsoluteLayout.SetLayoutFlags(calendar, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(imgCalander, AbsoluteLayoutFlags.All);

			MainLayout.Children.Add(imgbtn);
			MainLayout.Children.Add(calendar);
			MainLayout.Children.Add(imgCalander);

			this.Content = MainLayout;

			calendar.DateClicked += (object sender, DateTimeEventArgs e) =>
			{
				string description1 = string.Empty;
				int checkExpression = 0;
                // The shared selectedDate is updated before validation, so it changes even when
                // the choice is rejected below.
                date = TeacherAttendanceTake.selectedDate = calendar.SelectedDate.ToString();
				if (TeacherAttendanceTake.dynJsonHoliday != null)
                {
                    foreach (var data in TeacherAttendanceTake.dynJsonHoliday)
                    {
                        standardId = data.std_ids;
                        if (TeacherAttendanceTake.standardId == standardId)
                        {
                            string currentDate = string.Empty;
                            date = data.date;
                            description1 = data.description;
                            // Matching compares strings, so data.date must be in this exact "dd
                            // MMM yyyy" form to be found.
                            currentDate = Convert.ToDateTime(calendar.SelectedDate).ToString("dd MMM yyyy");
                            // Each matching entry raises its own alert, and the flag keeps the
                            // popup open.
                            if (date == currentDate)
                            {
                                checkExpression = 1;
                                this.DisplayAlert("Holiday", description1, "Ok");
                            }
                        }
                    }
				}

                // DateTime.Now.Date is midnight today, so today is accepted and any later day is
                // rejected, unless an entry alert was already shown.
                if ((calendar.SelectedDate > DateTime.Now.Date) && (checkExpression == 0))
                {
                    checkExpression = 1;
                    this.DisplayAlert("Attendance", "Please select a date within range ", "Ok");
                }
				if (checkExpression == 0)
				{
					popupstatus = false;
					// The button shows the date with hyphens (dd-MMM-yyyy), unlike the spaced
					// format used for matching.
					btnSelectedDate.Text = Convert.ToDateTime(calendar.SelectedDate).ToString("dd-MMM-yyyy");
					TeacherAttendanceEdit.flag = 2;
					this.Navigation.PopPopupAsync();
				}
			};
		}

		/// <summary>
		/// Drops the content and calendar references and forces a collection when the popup leaves
		/// the screen.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			Content = null;
			calendar = null;
			GC.Collect();
		}
	}
}
