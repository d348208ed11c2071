/*
 * Checks what a teacher session sees against the server's in-process data. Each test signs in with
 * SignIn.AsTeacher, opens a page from the dashboard and compares the first value of each row from
 * app.Rows() with records from SchoolServer.Db sorted by Newest. Opening a row then checks the
 * description labels, the link that is written out, or the read entry the server keeps. The
 * transport tests choose class, division and day through the pickers and PickDay's calendar popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SchoolServer;
using XamForms.Controls;
using Xamarin.Forms;
using Xunit;

namespace SelleBex.Tests
{
    /// <summary>Jobs 33–36: what a teacher at Green Valley reads: knowledge, office and principal notifications, transport.</summary>
    public class TeacherNewsTests
    {
        /// <summary>
        /// The signed-in teacher's mobile number, used to find the teacher's record and the read
        /// entry.
        /// </summary>
        const string Mobile = "9100000001";

        [Fact]
        public void KnowledgeListsTheSchoolsArticlesNewestFirstAndOpensOne()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                app.TapTo<ParentKnowledge>("knowledge.png");
                Assert.Equal(Newest(Db.L("knowledge").Where(k => k.school == 1)).Select(k => k.title), app.Rows().Select(r => r[0]));

                // An article with a non-empty url is chosen so that the description shows a Link
                // label.
                Rec article = Db.L("knowledge").First(k => k.school == 1 && k.url != "");
                app.TapRow(article.title);
                app.WaitForPage<KnowledgeDescription>();
                Assert.Equal("Message:-" + article.msg, app.Find<Label>(l => l.Text.StartsWith("Message")).Text);
                // Address turns a link that starts with / into one on the test server, so "/a"
                // becomes SchoolServerForTests.Url followed by "a" because Url ends with a slash;
                // other links are kept as they are.
                Assert.Equal("Link:-" + Address(article.url), app.Find<Label>(l => l.Text.StartsWith("Link")).Text);
            }
        }

        [Fact]
        public void OfficeNotificationsListTheTeachersSchoolsNoticesAndOpenTheirLink()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                app.TapTo<TeacherOfficeNotification>("admin.png");
                // The teacher may belong to several schools, and office notices from each of them
                // are expected.
                var schools = Db.L("teachers").Single(t => t.mobile == Mobile).schools;
                Assert.Equal(Newest(Db.L("office").Where(o => schools.Contains(o.school))).Select(o => o.title), app.Rows().Select(r => r[0]));

                Rec notice = Db.L("office").First(o => o.school == 1 && o.url != "");
                app.TapRow(notice.title);
                // Tapping a notice that has a link is expected to write that address after [uri]
                // to the output instead of opening a page.
                app.WaitForOutput("[uri] " + Address(notice.url));
            }
        }

        [Fact]
        public void PrincipalNotificationsListThoseToAllAndToThisTeacherAndOpenOne()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                app.TapTo<NotificationFromPrincipal>("bell.png");
                // Notices to All and notices to Teacher whose to list holds 1 are both expected,
                // in one newest-first list.
                var mine = Newest(Db.L("notices").Where(n => n.school == 1 && (n.target == "All" || n.target == "Teacher" && n.to.Contains(1))));
                Assert.Equal(mine.Select(n => n.title), app.Rows().Select(r => r[0]));

                Rec notice = Db.L("notices").First(n => n.school == 1 && n.target == "Teacher" && n.to.Contains(1) && n.url != "");
                app.TapRow(notice.title);
                app.WaitForPage<NotificationDescription>();
                Assert.Equal("Message:-" + notice.msg, app.Find<Label>(l => l.Text.StartsWith("Message")).Text);
                Assert.Equal("Link:-" + Address(notice.url), app.Find<Label>(l => l.Text.StartsWith("Link")).Text);
                // Opening the notice must add a Teacher|id|mobile entry to the server's Db.Read.
                Assert.Contains("Teacher|" + notice.id + "|" + Mobile, Db.Read);
            }
        }

        [Fact]
        public void TransportShowsTheClassForTheChosenDayAndAStudentsBus()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                var (start, _) = Db.Year(1);
                // Takes the most recent of the last 60 days that falls on or after the start of
                // school 1's year and is not a holiday; First throws if no day qualifies.
                DateTime day = Enumerable.Range(1, 60).Select(i => DateTime.Today.AddDays(-i)).First(d => d >= start && !Db.IsHoliday(1, d));
                TransportModule page = app.TapTo<TransportModule>("transport.png");
                app.Pick(app.Find<Picker>(p => p.Title == "Select Class"), "1st");
                app.Pick(app.Find<Picker>(p => p.Title == "Select Division"), "A");
                PickDay(app, day);
                // Waiting for the date button to show the chosen day makes sure the pick took
                // effect before the list is compared.
                app.WaitUntil(() => app.OnMain(() => page.btntodaysDate.Text) == day.ToString("dd-MMM-yyyy"), "the chosen day");
                Assert.Equal(Db.Class(1, 11).Select(s => s.name), app.Rows().Select(r => r[0]));

                app.Tap(app.InRow<Button>("Aarav Sharma"));
                app.WaitForPage<TransportModuleDescription>();
                Rec bus = Db.L("transports").Single(t => t.id == Db.Stu(101).transport);
                // Uses the whole-day record (sub 0) for that day that holds the child; marks is
                // null when there is none, and Db.Code and Db.Text turn it into the expected text.
                var marks = Db.Atts.FirstOrDefault(a => a.day == day && a.sub == 0 && a.marks.ContainsKey(101))?.marks[101];
                var shown = new[] { "Student Name :Aarav Sharma", "Attendance :" + Db.Text(Db.Code(marks)), "Transport Type :Bus",
                    "Title :" + bus.name, "Vehicle No :" + bus.vehicle, "Driver Name :" + bus.driver, "Description : " + bus.description };
                Assert.All(shown, text => app.Find<Label>(l => l.Text == text));
            }
        }

        [Fact]
        public void TransportRefusesAHoliday()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                // The first school-1 holiday whose standards list is empty.
                Rec holiday = Db.L("holidays").First(h => h.school == 1 && h.standards.Count == 0);
                app.TapTo<TransportModule>("transport.png");
                app.Pick(app.Find<Picker>(p => p.Title == "Select Class"), "1st");
                app.Pick(app.Find<Picker>(p => p.Title == "Select Division"), "B");
                // Db.Day converts the holiday's stored date for school 1 into the day tapped on
                // the calendar.
                PickDay(app, Db.Day(holiday.date, 1));
                app.WaitForOutput("[alert] Holiday: " + holiday.name);
                // The refusal leaves the calendar popup as the current page.
                Assert.IsType<StudentCalanderPopUp>(app.CurrentPage);
            }
        }

        /// <summary>Taps the date button and, in StudentCalanderPopUp, this day.</summary>
        static void PickDay(AppSession app, DateTime day)
        {
            // The date button is found by its text, today's date in dd-MMM-yyyy form.
            app.TapText(DateTime.Now.ToString("dd-MMM-yyyy"));
            app.WaitForPage<StudentCalanderPopUp>();
            Calendar calendar = app.Find<Calendar>();
            app.OnMain(() => calendar.TapDate(day));
        }

        /// <summary>
        /// Sorts by day, newest first, and puts the higher id first among records on the same day;
        /// this is the order the pages are expected to list.
        /// </summary>
        static IEnumerable<Rec> Newest(IEnumerable<Rec> records) =>
            records.OrderByDescending(r => Db.Day(r.date, r.school)).ThenByDescending(r => r.id);

        /// <summary>A link of data.json as the server hands it out.</summary>
        static string Address(string url) => url.StartsWith("/") ? SchoolServerForTests.Url + url.Substring(1) : url;
    }
}
