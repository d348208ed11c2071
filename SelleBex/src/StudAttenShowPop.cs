/*
 * Shows a popup calendar for one month, coloring days by attendance or holiday status. The
 * constructor parses the month string to position the calendar and limits its date range from the
 * shared holiday list in TeacherAttendanceTake. Unless the type is "Holiday", it fetches the
 * student's attendance, then builds colored day markers from matching holiday records first and
 * attendance records second. Tapping a day alerts with a holiday description when the stored date
 * text matches, and the back button pops the popup. The static popUpOpenFlag is raised on
 * construction and lowered by the back tap, and OnDisappearing drops the content and fetched data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using XamForms.Controls;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using SelleBex.NetOps;

namespace SelleBex
{
    /// <summary>
    /// Everything is built in the constructor; the instance holds little state beyond the calendar
    /// and the fetched attendance data.
    /// </summary>
    public class StudAttenShowPop:PopupPage
    {
        /// <summary>
        /// Scratch holder for the status code of whichever record is currently being turned into a
        /// day marker.
        /// </summary>
        string status="";
        int jsonmonthcount;
        Calendar calendar;
        /// <summary>
        /// Scratch holder reused for record dates, both while building markers and inside the date
        /// click handler.
        /// </summary>
        string date=string.Empty;
        string MaxDate = string.Empty;
        string MinDate = string.Empty;
        string mobileNo = string.Empty;
        string schoolLogo = string.Empty;

        /// <summary>
        /// Attendance records from NetSync, read dynamically through item.date and item.Status; it
        /// stays null for the "Holiday" type.
        /// </summary>
        dynamic  dynJsonStudAttendence;
        /// <summary>
        /// Receives each record's std_ids through a runtime dynamic conversion to int, so it can be
        /// compared with TeacherAttendanceTake.standardId.
        /// </summary>
        int standardId;

        /// <summary>
        /// Static, so one value is shared by every instance; it is set true here and cleared only
        /// by the back-button tap, not by OnDisappearing.
        /// </summary>
        public static bool popUpOpenFlag;
        int school_id;

        public StudAttenShowPop(int student_id, string Month, string type, string _mobileNo, int _school_id, string _schoolLogo)
        {
            // Raised before anything else, so the flag reads true even if a later step in the
            // constructor throws.
            popUpOpenFlag = true;

            schoolLogo = _schoolLogo;
            school_id = _school_id;
            mobileNo = _mobileNo;

            // The type values this class reacts to are "Teacher", "Parent" and "Holiday"; only
            // "Teacher" gets the teal background.
            if (type == "Teacher")
            {
                BackgroundImage = "tea_bg.png";
            }
            else
            {
                BackgroundImage = "bgblack.png";
            }

            // Month must look like "Mar 2024": the first token is a three-letter English
            // abbreviation and the second is the year, and splitMonth[1] is read without a length
            // check.
            string[] splitMonth = Month.Split(' ');

            #region switch for pass month name for NoOfMonth 
            // An abbreviation not in the list leaves NoOfMonth at 0.
            int NoOfMonth = 0;
            switch (splitMonth[0])
            {
                case "Jan":
                    NoOfMonth = 1;
                    break;
                case "Feb":
                    NoOfMonth = 2;
                    break;
                case "Mar":
                    NoOfMonth = 3;
                    break;
                case "Apr":
                    NoOfMonth = 4;
                    break;
                case "May":
                    NoOfMonth = 5;
                    break;
                case "Jun":
                    NoOfMonth = 6;
                    break;
                case "Jul":
                    NoOfMonth = 7;
                    break;
                case "Aug":
                    NoOfMonth = 8;
                    break;
                case "Sep":
                    NoOfMonth = 9;
                    break;
                case "Oct":
                    NoOfMonth = 10;
                    break;
                case "Nov":
                    NoOfMonth = 11;
                    break;
                case "Dec":
                    NoOfMonth = 12;
                    break;
                default:
                    break;
            }

            #endregion

            #region calender

            // MinDate and StartDate here are defaults; StartDate is replaced from the parsed
            // month, and MinDate may be replaced by a holiday record.
            calendar = new Calendar()
            {
                SelectedBorderColor = Xamarin.Forms.Color.White,
                MinDate = DateTime.Now.AddMonths(-12),
                MultiSelectDates = false,
                DisableAllDates = false,
                WeekdaysShow = true,
                ShowNumberOfWeek = false,
                ShowNumOfMonths = 1,
                EnableTitleMonthYearView = true,
                WeekdaysTextColor = Color.Teal,
                StartDate = DateTime.Now,
                StartDay = DayOfWeek.Sunday,
                SelectedTextColor = Color.Fuchsia
            };

            // The month number is used as both month and day, so "Mar 2024" becomes "3/3 /2024"
            // and lands in March whether the culture reads month or day first.
            calendar.StartDate = Convert.ToDateTime(NoOfMonth + "/" + NoOfMonth + " /" + splitMonth[1]);
            // Only the first holiday record whose std_ids equals TeacherAttendanceTake.standardId
            // sets the range; the break stops later matching records from overriding it.
            if (TeacherAttendanceTake.dynJsonHoliday != null)
            {
                foreach (var item in TeacherAttendanceTake.dynJsonHoliday)
                {
                    standardId = item.std_ids;
                    if (TeacherAttendanceTake.standardId == standardId)
                    {
                        MaxDate = item.end_date; MinDate = item.start_date;
                        // start_date and end_date are parsed with the current culture's rules, so
                        // their text format must suit that culture.
                        calendar.MinDate = Convert.ToDateTime(MinDate);
                        calendar.MaxDate = Convert.ToDateTime(MaxDate);

                        break;
                    }

                }
            }

            // The "Holiday" type skips the network fetch, so only holiday records are marked on
            // its calendar.
            if (type != "Holiday")
            {
                //api hit 
                dynJsonStudAttendence = NetSync.StudentAttendanceFetch(student_id);


            }
            #endregion

            #region adding dates in calender 

            // Holiday markers are added before attendance markers; a date present in both sources
            // ends up with two entries in this list.
            List<SpecialDate> listspdt = new List<SpecialDate>();

            if (TeacherAttendanceTake.dynJsonHoliday != null)
            {
                foreach (var item in TeacherAttendanceTake.dynJsonHoliday)
                {
                    // These two assignments run for every record, matching or not, and nothing
                    // below reads them again in this loop.
                    MaxDate = item.end_date; MinDate = item.start_date;
                    standardId = item.std_ids;

                    // Only records for the standard held in TeacherAttendanceTake.standardId are
                    // drawn; records for other standards are skipped.
                    if (TeacherAttendanceTake.standardId == standardId)
                    {


                        date = item.date;
                        status = item.Status;


                        // Holiday records recognise seven codes (P, F, S, A, H, WH, LH), each with
                        // its own background color; any other code adds no marker.
                        switch (status)
                        {
                            case "P":

                                // Every marker shares the same text color, lime border, border
                                // width 8 and selectability; only the background color tells the
                                // statuses apart.
                                listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                                {
                                    BackgroundColor = Color.Green,
                                    TextColor = Color.Accent,
                                    BorderColor = Color.Lime,
                                    BorderWidth = 8,
                                    Selectable = true,

                                });
                                break;
                            case "F":
                                listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                                {
                                    BackgroundColor = Color.FromHex("#4c4c4c"),
                                    TextColor = Color.Accent,
                                    BorderColor = Color.Lime,
                                    BorderWidth = 8,
                                    Selectable = true,

                                });

                                break;

                            case "S":
                                listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                                {
                                    BackgroundColor = Color.FromHex("#b2b2b2"),
                                    TextColor = Color.Accent,
                                    BorderColor = Color.Lime,
                                    BorderWidth = 8,
                                    Selectable = true,

                                });

                                break;
                            case "A":
                                listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                                {
                                    BackgroundColor = Color.Red,
                                    TextColor = Color.Accent,
                                    BorderColor = Color.Lime,
                                    BorderWidth = 8,
                                    Selectable = true,

                                });


                                break;
                            case "H":
                                listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                                {
                                    BackgroundColor = Color.FromHex("#FF6142"),
                                    TextColor = Color.Accent,
                                    BorderColor = Color.Lime,
                                    BorderWidth = 8,
                                    Selectable = true,

                                });


                                break;
                            case "WH":
                                listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                                {
                                    BackgroundColor = Color.FromHex("#9C34FF"),
                                    TextColor = Color.Accent,
                                    BorderColor = Color.Lime,
                                    BorderWidth = 8,
                                    Selectable = true,

                                });


                                break;
                            case "LH":
                                listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                                {
                                    BackgroundColor = Color.FromHex("#01FFFF"),
                                    TextColor = Color.Accent,
                                    BorderColor = Color.Lime,
                                    BorderWidth = 8,
                                    Selectable = true,

                                });


                                break;



                            default:
                                break;


                        }

                    }
                }
            }
            // Attendance records recognise only P, F, S and A, so H, WH or LH coming from this
            // source are not drawn.
            if (dynJsonStudAttendence != null)
            {
                foreach (var item in dynJsonStudAttendence)
                {
                    // item.date is converted with Convert.ToDateTime, so each record's date text
                    // must be parseable in the current culture or construction fails.
                    date = item.date;
                    status = item.Status;


                    switch (status)
                    {
                        case "P":

                            listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                            {
                                BackgroundColor = Color.Green,
                                TextColor = Color.Accent,
                                BorderColor = Color.Lime,
                                BorderWidth = 8,
                                Selectable = true,

                            });
                            break;
                        case "F":
                            listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                            {
                                BackgroundColor = Color.FromHex("#4c4c4c"),
                                TextColor = Color.Accent,
                                BorderColor = Color.Lime,
                                BorderWidth = 8,
                                Selectable = true,

                            });

                            break;

                        case "S":
                            listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                            {
                                BackgroundColor = Color.FromHex("#b2b2b2"),
                                TextColor = Color.Accent,
                                BorderColor = Color.Lime,
                                BorderWidth = 8,
                                Selectable = true,

                            });

                            break;
                        case "A":
                            listspdt.Add(new SpecialDate(Convert.ToDateTime(date))
                            {
                                BackgroundColor = Color.Red,
                                TextColor = Color.Accent,
                                BorderColor = Color.Lime,
                                BorderWidth = 8,
                                Selectable = true,

                            });


                            break;

                        default:
                            break;


                    }
                }
            }

            // List<SpecialDate> implements ICollection<SpecialDate>, so this as-cast always
            // succeeds and never yields null.
            calendar.SpecialDates = listspdt as ICollection<SpecialDate>;
            #endregion

            // Each click walks every holiday record for the matching standard and compares text,
            // not dates. For example, selecting 5 March 2024 formats as "05 Mar 2024" and alerts
            // only for records whose date string is exactly that; several matching records raise
            // several alerts.
            calendar.DateClicked += (sender, e) =>
            {
                string strD = string.Empty;

                if (TeacherAttendanceTake.dynJsonHoliday != null)
                {
                    foreach (var item in TeacherAttendanceTake.dynJsonHoliday)
                    {
                        // The handler reuses the class fields standardId and date, overwriting
                        // whatever the constructor left in them.
                        standardId = item.std_ids;
                        if (TeacherAttendanceTake.standardId == standardId)
                        {
                            string selectedDay = string.Empty;

                            strD = item.description;
                            date = item.date;

                            // The "dd MMM yyyy" pattern fixes the format that item.date must use
                            // for a holiday description to be found.
                            selectedDay = Convert.ToDateTime(calendar.SelectedDate).ToString("dd MMM yyyy");

                            if (date == selectedDay)
                            { DisplayAlert("Holiday", strD, "Ok"); }

                            

                        }
                    }
                }


            };
            #region Month Image 
            // The Teacher and non-Teacher branches set the same image and bounds; for "Holiday"
            // the block below then replaces both.
            var monthHeaderImage = new Image();
            if (type == "Teacher")
            {
                monthHeaderImage.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("montdate.png"), ImageSource.FromFile("montdate.png"), ImageSource.FromFile("Images/montdate.png"));
                // With AbsoluteLayoutFlags.All applied later, these bounds are proportional, so a
                // width of 3.6 makes the image 3.6 times as wide as its layout.
                AbsoluteLayout.SetLayoutBounds(monthHeaderImage, new Rectangle(0.5, 0.055,3.6, 0.22));
            }
            else
            {
                monthHeaderImage.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("montdate.png"), ImageSource.FromFile("montdate.png"), ImageSource.FromFile("Images/montdate.png"));
                AbsoluteLayout.SetLayoutBounds(monthHeaderImage, new Rectangle(0.5, 0.055,3.6, 0.22));
            }

            if (type == "Holiday")
            {
                monthHeaderImage.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("holidaycalendar.png"), ImageSource.FromFile("holidaycalendar.png"), ImageSource.FromFile("Images/holidaycalendar.png"));
                // The holiday header uses its own image and a smaller proportional size, 2.1 by
                // 0.16, in place of the month header.
                AbsoluteLayout.SetLayoutBounds(monthHeaderImage, new Rectangle(0.5, 0.06, 2.1, 0.16));
            }


            #endregion

            Image b_back = new Image { Aspect = Aspect.Fill };
            // Device.OnPlatform takes its values in iOS, Android, Windows order; only Windows
            // loads the file from the Images folder.
            b_back.Source = Device.OnPlatform
            (
              //iOS
                ImageSource.FromFile("backbtn.png"),
              //Android
                ImageSource.FromFile("backbtn.png"),
              //Windows
                ImageSource.FromFile("Images/backbtn.png")
            );


            #region tap b_back
            var tapGesturePayUpcoming = new TapGestureRecognizer();

            b_back.GestureRecognizers.Add(tapGesturePayUpcoming);

            // Each of the three known types pops the popup; any other type value leaves it open,
            // but the flag is still cleared.
            tapGesturePayUpcoming.Tapped += (s, e) =>
            {

                if (type == "Teacher")
                {
                    Navigation.PopPopupAsync();

                }

                if (type == "Parent")
                {
                    Navigation.PopPopupAsync();
                }
                if (type == "Holiday")
                {
                    Navigation.PopPopupAsync();
                }

                // Runs after the pop is started, without awaiting it, so the flag drops before the
                // popup has finished closing.
                popUpOpenFlag = false;
            };
            #endregion
            AbsoluteLayout layoutHead = new AbsoluteLayout();


            if (type == "Holiday")
            {
                // The Holiday layout places the back button lower, at y 0.3 instead of 0.04, with
                // the same proportional size.
                AbsoluteLayout.SetLayoutBounds(b_back, new Rectangle(0.01, 0.3, 0.2, 0.5));
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(b_back, new Rectangle(0.01, 0.04, 0.2, 0.5));

            }


            // Setting all flags makes x, y, width and height proportional to layoutHead rather
            // than device units.
            AbsoluteLayout.SetLayoutFlags(b_back, AbsoluteLayoutFlags.All);

            layoutHead.Children.Add(b_back);


            // Children are added as header layout, calendar and then month image, so the image is
            // drawn on top of the calendar where they overlap.
            var lay = new AbsoluteLayout();
            // The calendar spans slightly more than the full width, 1.01, and covers the lower
            // part of the page below the header.
            AbsoluteLayout.SetLayoutBounds(calendar, new Rectangle(0.4, 0.65, 1.01, 0.6));
            AbsoluteLayout.SetLayoutFlags(calendar, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(monthHeaderImage, AbsoluteLayoutFlags.All);
            lay.Children.Add(layoutHead);
            lay.Children.Add(calendar);


            lay.Children.Add(monthHeaderImage);

            Content = lay;

        }

        /// <summary>
        /// Tears down the page when it leaves the screen; afterwards this instance has no content
        /// or calendar, so showing the calendar again needs a new StudAttenShowPop.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clearing Content and the fields releases the calendar, its markers and the fetched
            // attendance data so that GC.Collect can reclaim them at once.
            Content = null;
            calendar = null;
            dynJsonStudAttendence = null;
            GC.Collect();
        }

    }

}
