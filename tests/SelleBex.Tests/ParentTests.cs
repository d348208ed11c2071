/*
 * Tests of a parent's dashboard tiles that drive the app through AppSession: each test signs in as
 * a child's parent, opens a tile, computes what the page should show from the server's records,
 * and compares that with what the page shows. The helpers in the first block below read the
 * records, always inside lock (Db.Gate). Those in the second block read or select views on the
 * app's main thread through OnMain. Calendar days are turned back into marks through the Marks
 * colour table, so the two sides compare as sorted (day, mark) arrays. Every test disposes its
 * session with using, so no app outlives its test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SchoolServer;
using Xamarin.Forms;
using XamForms.Controls;
using Calendar = XamForms.Controls.Calendar;
using Xunit;

namespace SelleBex.Tests
{
    /// <summary>
    /// The parent's tiles on Dashboard("Parent") (jobs 13–22), for a child of Green Valley (Aarav 101, Sara 106) and
    /// of Riverside College (Neha 201). Expectations are computed from the server's records when the page is read.
    /// </summary>
    public class ParentTests
    {
        /// <summary>
        /// The children's ids: tests use them as keys of an attendance's marks and in the to lists
        /// of notes and assignments.
        /// </summary>
        const int Aarav = 101, Sara = 106, Neha = 201;
        const string College = "Riverside College";

        /// <summary>
        /// Any trailing slash is removed, because link texts are expected as Server + url, while
        /// image sources are expected as Constants.SERVER_URL + file as it stands.
        /// </summary>
        static string Server => SchoolServerForTests.Url.TrimEnd('/');

        // The colours the calendars give each mark and holiday.
        static readonly Dictionary<Color, string> Marks = new Dictionary<Color, string>
        {
            [Color.Green] = "P", [Color.FromHex("#4c4c4c")] = "F", [Color.FromHex("#b2b2b2")] = "S", [Color.Red] = "A",
            [Color.FromHex("#FF6142")] = "H", [Color.FromHex("#9C34FF")] = "WH", [Color.FromHex("#01FFFF")] = "LH",
        };

        [Fact]
        public void SchoolAttendanceShowsTheChildsMarksOfADayAndOfEachMonth()
        {
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<StudentAttendance>("attendenceicon.png");
                // The day is taken from the records before the calendar opens, so the test taps a
                // day on which the child's class took attendance rather than today.
                DateTime day = LastMarkedDay(Aarav);
                // The date button shows today's date in dd-MMM-yyyy; tapping it opens the
                // calendar.
                app.TapText(DateTime.Now.ToString("dd-MMM-yyyy"));
                Tap(app, day);
                app.WaitForPage<StudentAttendance>();
                // After the tap, the date button carries the picked day instead of today.
                Assert.NotNull(app.Find<Button>(b => b.Text == day.ToString("dd-MMM-yyyy")));
                // The first row holds the child's name, then the text DayText expects: "Holiday"
                // on a holiday, otherwise the mark of that day.
                Assert.Equal(new[] { "Aarav Sharma", DayText(Aarav, day) }, Rows(app)[0]);

                Picker months = app.Find<Picker>();
                // Another month is chosen, preferring one with holidays or marks (true sorts
                // before false when descending), then the one nearest the day. For example, with
                // the day on the 15th of a March and both February and April marked, February 1 is
                // 42 days away and April 1 is 17, so April is chosen.
                DateTime other = months.Items.Select(Month).Where(m => m != FirstOfMonth(day))
                    .OrderByDescending(m => Expected(Aarav, m, true).Length > 0).ThenBy(m => Math.Abs((m - day).TotalDays)).First();
                // The day's own month is checked first, then the other one, returning to
                // StudentAttendance after each.
                foreach (DateTime month in new[] { FirstOfMonth(day), other })
                {
                    // The picker item is chosen by its invariant "MMM yyyy" text, the same format
                    // that Month parses.
                    app.Pick(months, month.ToString("MMM yyyy", CultureInfo.InvariantCulture));
                    // The row's first button opens the month's calendar; it is pressed on the main
                    // thread because RowButton walks the page's views.
                    app.OnMain(() => RowButton(app.Activity.CurrentPage, 0).SendClicked());
                    app.WaitForPage<StudAttenShowPop>();
                    // The calendar opens on the picked month, whatever day StartDate falls on.
                    Assert.Equal(month, FirstOfMonth(app.Find<Calendar>().StartDate));
                    Assert.Equal(Expected(Aarav, month, true), CalendarMarks(app, month));
                    app.TapTo<StudentAttendance>("backbtn.png");
                }
            }
        }

        [Fact]
        public void SchoolAttendanceAsksForAMonthEvenOnASecondVisit()
        {
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                Page dashboard = app.CurrentPage;
                app.TapTo<StudentAttendance>("attendenceicon.png");
                app.TapTo<Dashboard>("backbtn.png");
                Assert.Same(dashboard, app.CurrentPage);                // back pops to the Dashboard that opened the page
                app.TapTo<StudentAttendance>("attendenceicon.png");

                // No month is picked on this second visit, so pressing the row button must ask for
                // one instead of opening the calendar.
                app.OnMain(() => RowButton(app.Activity.CurrentPage, 0).SendClicked());

                app.WaitForOutput("[alert] Attendance: Please select a Month  [Ok]");
                Assert.IsType<StudentAttendance>(app.CurrentPage);
                // Counted over the whole session's output, so the alert must appear exactly once,
                // not once per visit.
                Assert.Single(Regex.Matches(app.Output, "Please select a Month"));
            }
        }

        [Fact]
        public void AttendanceCalendarRefusesAHoliday()
        {
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<StudentAttendance>("attendenceicon.png");
                string today = DateTime.Now.ToString("dd-MMM-yyyy");
                app.TapText(today);
                Calendar calendar = app.Find<Calendar>();
                Rec holiday;
                // The first holiday of the child's class that lies between the calendar's MinDate
                // and MaxDate, so that it can be tapped; First throws if there is none.
                lock (Db.Gate)
                    holiday = Db.Holidays(Db.Stu(Aarav).standard).First(h => Db.Day(h.date, h.school) >= calendar.MinDate && Db.Day(h.date, h.school) <= calendar.MaxDate);

                Tap(app, Db.Day(holiday.date, holiday.school));

                app.WaitForOutput("[alert] Holiday: " + holiday.name + " [Ok]");
                // After the alert, the calendar popup stays open rather than returning to the
                // attendance page.
                Assert.IsType<StudentCalanderPopUp>(app.CurrentPage);
                app.TapTo<StudentAttendance>("backbtn.png");
                // Back from a refused holiday leaves the date button on today.
                Assert.NotNull(app.Find<Button>(b => b.Text == today));
            }
        }

        [Fact]
        public void CollegeAttendanceShowsTheLecturesOfASubjectAndMonth()
        {
            using (AppSession app = SignIn.AsParent("Neha Sharma", College))
            {
                app.TapTo<CollegeStudentAttendance>("attendenceicon.png");
                Att lecture;
                string subject;
                lock (Db.Gate)
                {
                    // The latest lecture with a subject (sub not 0) that marks Neha on a day that
                    // is not a holiday; Last throws if there is none.
                    lecture = Db.Atts.Where(a => a.sub != 0 && a.marks.ContainsKey(Neha) && !Db.IsHoliday(a.std, a.day)).OrderBy(a => a.day).Last();
                    subject = Db.Get("subjects", lecture.sub).name;
                }
                app.TapText(DateTime.Now.ToString("dd-MMM-yyyy"));                 // the date button opens the calendar
                Tap(app, lecture.day);
                // Find throws until the button exists, and WaitUntil counts that as not yet, so
                // the wait ends once the button shows the picked day.
                app.WaitUntil(() => app.Find<Button>(b => b.Text == lecture.day.ToString("dd-MMM-yyyy")) != null, "the date picked");

                // The subject is picked before the month; the month pick shows the list.
                app.Pick(app.Find<Picker>(p => p.Title == "Select Subject"), subject);
                app.Pick(app.Find<Picker>(p => p.Title == "Select Month"), lecture.day.ToString("MMM yyyy", CultureInfo.InvariantCulture));

                string[][] expected;
                // Every lecture of that subject and month that marks Neha, ordered by day and then
                // time, as date, time and mark text, in the same order the rows must have.
                lock (Db.Gate)
                    expected = Db.Atts.Where(a => a.sub == lecture.sub && a.marks.ContainsKey(Neha) && a.day.Month == lecture.day.Month && a.day.Year == lecture.day.Year)
                        .OrderBy(a => a.day).ThenBy(a => a.time).Select(a => new[] { Db.Dash(a.day), a.time, Db.Text(Db.Code(a.marks[Neha])) }).ToArray();
                Assert.Equal(expected, Rows(app));
            }
        }

        [Fact]
        public void CollegeAttendanceAsksForASubjectFirst()
        {
            using (AppSession app = SignIn.AsParent("Neha Sharma", College))
            {
                app.TapTo<CollegeStudentAttendance>("attendenceicon.png");

                // Only a month is picked, with no subject, which must raise the alert instead of
                // filling the list.
                app.Pick(app.Find<Picker>(p => p.Title == "Select Month"), DateTime.Today.ToString("MMM yyyy", CultureInfo.InvariantCulture));

                app.WaitForOutput("[alert] Attendance: Please select a Subject  [Ok]");
                // No list may be visible after the refusal.
                Assert.False(app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<ListView>().Any(l => l.IsVisible)));
            }
        }

        [Fact]
        public void HolidaysShowTheMonthsHolidaysWithTheirNames()
        {
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<Holidays>("holidays.png");
                Picker months = app.Find<Picker>();
                // OrderBy puts false before true, so the current and later months come first in
                // picker order, then earlier ones, and the first with any holiday wins. For
                // example, with today in March and items January to December, March to December
                // are tried before January and February.
                DateTime month = months.Items.Select(Month).OrderBy(m => m < FirstOfMonth(DateTime.Today))
                    .First(m => Expected(Aarav, m, false).Length > 0);

                app.Pick(months, month.ToString("MMM yyyy", CultureInfo.InvariantCulture));
                // Picking a month on this page opens the calendar directly, with no row button.
                app.WaitForPage<StudAttenShowPop>();

                (DateTime day, string mark)[] holidays = Expected(Aarav, month, false);
                Assert.Equal(holidays, CalendarMarks(app, month));
                string name;
                lock (Db.Gate)
                    name = Db.Holidays(Db.Stu(Aarav).standard).First(h => Db.Day(h.date, h.school) == holidays[0].day).name;
                Tap(app, holidays[0].day);
                app.WaitForOutput("[alert] Holiday: " + name + " [Ok]");
                app.TapTo<Holidays>("backbtn.png");
            }
        }

        [Fact]
        public void ScoreImageIsTheChildsFileOnTheServer()
        {
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<Scores>("scores.png");
                string file;
                lock (Db.Gate)
                    file = Db.L("scores").Last(x => x.standard == Db.Stu(Aarav).standard).file;

                Image image = app.Find<Image>(i => i.Source is UriImageSource);
                // The image's source is SERVER_URL followed by the file, with nothing trimmed.
                Assert.Equal(Constants.SERVER_URL + file, ((UriImageSource)image.Source).Uri.ToString());
                // Tapping the image opens ImagePreview on the same address.
                app.Tap(image);
                Assert.Equal(Constants.SERVER_URL + file, Preview(app));
            }
        }

        [Fact]
        public void TimeTableImageIsTheChildsFileOnTheServer()
        {
            using (AppSession app = SignIn.AsParent("Neha Sharma", College))
            {
                app.TapTo<TimeTable>("timetable.png");
                string file;
                lock (Db.Gate)
                    file = Db.L("timetables").Last(x => x.standard == Db.Stu(Neha).standard).file;

                // The image is found by the exact address of Neha's class's latest timetable, so
                // the tap fails if the page shows another file.
                app.Tap(app.Find<Image>(i => i.Source is UriImageSource u && u.Uri.ToString() == Constants.SERVER_URL + file));
                Assert.Equal(Constants.SERVER_URL + file, Preview(app));
            }
        }

        [Fact]
        public void EventsListTheSchoolsEventsAndOpenOne()
        {
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<Events>("events.png");
                Rec[] events;
                lock (Db.Gate)
                    events = Db.L("events").Where(e => e.school == 1).OrderBy(e => Db.Day(e.date, e.school)).ToArray();
                // Each row reads name, dashed date and link, with an empty link text when the
                // event has no url.
                Assert.Equal(events.Select(e => new[] { e.name, Db.Dash(Db.Day(e.date, e.school)), e.url == "" ? "" : Server + e.url }), Rows(app));

                Rec linked = events.First(e => e.url != "");
                // The row index equals the event's index, because the assertion above has already
                // shown that the rows follow this order.
                Open(app, Array.IndexOf(events, linked));
                app.WaitForPage<EventDescription>();

                Assert.Equal(new[] { "Event Description", "Event Name :" + linked.name, "Event Date :" + Db.Dash(Db.Day(linked.date, linked.school)),
                    "Events Description :" + linked.msg, "Link:-" + Server + linked.url }, Labels(app));
                // The description page shows only the school logo image.
                Assert.Equal(new[] { Constants.SERVER_URL + "gvs_logo.png" }, Uris(app));
            }
        }

        [Fact]
        public void KnowledgeListsTheSchoolsArticlesNewestFirstAndOpensOne()
        {
            using (AppSession app = SignIn.AsParent("Neha Sharma", College))
            {
                app.TapTo<ParentKnowledge>("knowledge.png");
                Rec[] articles;
                // Articles of school 2, newest day first, and by higher id when days are equal.
                lock (Db.Gate)
                    articles = Db.L("knowledge").Where(k => k.school == 2).OrderByDescending(k => Db.Day(k.date, k.school)).ThenByDescending(k => k.id).ToArray();
                // Only the first text of each row, the title, is compared.
                Assert.Equal(articles.Select(k => k.title), Rows(app).Select(r => r[0]));

                Rec linked = articles.First(k => k.id <= 4 && k.url != "");            // one of the school's own, with a link
                Open(app, Array.IndexOf(articles, linked));
                app.WaitForPage<KnowledgeDescription>();

                // The page ends with a label holding two spaces.
                Assert.Equal(new[] { "Knowledge", "Title:-" + linked.title, "Message:-" + linked.msg, "Link:-" + Server + linked.url, "  " }, Labels(app));
            }
        }

        [Fact]
        public void TeacherNotificationsForTheChildOpenInFull()
        {
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<Notification>("notification.png");
                Rec[] notes;
                lock (Db.Gate)
                    notes = Db.L("teacher_notes").Where(n => n.to.Contains(Aarav)).ToArray();
                // Both sides are sorted before comparing, so the list's order is not part of the
                // check.
                Assert.Equal(notes.Select(n => n.msg).OrderBy(m => m), Rows(app).Select(r => r[0]).OrderBy(m => m));

                Rec linked = notes.First(n => n.id == 2);                          // sent to Aarav alone, with a link
                // The row is found by its message text, because the list's order is not known.
                Open(app, Rows(app).ToList().FindIndex(r => r[0] == linked.msg));
                app.WaitForPage<ParentNotificationDesc>();

                // "Mesage" is spelled as the page writes it.
                Assert.Equal(new[] { "Notification", "Mesage:-" + linked.msg, "Date:-" + Db.Stamp(linked),
                    "Teacher Name:-" + Db.Get("teachers", linked.by).name, "Link:-" + Server + linked.url }, Labels(app));
            }
        }

        [Fact]
        public void AssignmentsOpenWithTheirLinkAndImages()
        {
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<Assignment>("assignment.png");
                Rec[] assignments;
                lock (Db.Gate)
                    assignments = Db.L("assignments").Where(a => a.to.Contains(Aarav)).ToArray();
                Assert.Equal(assignments.Select(a => a.title).OrderBy(t => t), Rows(app).Select(r => r[0]).OrderBy(t => t));

                foreach (Rec assignment in assignments.Where(a => a.id <= 2).OrderByDescending(a => a.id))   // one with a link, then one with an image
                {
                    // The row is looked up by title, since list order is not fixed.
                    Open(app, Rows(app).ToList().FindIndex(r => r[0] == assignment.title));
                    app.WaitForPage<AssignmentDescription>();
                    var expected = new List<string> { "Assignment ", "Title:-" + assignment.title, "Date:-" + Db.Stamp(assignment), "Teacher Name:-" + Db.Get("teachers", assignment.by).name };
                    if (assignment.url != "")
                        expected.Add("Link:-" + Server + assignment.url);
                    Assert.Equal(expected, Labels(app));
                    Assert.Equal(assignment.images.Select(i => Constants.SERVER_URL + i), Uris(app));
                    // Only after an assignment without images does the test go back; the last one
                    // opened, id 1, stays open so its image can be tapped below.
                    if (assignment.images.Count == 0)
                        app.TapTo<Assignment>("backbtn.png");
                }
                app.Tap(app.Find<Image>(i => i.Source is UriImageSource));
                // The preview shows that assignment's first image.
                Assert.Equal(Constants.SERVER_URL + "assignment_1.png", Preview(app));
            }
        }

        [Fact]
        public void PrincipalNoticeOpenedIsReadAndTheUnreadCountFallsByOne()
        {
            using (AppSession app = SignIn.AsParent("Sara Sharma"))
            {
                // Counted before the notice is opened; the sign-in alert must already state this
                // number.
                int before = Unread(Sara);
                Assert.Contains("[alert] Notification: You have " + before + " unread notification from Principals Office [OK]", app.Output);
                app.TapTo<NotificationFromPrincipal>("bell.png");
                Rec[] notices;
                lock (Db.Gate)
                    notices = Db.L("notices").Where(n => n.school == 1 && (n.target == "All" || n.target == "Parent" && n.to.Contains(Db.Stu(Sara).standard)))
                        .OrderByDescending(n => Db.Day(n.date, n.school)).ThenByDescending(n => n.id).ToArray();
                // The rows are kept to show below that reading a notice leaves the list unchanged.
                string[][] rows = Rows(app);
                Assert.Equal(notices.Select(n => n.title), rows.Select(r => r[0]));

                Rec notice = notices.First(n => n.id == 1);                        // to everyone, with an image
                Open(app, Array.IndexOf(notices, notice));
                app.WaitForPage<NotificationDescription>();
                // Subset, since the page may show labels besides these three.
                Assert.Subset(new HashSet<string>(Labels(app)), new HashSet<string> { "Title:-" + notice.title, "Message:-" + notice.msg, "Created Date:-" + Db.Stamp(notice) });
                Assert.Equal(notice.images.Select(i => Constants.SERVER_URL + i), Uris(app));
                app.Tap(app.Find<Image>(i => i.Source is UriImageSource));
                Assert.Equal(Constants.SERVER_URL + notice.images[0], Preview(app));

                // Back through the notice to the list, the Dashboard and, by Switch Student, Welcome's count.
                app.TapTo<NotificationDescription>("backbtn.png");
                app.TapTo<NotificationFromPrincipal>("backbtn.png");
                Assert.Equal(rows, Rows(app));
                app.TapTo<Dashboard>("backbtn.png");
                // Alerts seen so far, to check below that no new one appears when the count
                // reaches zero.
                int alerts = Regex.Matches(app.Output, "unread notification").Count;
                // refresh.png leads back to SchoolSelect; choosing the school and child again
                // reaches Welcome, which reports the unread count anew.
                app.TapTo<SchoolSelect>("refresh.png");
                app.PickSchool("Green Valley School");
                app.WaitForPage<StudentSelection>();
                // The picker's items load after the page shows, so the test waits for Sara before
                // picking her.
                app.WaitUntil(() => app.Find<Picker>().Items.Contains("Sara Sharma"), "the child");
                app.Pick(app.Find<Picker>(), "Sara Sharma");
                app.WaitForPage<Welcome>();
                app.TapTo<Dashboard>("cont.png");

                // The opened notice now counts as read, so one fewer remains unread.
                Assert.Equal(before - 1, Unread(Sara));
                // When the last unread notice was read, no alert is expected, so the number of
                // alerts must stay the same.
                if (before > 1)
                    app.WaitForOutput("[alert] Notification: You have " + (before - 1) + " unread notification from Principals Office [OK]");
                else
                    Assert.Equal(alerts, Regex.Matches(app.Output, "unread notification").Count);
            }
        }

        // ---- what the server holds ----

        /// <summary>Holidays (and, with attendance, the child's marks) of a month, as (day, mark), in order.</summary>
        static (DateTime day, string mark)[] Expected(int child, DateTime month, bool attendance)
        {
            // Holidays and marks are both read inside the same lock.
            lock (Db.Gate)
            {
                Rec s = Db.Stu(child);
                // Each holiday of the child's class becomes (its day, its status).
                var days = Db.Holidays(s.standard).Select(h => (day: Db.Day(h.date, h.school), mark: h.status));
                // With attendance, the day-level marks (sub 0) that include the child are added as
                // coded marks.
                if (attendance)
                    days = days.Concat(Db.Atts.Where(a => a.sub == 0 && a.marks.ContainsKey(child)).Select(a => (day: a.day, mark: Db.Code(a.marks[child]))));
                // Sorted by day, then mark, the same order CalendarMarks uses, so the arrays
                // compare element by element; a day that is both a holiday and marked yields two
                // entries.
                return days.Where(d => FirstOfMonth(d.day) == month).OrderBy(d => d.day).ThenBy(d => d.mark).ToArray();
            }
        }

        /// <summary>The last school day up to today, within the academic year, on which the child's class took attendance.</summary>
        static DateTime LastMarkedDay(int child)
        {
            lock (Db.Gate)
            {
                Rec s = Db.Stu(child);
                // Max throws when no such day exists, failing the test early.
                return Db.Atts.Where(a => a.sub == 0 && a.marks.ContainsKey(child) && a.day <= DateTime.Today
                    && a.day >= Db.Year(Db.SchoolOf(s)).start && !Db.IsHoliday(s.standard, a.day)).Max(a => a.day);
            }
        }

        /// <summary>The child's attendance of a day as the row's button says it.</summary>
        static string DayText(int child, DateTime day)
        {
            // A holiday takes precedence over any mark; when no day-level attendance marks the
            // child, null is passed on to Code.
            lock (Db.Gate)
                return Db.IsHoliday(Db.Stu(child).standard, day) ? "Holiday"
                    : Db.Text(Db.Code(Db.Atts.FirstOrDefault(a => a.day == day && a.sub == 0 && a.marks.ContainsKey(child))?.marks[child]));
        }

        /// <summary>
        /// Notices of the child's school sent to all, or to parents of the child's class, whose key
        /// "Parent|" + id + "|" + child is not in Read; for notice 3 and child 106 the key is
        /// "Parent|3|106".
        /// </summary>
        static int Unread(int child)
        {
            lock (Db.Gate)
            {
                Rec s = Db.Stu(child);
                return Db.L("notices").Count(n => n.school == Db.SchoolOf(s) && (n.target == "All" || n.target == "Parent" && n.to.Contains(s.standard))
                    && !Db.Read.Contains("Parent|" + n.id + "|" + child));
            }
        }

        /// <summary>
        /// Drops day and time, so any date in a month compares equal to the month's first day.
        /// </summary>
        static DateTime FirstOfMonth(DateTime d) => new DateTime(d.Year, d.Month, 1);

        /// <summary>
        /// Parses a picker item written as three-letter month, space, four-digit year.
        /// </summary>
        static DateTime Month(string monthYear) => DateTime.ParseExact(monthYear, "MMM yyyy", CultureInfo.InvariantCulture);

        // ---- what the page shows ----

        /// <summary>The texts of each row of the visible list (its labels and buttons).</summary>
        static string[][] Rows(AppSession app) => app.OnMain(() => VisibleList(app.Activity.CurrentPage).TemplatedItems
            .Select(c => ((ViewCell)c).View.Descendants().Select(v => v is Label l ? l.Text : v is Button b ? b.Text : null).Where(t => t != null).ToArray()).ToArray());

        /// <summary>Selects a row of the visible list, as a tap on it does.</summary>
        static void Open(AppSession app, int row) => app.OnMain(() =>
        {
            ListView list = VisibleList(app.Activity.CurrentPage);
            // Setting SelectedItem to the row's BindingContext selects the same item a tap on that
            // row would.
            list.SelectedItem = list.TemplatedItems[row].BindingContext;
        });

        /// <summary>
        /// Pages may hold hidden lists; the first visible one is used, and First throws when none
        /// is visible.
        /// </summary>
        static ListView VisibleList(Page page) => page.Descendants().OfType<ListView>().First(l => l.IsVisible);

        /// <summary>
        /// The first button within the row's cell.
        /// </summary>
        static Button RowButton(Page page, int row) => ((ViewCell)VisibleList(page).TemplatedItems[row]).View.Descendants().OfType<Button>().First();

        static void Tap(AppSession app, DateTime day)
        {
            // The calendar is found first, then its date is tapped on the main thread.
            Calendar calendar = app.Find<Calendar>();
            app.OnMain(() => calendar.TapDate(day));
        }

        static string Preview(AppSession app)
        {
            // Waits for the preview page, then reads the address of its ZoomImage.
            app.WaitForPage<ImagePreview>();
            return ((UriImageSource)app.Find<ZoomImage>().Source).Uri.ToString();
        }

        /// <summary>
        /// All label texts of the page, in the order Descendants returns them.
        /// </summary>
        static string[] Labels(AppSession app) => app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<Label>().Select(l => l.Text).ToArray());

        static string[] Uris(AppSession app) => app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<Image>()
            .Select(i => i.Source).OfType<UriImageSource>().Select(u => u.Uri.ToString()).ToArray());

        /// <summary>The calendar's coloured days of a month, as (day, mark), in order.</summary>
        static (DateTime day, string mark)[] CalendarMarks(AppSession app, DateTime month)
        {
            // The calendar is found first; its special dates are then read on the main thread.
            Calendar calendar = app.Find<Calendar>();
            // Only dates within the month are kept, and each colour is looked up in Marks, which
            // throws for a colour it does not list.
            return app.OnMain(() => calendar.SpecialDates.Where(d => FirstOfMonth(d.Date) == month)
                .Select(d => (day: d.Date, mark: Marks[d.BackgroundColor])).OrderBy(d => d.day).ThenBy(d => d.mark).ToArray());
        }
    }
}
