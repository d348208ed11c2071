/*
 * Shows a popup month calendar for choosing an attendance date, with days coloured from the
 * holiday and status entries kept in static fields of either the college or the school
 * teacher-attendance screen. A college lookup on the school id decides which screen's static
 * dynJsonHoliday, standardId and selectedDate the popup reads and writes. Entries whose std_ids
 * match the current standard narrow the selectable range and colour their days by status code. A
 * clicked date is refused with an alert if it is a listed day or later than today. Otherwise it is
 * written into the caller's button, TeacherAttendanceEdit.flag is set to 2 and the popup closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SelleBex.NetOps;
using Rg.Plugins.Popup.Pages;
using XamForms.Controls;
using Rg.Plugins.Popup.Extensions;

namespace SelleBex
{
    public class CalanderPopUp : PopupPage
    {
        /// <summary>
        /// Built once in the constructor and cleared in OnDisappearing, so the DateClicked handler
        /// relies on the page not being reused after it disappears.
        /// </summary>
        Calendar calendar;
        /// <summary>
        /// The caller's button; a chosen date is written to its Text, so the button is both the
        /// trigger and the place where the result appears.
        /// </summary>
        Button btnSelectedDate;
        /// <summary>
        /// Scratch value overwritten with each entry's std_ids inside the loops and compared with
        /// the owning screen's standardId.
        /// </summary>
        int standardId = 0;
        /// <summary>
        /// Chains to the full constructor with flg 1, school id 0 and empty strings for the rest,
        /// so the close image's tap matches no type and only clears popupstatus without closing.
        /// </summary>
        public CalanderPopUp(Button _btnSelectedDate1) : this(_btnSelectedDate1, 1, "", 0, "", "")
        {
        }
        /// <summary>
        /// Static, so it is shared by every instance: set true when any popup is built and set
        /// false again by a close tap or an accepted date.
        /// </summary>
        public static bool popupstatus = false;
        String date = String.Empty;
        String month = String.Empty;
        String status = String.Empty;
        String MaxDate = String.Empty;
        String MinDate = String.Empty;
        String iscollege = String.Empty;
        /// <summary>
        /// All setup runs inside one try block, so an exception at any step, such as a date string
        /// that cannot be parsed, leaves the page partly built and shows the generic alert instead.
        /// </summary>
        public CalanderPopUp(Button _btnSelectedDate, int flg, String _mobileNo, int _school_id, String _schoolLogo, String _type)
        {
            try
            {
                popupstatus = true;

                BackgroundImage = "tea_bg.png";
                btnSelectedDate = _btnSelectedDate;
                // These defaults allow picking back to twelve months ago; a matching holiday entry
                // below replaces MinDate and sets MaxDate.
                calendar = new Calendar
                {
                    SelectedBorderColor = Color.White,
                    MinDate = DateTime.Now.AddMonths(-12),
                    MultiSelectDates = true,
                    DisableAllDates = false,
                    WeekdaysShow = true,
                    ShowNumberOfWeek = false,
                    ShowNumOfMonths = 1,
                    EnableTitleMonthYearView = true,
                    WeekdaysTextColor = Color.Teal,
                    StartDate = DateTime.Now,
                    StartDay = DayOfWeek.Sunday
                    };

                LoadIsCollege(_school_id.ToString());

                // The branch depends on the "True" string that LoadIsCollege stores in iscollege.
                // Any other value, including an empty one, takes the school path.
                if (iscollege == "True")
                {
                    // Takes the range from the first entry for the current standard and stops
                    // there, so later entries for the same standard cannot change the bounds.
                    if (CollegeTeacherAttendanceTake.dynJsonHoliday != null)
                    {
                        foreach (var std in CollegeTeacherAttendanceTake.dynJsonHoliday)
                        {
                            standardId = std.std_ids;
                            if (CollegeTeacherAttendanceTake.standardId == standardId)
                            {
                                MaxDate = std.end_date;
                                MinDate = std.start_date;
                                calendar.MinDate = Convert.ToDateTime(MinDate);
                                calendar.MaxDate = Convert.ToDateTime(MaxDate);
                                break;
                            }
                        }
                    }

                    // Collects one coloured marker per matching entry; the whole list is assigned
                    // once after the loop instead of being added day by day.
                    List<SpecialDate> holidayid = new List<SpecialDate>();
                    if (CollegeTeacherAttendanceTake.dynJsonHoliday != null)
                    {
                        foreach (var std in CollegeTeacherAttendanceTake.dynJsonHoliday)
                        {
                            MaxDate = std.end_date;
                            MinDate = std.start_date;
                            standardId = std.std_ids;
                            if (CollegeTeacherAttendanceTake.standardId == standardId)
                            {
                                date = std.date;
                                status = std.Status;
                                // Each known code gets its own background colour while text,
                                // border colour, border width and selectability are the same for
                                // all; a code outside these seven adds no marker, so that day
                                // keeps the default look.
                                switch (status)
                                {
                                    case "P":
                                        holidayid.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.Green, TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true});
                                        break;
                                    case "F":
                                        holidayid.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#4c4c4c"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "S":
                                        holidayid.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#b2b2b2"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "A":
                                        holidayid.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.Red, TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "H":
                                        holidayid.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#FF6142"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "WH":
                                        holidayid.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#9C34FF"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "LH":
                                        holidayid.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#01FFFF"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                }
                            }
                        }
                    }
                    // Assigning the list replaces any special dates the calendar had; an empty
                    // list, for example when no entry matches, leaves no days marked.
                    calendar.SpecialDates = holidayid;
                }
                else
                {
                    // School path, the same as the college path but reading
                    // TeacherAttendanceTake's static data.
                    if (TeacherAttendanceTake.dynJsonHoliday != null)
                    {
                        foreach (var std in TeacherAttendanceTake.dynJsonHoliday)
                        {
                            standardId = std.std_ids;
                            if (TeacherAttendanceTake.standardId == standardId)
                            {
                                MaxDate = std.end_date;
                                MinDate = std.start_date;
                                calendar.MinDate = Convert.ToDateTime(MinDate);
                                calendar.MaxDate = Convert.ToDateTime(MaxDate);
                                break;
                            }
                        }
                    }

                    // Same status-to-colour mapping as the college list, so a colour change must
                    // be made in both switches to keep the two paths alike.
                    List<SpecialDate> arg = new List<SpecialDate>();
                    if (TeacherAttendanceTake.dynJsonHoliday != null)
                    {
                        foreach (var std in TeacherAttendanceTake.dynJsonHoliday)
                        {
                            MaxDate = std.end_date;
                            MinDate = std.start_date;
                            standardId = std.std_ids;
                            if (TeacherAttendanceTake.standardId == standardId)
                            {
                                date = std.date;
                                status = std.Status;
                                switch (status)
                                {
                                    case "P":
                                        arg.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.Green, TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "F":
                                        arg.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#4c4c4c"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "S":
                                        arg.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#b2b2b2"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "A":
                                        arg.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.Red, TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "H":
                                        arg.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#FF6142"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "WH":
                                        arg.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#9C34FF"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                    case "LH":
                                        arg.Add(new SpecialDate(Convert.ToDateTime(date)) { BackgroundColor = Color.FromHex("#01FFFF"), TextColor = Color.Accent, BorderColor = Color.Lime, BorderWidth = 8, Selectable = true });
                                        break;
                                }
                            }
                        }
                    }
                    calendar.SpecialDates = arg;
                }

                var backbtn = new Image();
                // OnPlatform takes the iOS, Android and Windows Phone values in that order; only
                // the third uses the Images/ folder.
                backbtn.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("selectdate.png"),
                                        ImageSource.FromFile("selectdate.png"),
                                        ImageSource.FromFile("Images/selectdate.png"));
                var closeImage = new Image { Aspect = Aspect.Fill };
                closeImage.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("backbtn.png"),
                                       ImageSource.FromFile("backbtn.png"),
                                       ImageSource.FromFile("Images/backbtn.png"));
                var tapGestureRecognizer = new TapGestureRecognizer();
                // Closing goes through this tap only; popupstatus is cleared for every type but
                // the popup is popped only for Show, Edit or Take.
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    popupstatus = false;
                    if (_type == "Show")
                    {
                        Navigation.PopPopupAsync(true);
                    }
                    if (_type == "Edit")
                    {
                        Navigation.PopPopupAsync(true);
                    }
                    if (_type == "Take")
                    {
                        Navigation.PopPopupAsync(true);
                    }
                };
                closeImage.GestureRecognizers.Add(tapGestureRecognizer);
                var close = new AbsoluteLayout();
                // With AbsoluteLayoutFlags.All every bound is proportional: the close image sits
                // near the left edge at 30% height, 20% wide and half the height of its container.
                AbsoluteLayout.SetLayoutBounds(closeImage, new Rectangle(0.01, 0.3, 0.2, 0.5)); AbsoluteLayout.SetLayoutFlags(closeImage, AbsoluteLayoutFlags.All);
                close.Children.Add(closeImage);
                var childLayout = new AbsoluteLayout();
                // Proportional bounds again; a width of 2.3 makes the header image 230% of the
                // layout's width, centred at x 0.5.
                AbsoluteLayout.SetLayoutBounds(backbtn, new Rectangle(0.5, 0.06, 2.3, 0.16));
                AbsoluteLayout.SetLayoutBounds(calendar, new Rectangle(0.4, 0.55, 1.01, 0.6));
                AbsoluteLayout.SetLayoutFlags(calendar, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutFlags(backbtn, AbsoluteLayoutFlags.All);
                // Children are drawn in the order added, so the header image is drawn over the
                // calendar and the close layout is drawn first, beneath both.
                childLayout.Children.Add(close);
                childLayout.Children.Add(calendar);
                childLayout.Children.Add(backbtn);
                Content = childLayout;

                // A click is checked against the listed days and today; a date is accepted only if
                // flag is still 0 after both checks.
                calendar.DateClicked += (object sender, DateTimeEventArgs e) =>
                {
                    int flag = 0;
                    // The college lookup is repeated on every click with the same id, so the
                    // branch taken here matches the constructor's unless the lookup's answer
                    // changes.
                    LoadIsCollege(_school_id.ToString());
                    if (iscollege == "True")
                    {
                        // The owning screen's selectedDate is written before any check, so a
                        // refused date is still stored there.
                        CollegeTeacherAttendanceTake.selectedDate = calendar.SelectedDate.ToString();
                        date = CollegeTeacherAttendanceTake.selectedDate;
                        if (CollegeTeacherAttendanceTake.dynJsonHoliday != null)
                        {
                            foreach (var std in CollegeTeacherAttendanceTake.dynJsonHoliday)
                            {
                                standardId = std.std_ids;
                                if (CollegeTeacherAttendanceTake.standardId == standardId)
                                {
                                    string sDate = String.Empty;
                                    date = std.date;
                                    // Each entry's date string is compared with the clicked day in
                                    // day, abbreviated month name and four-digit year form, so an
                                    // entry stored in any other format or culture never matches.
                                    DateTime calDate = Convert.ToDateTime(calendar.SelectedDate);
                                    sDate = calDate.ToString("dd MMM yyyy");
                                    // Every matching entry raises its own alert, so several
                                    // entries for the same standard and day show the alert more
                                    // than once.
                                    if (date == sDate) { flag = 1; DisplayAlert("Attendance", "Date selected is a holiday,kindly select another date", "Ok"); }
                                }
                            }
                        }
                    }
                    else
                    {
                        TeacherAttendanceTake.selectedDate = calendar.SelectedDate.ToString();
                        date = TeacherAttendanceTake.selectedDate;
                        if (TeacherAttendanceTake.dynJsonHoliday != null)
                        {
                            foreach (var std in TeacherAttendanceTake.dynJsonHoliday)
                            {
                                standardId = std.std_ids;
                                if (TeacherAttendanceTake.standardId == standardId)
                                {
                                    string sDate = String.Empty;
                                    date = std.date;
                                    DateTime calDate = Convert.ToDateTime(calendar.SelectedDate);
                                    sDate = calDate.ToString("dd MMM yyyy");
                                    // Same check as the college path; flag 1 here also stops the
                                    // later range check from adding a second alert.
                                    if (date == sDate) { flag = 1; DisplayAlert("Attendance", "Date selected is a holiday,kindly select another date", "Ok"); }
                                }
                            }
                        }
                    }
                    // Compares with today's date at midnight, so any day after today is refused
                    // while today and earlier days pass; the check runs only if no holiday
                    // matched.
                    if (calendar.SelectedDate > DateTime.Now.Date && flag == 0) { flag = 1; DisplayAlert("Attendance", "Please select a date within range ", "Ok"); }
                    if (flag == 0)
                    {
                        popupstatus = false;
                        // The button shows the date with dashes, a format different from the
                        // spaced one used in the holiday comparison.
                        btnSelectedDate.Text = Convert.ToDateTime(calendar.SelectedDate).ToString("dd-MMM-yyyy");
                        // Raises the edit screen's static flag to 2 on every accepted date,
                        // whether the popup was opened from the college path or the school path.
                        TeacherAttendanceEdit.flag = 2;
                        Navigation.PopPopupAsync(true);
                    }


                };
            }
            catch (Exception ex)
            {
                // The title is a fixed string and the message a shared constant; the exception
                // itself is not shown.
                DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
            }
        }
        /// <summary>
        /// Drops the content tree and the calendar and forces a collection on every disappearance,
        /// so the popup is not meant to be shown again after it closes.
        /// </summary>
        protected override void OnDisappearing()
        {
            Content = null;
            calendar = null;
            GC.Collect();
            base.OnDisappearing();
        }
        /// <summary>
        /// checkisCollege runs to its end before it returns a finished task, so iscollege is set
        /// by the time this returns, although it is async void.
        /// </summary>
        public async void LoadIsCollege(String collegeid)
        {
            // Stores the lookup's string as returned, and the callers compare it with exactly
            // "True".
            iscollege = await NetSync.checkisCollege(collegeid.ToString());
        }
    }
}
