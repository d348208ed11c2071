/*
 * Drives the teacher's attendance pages the way a person would, then checks two things: the alerts
 * the app writes to AppSession.Output, and the marks the in-process server holds in Db. Each test
 * starts from SignIn.AsTeacher. OpenClass (school) or Lecture (college) opens a tile under
 * TeacherSubDashBoard, sets the page's pickers by their position and picks a day through the
 * CalanderPopUp calendar. A wait is satisfied only by output written after a recorded offset,
 * matching the "POST /WebMethods.aspx <method> " line or an alert. Rows, Marks and Cells read the
 * visible list's cells on the main thread, Recorded reads Db under Db.Gate, and FreeDay picks a
 * day that nothing has written yet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SchoolServer;
using Xamarin.Forms;
using Xunit;
using Calendar = XamForms.Controls.Calendar;

namespace SelleBex.Tests
{
    /// <summary>
    /// Anita takes, views and edits attendance through Dashboard → attendenceicon.png → TeacherSubDashBoard:
    /// at Green Valley for class 1st A (Aarav 101, Diya 102, Kabir 103), at Riverside College per lecture.
    /// Each test that writes uses a day of its own: a weekday at least 20 days back that is no holiday and
    /// has no attendance of the class yet, chosen through the page's calendar.
    /// </summary>
    public class TeacherAttendanceTests
    {
        /// <summary>
        /// The exact alert lines as they reach Output. Several tests wait for them, so they must
        /// match the app's text character for character.
        /// </summary>
        const string NotTaken = "[alert] : Attendance not taken for the selected date [OK]";
        const string TakenAlready = "[alert] : Attendance already submitted , you may select another date or Edit attendance [OK]";

        /// <summary>
        /// Each marks row joins the row's two buttons: the button text if it is visible, "-" if it
        /// is hidden. So " -" is an empty first-half button with the second half hidden.
        /// </summary>
        [Fact]
        public void TakingSchoolAttendanceMarksTheFirstHalfAllAtOnceAndPerStudentAndTheDayCannotBeTakenTwice()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                // Standard 1 is the school's 1st class. Spreading daysBack over 21 to 33 across
                // the tests keeps their days apart.
                DateTime day = FreeDay(21, 1);
                OpenClass<TeacherAttendanceTake>(app, "takeattendenceicon.png", day, "GetStudListClassWise_withDate");
                Assert.Equal(new[] { "P P", "P P", "P P" }, Marks(app));

                // Choosing 1st Half hides every second-half button. The Untick image then toggles
                // all first-half marks on and off, which leaves each one empty.
                app.Tap(Images(app, "R1stHalfUnSelect.png")[0]);         // the 1st Half radio
                Image all = app.Find<Image>(i => i.IsVisible && i.Source is FileImageSource f && f.File == "Untick.png");
                app.Tap(all);                                           // All 1st Half ticked
                app.Tap(all);                                           // and unticked
                Assert.Equal(new[] { " -", " -", " -" }, Marks(app));
                // A first-half button cycles through its marks. Empty goes to P on the first tap,
                // and Diya's second tap takes her P to A.
                app.Tap(Mark(app, "Aarav Sharma", 0));                  // P
                app.Tap(Mark(app, "Diya Patel", 0));                    // P
                app.Tap(Mark(app, "Diya Patel", 0));                    // A
                Assert.Equal(new[] { "P -", "A -", " -" }, Marks(app));
                app.TapText("save.png");
                app.WaitForOutput("[alert] Attendance: Attendance Sent Successfully [OK]");
                // Kabir (103) is missing because his first half was left empty. The nothing after
                // each "/" is the unused second half.
                Assert.Equal("101:P/ 102:A/", Recorded(day, 1, 11));

                // The page still holds the saved day. Choosing class and division again makes it
                // check that day, and it refuses with TakenAlready.
                Pick(app, "1st", "A");                                  // the same day again
                app.WaitForOutput(TakenAlready);

                // Another day, 1st Half, then Both: every row shows P P again, and so every mark is saved.
                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                // Called again with the same daysBack, FreeDay now skips the day just saved,
                // because Db.Atts holds it. The result is an earlier free weekday.
                DateTime other = FreeDay(21, 1);
                // start is the Output length before this day was picked. The wait below therefore
                // cannot match the first take's success alert.
                int start = OpenClass<TeacherAttendanceTake>(app, "takeattendenceicon.png", other, "GetStudListClassWise_withDate");
                app.Tap(Images(app, "R1stHalfUnSelect.png")[0]);         // the 1st Half radio
                // Images is read again after the first tap, so index 1 is whichever radio still
                // shows the unselected file at that moment. Going back to Both shows P P on every
                // row, which is why all six marks are saved.
                app.Tap(Images(app, "R1stHalfUnSelect.png")[1]);         // the Both radio
                Assert.Equal(new[] { "P P", "P P", "P P" }, Marks(app));
                app.TapText("save.png");
                app.WaitUntil(() => app.Output.Substring(start).Contains("Attendance Sent Successfully"), "the second take");
                Assert.Equal("101:P/P 102:P/P 103:P/P", Recorded(other, 1, 11));
            }
        }

        [Fact]
        public void TheTakeCalendarRefusesAHoliday()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                DateTime holiday;
                // Db is read only while holding Db.Gate. The first holiday of standard 1 is turned
                // into the DateTime that the calendar taps.
                lock (Db.Gate)
                    holiday = Db.Holidays(1).Select(h => Db.Day(h.date, h.school)).First();
                app.TapTo<TeacherSubDashBoard>("attendenceicon.png");
                app.TapTo<TeacherAttendanceTake>("takeattendenceicon.png");
                Pick(app, "1st", "A");
                // The date button is captured before the pick so its text can be checked
                // afterwards.
                Button date = DateButton(app);
                PickDate(app, holiday);

                // The refused pick leaves the popup open. The button keeps today's date, formatted
                // the way the page first shows it.
                app.WaitForOutput("[alert] Attendance: Date selected is a holiday,kindly select another date [Ok]");
                Assert.IsType<CalanderPopUp>(app.CurrentPage);
                Assert.Equal(DateTime.Today.ToString("dd-MMM-yyyy"), app.OnMain(() => date.Text));
            }
        }

        [Fact]
        public void ViewingSchoolAttendanceShowsTheMarksTakenPerStudentAndAStudentsMonth()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                DateTime day = FreeDay(24, 1);
                // TakeSchool leaves Diya absent in the first half and Kabir absent in the second,
                // and the view rows below name the half each was present.
                TakeSchool(app, day);

                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                Page subDashBoard = app.CurrentPage;
                OpenClass<TeacherAttendanceShow>(app, "showattendenceicon.png", day, "AttendanceStatus");
                Assert.Equal(new[] { "Aarav Sharma Present", "Diya Patel 2nd Half Present", "Kabir Singh 1st Half Present" }, Rows(app));

                app.TapTo<TeacherSubDashBoard>("backbtn.png");          // and in again for a student's month
                // Going back returns the very instance that pushed the page, not a new dashboard.
                Assert.Same(subDashBoard, app.CurrentPage);             // back pops to the dashboard that opened the page
                app.TapTo<TeacherAttendanceShow>("showattendenceicon.png");
                // The third picker is the month, given as "MMM yyyy" in the invariant culture,
                // which is the text its items carry.
                Pick(app, "1st", "A", day.ToString("MMM yyyy", CultureInfo.InvariantCulture));
                // Rows ending in "Show Details" mean the page has switched from the day's marks to
                // the month list.
                app.WaitUntil(() => Rows(app).All(r => r.EndsWith("Show Details")), "the month's list");
                // calendar is a static field of TeacherAttendanceShow. Its StartDate is expected
                // to move to the first of the chosen month.
                Assert.Equal(new DateTime(day.Year, day.Month, 1), app.OnMain(() => TeacherAttendanceShow.calendar.StartDate));
                app.Tap(Mark(app, "Diya Patel", 0));
                app.WaitForPage<StudAttenShowPop>();
                Calendar calendar = app.Find<Calendar>();
                // The taken day is one of the popup calendar's SpecialDates, drawn with this
                // background colour.
                Assert.Equal(Color.FromHex("#b2b2b2"), app.OnMain(() => calendar.SpecialDates.Single(d => d.Date == day).BackgroundColor));

                // Another class empties the month list; nothing is loaded again for the class before.
                app.TapTo<TeacherAttendanceShow>("backbtn.png");
                // Only output after this point counts, so the requests made for 1st A earlier
                // cannot satisfy the wait or fail the check.
                int start = app.Output.Length;
                Pick(app, "2nd");
                // Choosing the class again fetches that class's months (templeteMonthFetch). The
                // assertion then checks that no student list is requested for the class left
                // behind.
                app.WaitUntil(() => app.Output.Substring(start).Contains("templeteMonthFetch"), "the months of 2nd");
                Assert.DoesNotContain("GetStudListClassWise_withDate", app.Output.Substring(start));
            }
        }

        [Fact]
        public void ViewingASchoolDayWithNothingTakenSaysSo()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                DateTime day = FreeDay(30, 1);
                // Here the day's load is the check call itself. Its NotTaken alert must appear
                // after start, and no list is shown.
                int start = OpenClass<TeacherAttendanceShow>(app, "showattendenceicon.png", day, "checkAtteAllready");

                app.WaitUntil(() => app.Output.Substring(start).Contains(NotTaken), "the alert for the day");
                Assert.Empty(Cells(app));
            }
        }

        [Fact]
        public void TransportOpensAfterADayWasPickedForAttendance()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                // Only the day pick matters here. Nothing is saved, and the test backs out to the
                // Dashboard.
                OpenClass<TeacherAttendanceShow>(app, "showattendenceicon.png", FreeDay(30, 1), "checkAtteAllready");
                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                app.TapTo<Dashboard>("backbtn.png");

                app.TapTo<TransportModule>("transport.png");
                // The transport page's class picker is found by its title. Choosing an item must
                // leave TransportModule showing, with no navigation away or crash.
                app.Pick(app.Find<Picker>(p => p.Title == "Select Class"), "1st");
                Assert.IsType<TransportModule>(app.CurrentPage);
            }
        }

        [Fact]
        public void EditingSchoolAttendanceLoadsTheMarksAndSavesAChangeThatViewingShows()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                DateTime day = FreeDay(27, 1);
                TakeSchool(app, day);

                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                OpenClass<TeacherAttendanceEdit>(app, "editattendenceicon.png", day, "GetStudListStdDiv");
                // These are the marks TakeSchool saved, loaded back: Diya absent first, Kabir
                // absent second.
                Assert.Equal(new[] { "P P", "A P", "P A" }, Marks(app));
                // Diya's first-half A is tapped once and becomes P.
                app.Tap(Mark(app, "Diya Patel", 0));                    // A → P
                app.TapText("update.png");
                app.WaitForOutput("[alert] Attendance: Attendance Edited Successfully [OK]");
                Assert.Equal("101:P/P 102:P/P 103:P/A", Recorded(day, 1, 11));

                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                OpenClass<TeacherAttendanceShow>(app, "showattendenceicon.png", day, "AttendanceStatus");
                Assert.Equal(new[] { "Aarav Sharma Present", "Diya Patel Present", "Kabir Singh 1st Half Present" }, Rows(app));

                // Both, then update at once: every row shows P P, and so every mark is saved.
                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                int start = OpenClass<TeacherAttendanceEdit>(app, "editattendenceicon.png", day, "GetStudListStdDiv");
                // On the edit page the selected radio image is Both. Tapping it resets every row
                // to P P.
                app.TapText("R1stHalfSelect.png");                     // Both, the radio that shows selected
                Assert.Equal(new[] { "P P", "P P", "P P" }, Marks(app));
                app.TapText("update.png");
                app.WaitUntil(() => app.Output.Substring(start).Contains("Attendance Edited Successfully"), "the second edit");
                Assert.Equal("101:P/P 102:P/P 103:P/P", Recorded(day, 1, 11));
            }
        }

        [Fact]
        public void EditingASchoolDayWithNothingTakenSaysSo()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                DateTime day = FreeDay(33, 1);
                int start = OpenClass<TeacherAttendanceEdit>(app, "editattendenceicon.png", day, "checkAtteAllready");

                app.WaitUntil(() => app.Output.Substring(start).Contains(NotTaken), "the alert for the day");
                Assert.Empty(Cells(app));
            }
        }

        [Fact]
        public void TakingALectureListsTheDivisionSavesItsMarksAndTheLectureCannotBeTakenTwice()
        {
            using (AppSession app = SignIn.AsTeacher("Riverside College"))
            {
                // Standard 5, the college's FY BSc here, with a weekday found the same way as for
                // the school.
                DateTime day = FreeDay(22, 5);
                Lecture<CollegeTeacherAttendanceTake>(app, "takeattendenceicon.png", day, "FY BSc", "No Specialization", "A", "MATH", "9", "15");
                // The college pages load nothing when the day is picked. The list appears only
                // when Show is tapped.
                ShowLecture(app, "GetStudListClassWise_withDatecollege");
                Assert.Equal(new[] { "Neha Sharma P", "Arjun Menon P" }, Rows(app));
                app.Tap(Mark(app, "Arjun Menon", 0));
                // Showing again reloads the list, so Arjun's tap is discarded and both students
                // read P.
                ShowLecture(app, "GetStudListClassWise_withDatecollege");     // shown again, all present
                app.Tap(Mark(app, "Neha Sharma", 0));
                Assert.Equal(new[] { "Neha Sharma A", "Arjun Menon P" }, Rows(app));
                app.TapText("save.png");
                app.WaitForOutput("[alert] Attendance: Attendance Sent Successfully [OK]");
                // The lecture is looked up by numeric keys for standard, division, specialization
                // and subject, plus the time built from hour and minute: "9" and "15" give "9:15".
                Assert.Equal("201:A/ 202:P/", Recorded(day, 5, 51, 0, 71, "9:15"));

                // The specialization decides whether a division can be picked. So the other
                // pickers are set first, with null for the division, and the division is set only
                // in the second call.
                Pick(app, "FY BSc", null, "No Specialization", "MATH", "9", "15");
                Pick(app, null, "A");
                app.TapText("button_show.png");
                // Showing an already saved lecture raises the same TakenAlready alert as the
                // school page.
                app.WaitForOutput(TakenAlready);
            }
        }

        [Fact]
        public void ShowingALectureWithNothingPickedAsksForASelection()
        {
            using (AppSession app = SignIn.AsTeacher("Riverside College"))
            {
                app.TapTo<TeacherSubDashBoard>("attendenceicon.png");
                app.TapTo<CollegeTeacherAttendanceTake>("takeattendenceicon.png");
                app.TapText("button_show.png");

                app.WaitForOutput("[alert] Select: Please make a selection [OK]");
                // With nothing picked, Show only alerts and no list appears.
                Assert.Empty(Cells(app));
            }
        }

        [Fact]
        public void ViewingALectureShowsItsMarksAndAStudentsMonth()
        {
            using (AppSession app = SignIn.AsTeacher("Riverside College"))
            {
                DateTime day = FreeDay(25, 6);
                // Physics has no division, so the division is null. In Recorded that shows as
                // division 0 and specialization 61, with the time "14:05".
                TakeLecture(app, day, "SY BSc", "Physics", null, "QMECH", "14", "05", "Yash Pawar");
                Assert.Equal("204:P/ 205:A/", Recorded(day, 6, 0, 61, 73, "14:05"));

                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                Lecture<CollegeTeacherAttendanceShow>(app, "showattendenceicon.png", day, "SY BSc", "Physics", null, "QMECH", "14", "05");
                ShowLecture(app, "AttendanceStatusCollege");
                Assert.Equal(new[] { "Tanvi Desai Present", "Yash Pawar Absent" }, Rows(app));

                // TapText, not TapTo: the back image first hides the list and the page stays open.
                // The next back then leaves it.
                app.TapText("backbtn.png");                             // closes the list
                app.TapTo<TeacherSubDashBoard>("backbtn.png");          // and in again for a student's month
                app.TapTo<CollegeTeacherAttendanceShow>("showattendenceicon.png");
                // Shown for the month before, then the lecture's month picked: a row lists the month picked.
                DateTime monthBefore = day.AddMonths(-1);
                // The seventh picker is the month; the nulls keep the hour and minute pickers as
                // they are. Showing the month before first moves the static calendar's StartDate
                // to that month's first day.
                Pick(app, "SY BSc", null, "Physics", "QMECH", null, null, monthBefore.ToString("MMM yyyy", CultureInfo.InvariantCulture));
                ShowLecture(app, "GetStudListClassWise_withDatecollege");
                Assert.Equal(new DateTime(monthBefore.Year, monthBefore.Month, 1), app.OnMain(() => CollegeTeacherAttendanceShow.calendar.StartDate));
                // Choosing the lecture's month with the list still shown makes Yash's row button
                // open his lectures in that month.
                Pick(app, null, null, null, null, null, null, day.ToString("MMM yyyy", CultureInfo.InvariantCulture));
                app.Tap(Mark(app, "Yash Pawar", 0));
                // A month row reads as the date in "dd-MMM-yyyy", the lecture time and the mark.
                app.WaitUntil(() => Rows(app).Contains(day.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " 14:05 Absent"), "Yash's lecture in the month");
            }
        }

        [Fact]
        public void ViewingAMonthWithNoDivisionPickedAsksForOne()
        {
            using (AppSession app = SignIn.AsTeacher("Riverside College"))
            {
                app.TapTo<TeacherSubDashBoard>("attendenceicon.png");
                app.TapTo<CollegeTeacherAttendanceShow>("showattendenceicon.png");
                Pick(app, "FY BSc", null, "No Specialization", "PHY", null, null, DateTime.Today.ToString("MMM yyyy", CultureInfo.InvariantCulture));
                app.TapText("button_show.png");
                app.WaitForOutput("[alert] Select: Please make a selection [OK]");
                // A second tap must raise the alert again. Splitting Output on the text gives 3
                // parts only when it occurs twice.
                app.TapText("button_show.png");                         // the page still answers

                app.WaitUntil(() => app.Output.Split("Please make a selection").Length == 3, "the alert again");
                Assert.Empty(Cells(app));
            }
        }

        [Fact]
        public void ViewingALectureNotTakenSaysSo()
        {
            using (AppSession app = SignIn.AsTeacher("Riverside College"))
            {
                DateTime day = FreeDay(31, 6);
                // The OPTICS lecture at 8:00 is never taken by any test, so the day holds no
                // record of it.
                Lecture<CollegeTeacherAttendanceShow>(app, "showattendenceicon.png", day, "SY BSc", "Physics", null, "OPTICS", "8", "00");
                app.TapText("button_show.png");

                app.WaitForOutput(NotTaken);
                Assert.Empty(Cells(app));
            }
        }

        [Fact]
        public void EditingALectureLoadsItsMarksAndSavesAChangeThatViewingShows()
        {
            using (AppSession app = SignIn.AsTeacher("Riverside College"))
            {
                DateTime day = FreeDay(28, 5);
                TakeLecture(app, day, "FY BSc", "No Specialization", "A", "PHY", "11", "45", "Arjun Menon");

                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                Lecture<CollegeTeacherAttendanceEdit>(app, "editattendenceicon.png", day, "FY BSc", "No Specialization", "A", "PHY", "11", "45");
                // Editing loads the saved marks through GetStudListCollege: Arjun absent, as
                // TakeLecture left him.
                ShowLecture(app, "GetStudListCollege");
                Assert.Equal(new[] { "Neha Sharma P", "Arjun Menon A" }, Rows(app));
                // Neha's tap is thrown away when the list is shown again, so only Arjun's change
                // reaches update.
                app.Tap(Mark(app, "Neha Sharma", 0));                   // P → A, then listed again: undone
                ShowLecture(app, "GetStudListCollege");
                app.Tap(Mark(app, "Arjun Menon", 0));                   // A → P
                app.TapText("update.png");
                app.WaitForOutput("[alert] Attendance: Attendance Edited Successfully [OK]");
                // The lecture is keyed the same way as the take, here with subject 72 and time
                // "11:45".
                Assert.Equal("201:P/ 202:P/", Recorded(day, 5, 51, 0, 72, "11:45"));

                app.TapTo<TeacherSubDashBoard>("backbtn.png");
                Lecture<CollegeTeacherAttendanceShow>(app, "showattendenceicon.png", day, "FY BSc", "No Specialization", "A", "PHY", "11", "45");
                ShowLecture(app, "AttendanceStatusCollege");
                Assert.Equal(new[] { "Neha Sharma Present", "Arjun Menon Present" }, Rows(app));
            }
        }

        [Fact]
        public void TheEditCalendarOpensOnlyForAPickedLecture()
        {
            using (AppSession app = SignIn.AsTeacher("Riverside College"))
            {
                app.TapTo<TeacherSubDashBoard>("attendenceicon.png");
                app.TapTo<CollegeTeacherAttendanceEdit>("editattendenceicon.png");
                Pick(app, "FY BSc");
                // With only the standard picked, the date button alerts instead of opening the
                // calendar.
                app.Tap(DateButton(app));

                app.WaitForOutput("[alert] Attendance: Please select Standard [Ok]");
                Assert.IsType<CollegeTeacherAttendanceEdit>(app.CurrentPage);
            }
        }

        /// <summary>Takes attendance of 1st A on the day, both halves: Diya absent in the first, Kabir in the second.</summary>
        static void TakeSchool(AppSession app, DateTime day)
        {
            // Diya's first tap sets her first half to A. Kabir's second-half tap does the same for
            // his second half, and every other mark stays P.
            OpenClass<TeacherAttendanceTake>(app, "takeattendenceicon.png", day, "GetStudListClassWise_withDate");
            app.Tap(Mark(app, "Diya Patel", 0));
            app.Tap(Mark(app, "Kabir Singh", 1));
            app.TapText("save.png");
            app.WaitForOutput("[alert] Attendance: Attendance Sent Successfully [OK]");
        }

        /// <summary>From TeacherSubDashBoard: opens the tile's page, picks class 1st, division A and the day,
        /// and waits for the page to load what it shows for the day.</summary>
        static int OpenClass<TPage>(AppSession app, string tile, DateTime day, string loads) where TPage : Page
        {
            // Callers may start on Dashboard or already on TeacherSubDashBoard after a back, and
            // both lead to the tile.
            if (!(app.CurrentPage is TeacherSubDashBoard))
                app.TapTo<TeacherSubDashBoard>("attendenceicon.png");
            app.TapTo<TPage>(tile);
            Pick(app, "1st", "A");
            // The offset is taken before the day is picked. The wait then sees only the request
            // the pick sends, and the caller gets it back to search later output.
            int start = app.Output.Length;
            PickDate(app, day);
            // The trailing space stops a method name from matching a longer one, e.g.
            // "GetStudListClassWise_withDate" inside "GetStudListClassWise_withDatecollege".
            app.WaitUntil(() => app.Output.Substring(start).Contains("POST /WebMethods.aspx " + loads + " "), loads);
            return start;
        }

        /// <summary>Takes a lecture at the college, everyone present but the absentee.</summary>
        static void TakeLecture(AppSession app, DateTime day, string standard, string specialization, string division, string subject, string hour, string minute, string absent)
        {
            Lecture<CollegeTeacherAttendanceTake>(app, "takeattendenceicon.png", day, standard, specialization, division, subject, hour, minute);
            ShowLecture(app, "GetStudListClassWise_withDatecollege");
            app.Tap(Mark(app, absent, 0));
            app.TapText("save.png");
            app.WaitForOutput("[alert] Attendance: Attendance Sent Successfully [OK]");
        }

        /// <summary>From TeacherSubDashBoard: opens the tile's college page, picks the lecture and the day.</summary>
        static void Lecture<TPage>(AppSession app, string tile, DateTime day, string standard, string specialization, string division, string subject, string hour, string minute) where TPage : Page
        {
            if (!(app.CurrentPage is TeacherSubDashBoard))
                app.TapTo<TeacherSubDashBoard>("attendenceicon.png");
            app.TapTo<TPage>(tile);
            // The pickers stand in this order: class, division, specialization, subject, hour, minute;
            // the specialization decides whether there is a division to pick.
            Pick(app, standard, null, specialization, subject, hour, minute);
            Pick(app, null, division);
            PickDate(app, day);
            // The pick closes the popup and returns to the page. Waiting for TPage ensures later
            // taps reach the page and not the calendar.
            app.WaitUntil(() => app.CurrentPage is TPage, "the calendar to close");
        }

        /// <summary>Taps the page's Show image and waits for the list it loads.</summary>
        static void ShowLecture(AppSession app, string loads)
        {
            // Taking the offset before the tap keeps an earlier Show of the same method from
            // satisfying the wait.
            int start = app.Output.Length;
            app.TapText("button_show.png");
            app.WaitUntil(() => app.Output.Substring(start).Contains("POST /WebMethods.aspx " + loads + " "), loads);
        }

        /// <summary>Picks the items in the page's pickers, in their order; null leaves a picker as it is.</summary>
        static void Pick(AppSession app, params string[] items)
        {
            // Pickers come in visual-tree order, which is the positional order every caller's list
            // follows. Zip stops at the shorter of the two, so extra pickers are left as they are.
            Picker[] pickers = app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<Picker>().ToArray());
            foreach (var (picker, item) in pickers.Zip(items).Where(p => p.Second != null))
            {
                // A picker's items may come from the server after the page opens. Waiting for the
                // item avoids IndexOf returning -1 and clearing the selection.
                app.WaitUntil(() => app.OnMain(() => picker.Items.Contains(item)), item);
                app.Pick(picker, item);
            }
        }

        /// <summary>
        /// The date button is the only button found by its text: one that parses as an invariant
        /// "dd-MMM-yyyy" date.
        /// </summary>
        static Button DateButton(AppSession app) =>
            app.Find<Button>(b => DateTime.TryParseExact(b.Text, "dd-MMM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out _));

        /// <summary>Opens the page's calendar from its date button and taps the day.</summary>
        static void PickDate(AppSession app, DateTime day)
        {
            app.Tap(DateButton(app));
            app.WaitForPage<CalanderPopUp>();
            Calendar calendar = app.Find<Calendar>();
            // TapDate acts as a person's tap on that day, run on the main thread like every other
            // touch of a view.
            app.OnMain(() => calendar.TapDate(day));
        }

        static Image[] Images(AppSession app, string file) => app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<Image>()
            .Where(i => i.Source is FileImageSource f && f.File == file).ToArray());

        /// <summary>The rows of the page's (topmost shown) list as the list view shows them; none while no list is shown.</summary>
        static List<ViewCell> Cells(AppSession app) => app.OnMain(() =>
        {
            // LastOrDefault takes the last visible list in the tree, so a list laid over another
            // one is the one read. With no list, items is null and the count falls back to 0.
            var items = app.Activity.CurrentPage.Descendants().OfType<ListView>().LastOrDefault(l => l.IsVisible)?.TemplatedItems;
            return Enumerable.Range(0, items?.Count ?? 0).Select(i => (ViewCell)items[i]).ToList();
        });

        /// <summary>Each row as its labels' and visible buttons' texts, e.g. "Diya Patel Present".</summary>
        static string[] Rows(AppSession app)
        {
            List<ViewCell> cells = Cells(app);
            // Labels come first, then only visible buttons. So a list of day marks reads "Neha
            // Sharma P" and a status list reads "Diya Patel Present".
            return app.OnMain(() => cells.Select(c => string.Join(" ", c.View.Descendants().OfType<Label>().Select(l => l.Text)
                .Concat(c.View.Descendants().OfType<Button>().Where(b => b.IsVisible).Select(b => b.Text)))).ToArray());
        }

        /// <summary>Each row's first and second half buttons, "-" for a hidden one.</summary>
        static string[] Marks(AppSession app)
        {
            List<ViewCell> cells = Cells(app);
            return app.OnMain(() => cells.Select(c => string.Join(" ", c.View.Descendants().OfType<Button>().Select(b => b.IsVisible ? b.Text : "-"))).ToArray());
        }

        /// <summary>The student's button for the half (0 or 1); a person can tap only one that shows.</summary>
        static Button Mark(AppSession app, string student, int half)
        {
            List<ViewCell> cells = Cells(app);
            // The row is the first one holding a label equal to the student. The half picks the
            // button by its index among the row's buttons.
            Button button = app.OnMain(() => cells.First(c => c.View.Descendants().OfType<Label>().Any(l => l.Text == student))
                .View.Descendants().OfType<Button>().ElementAt(half));
            // Tapping a hidden button in code would still work, so the test fails here rather than
            // do what a person could not.
            Assert.True(app.OnMain(() => button.IsVisible), student + "'s button for half " + (half + 1) + " is hidden");
            return button;
        }

        /// <summary>What the server holds for the class (or lecture) on the day, "student:first/second".</summary>
        static string Recorded(DateTime day, int standard, int division, int spec = 0, int subject = 0, string time = "")
        {
            // Marks are ordered by student key, and each value's halves are joined with "/". A
            // take with only first halves gives, e.g., "101:P/ 102:A/".
            lock (Db.Gate)
                return string.Join(" ", Db.FindAtt(day, standard, division, spec, subject, time).marks.OrderBy(m => m.Key).Select(m => m.Key + ":" + string.Join("/", m.Value)));
        }

        /// <summary>A weekday about daysBack days ago that is no holiday of the standard and has no attendance of it yet.</summary>
        static DateTime FreeDay(int daysBack, int standard)
        {
            // The search only moves back in time. Starting 21 days before a Monday, it steps past
            // the Sunday and Saturday and lands on the Friday, unless that Friday is a holiday or
            // already has marks.
            DateTime day = DateTime.Today.AddDays(-daysBack);
            // The attendance check matches the standard alone, not the division, so a day taken
            // for any division of the standard is skipped as well.
            lock (Db.Gate)
                while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday || Db.IsHoliday(standard, day) || Db.Atts.Any(a => a.std == standard && a.day == day))
                    day = day.AddDays(-1);
            return day;
        }
    }
}
