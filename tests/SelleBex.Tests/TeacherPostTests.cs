/*
 * Runs UI tests that sign in as a teacher, post notifications and assignments, and then check the
 * result in the database, in the archive list and in a parent's session. Every step runs through
 * AppSession: pickers are set by item text, labels and buttons are tapped, and each page change is
 * awaited before the next lookup. Helpers pick a class and students, and build a temporary picture
 * folder that the app's gallery reads through an environment variable. The ListRows extensions
 * read a ListView's cells as arrays of label texts and select a row by its text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using SchoolServer;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace SelleBex.Tests
{
    /// <summary>Jobs 29–32: a teacher posts a notification or an assignment to Green Valley 1st A/B, and reads them back.</summary>
    public class TeacherPostTests
    {
        [Fact]
        public void ANotificationWithALinkReachesThePickedStudentsParents()
        {
            // The GUID suffix makes the text unique on every run, so Single and TapRow by text
            // match this post only and never an older one.
            string text = "Bring a leaf for the nature table " + Guid.NewGuid().ToString("N");
            string link;
            using (AppSession app = SignIn.AsTeacher())
            {
                app.TapTo<TeacherNotificationPost>("notification.png");
                PickClass(app, "1st", "A");
                app.TapText("Url");
                // The expected link is built from the test server's base URL; the preview, the
                // parent's list and the detail page must all show this same string for the row
                // tapped next.
                link = SchoolServerForTests.Url + "links/reading-list";
                app.TapRow("Reading list for class 1 and 2");
                // Selecting a link row should return to the post page; waiting first makes
                // Find<Editor> search that page and not the link list.
                app.WaitForPage<TeacherNotificationPost>();
                Editor editor = app.Find<Editor>();
                // The Editor is changed inside OnMain because Xamarin.Forms views are updated on
                // the main thread.
                app.OnMain(() => editor.Text = text);
                PickStudents(app, "Aarav Sharma");

                app.TapText("Preview");
                app.WaitForPage<AssignmentImagePreview>();
                Assert.Equal("Link : " + link, app.Find<Label>(l => l.Text.StartsWith("Link")).Text);
                app.TapText("Stu-List");
                app.WaitForPage<PreviewStudListPopUp>();
                Assert.Equal(new[] { "Aarav Sharma" }, app.Rows().Select(r => r[0]));
                // Each back tap waits for the page before it, so the second tap hits the preview's
                // button and not the popup's.
                app.TapText("backbtn.png");
                app.WaitForPage<AssignmentImagePreview>();
                app.TapText("backbtn.png");
                app.WaitForPage<TeacherNotificationPost>();

                app.TapText("send.png");
                app.WaitForOutput("[alert] Notification: Notification Sent Successfully");
            }
            // This runs after the teacher session is disposed. Single also fails if the message
            // was stored more than once.
            Assert.Equal(new[] { 101 }, Db.L("teacher_notes").Single(n => n.msg == text).to);
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<Notification>("notification.png");
                // Contains checks whole label texts, so the row must hold a label exactly equal to
                // the message and one exactly equal to the link.
                Assert.Contains(app.Rows(), r => r.Contains(text) && r.Contains("Anita Rao") && r.Contains(link));
                app.TapRow(text);
                app.WaitForPage<ParentNotificationDesc>();
                Assert.Equal("Mesage:-" + text, app.Find<Label>(l => l.Text.StartsWith("Mesage")).Text);
                Assert.Equal("Link:-" + link, app.Find<Label>(l => l.Text.StartsWith("Link")).Text);
            }
        }

        [Fact]
        public void TheNotificationArchiveShowsWhatTheTeacherSentNewestFirstAndToWhom()
        {
            string text = "Sports shoes on Monday " + Guid.NewGuid().ToString("N");
            using (AppSession app = SignIn.AsTeacher())
            {
                app.TapTo<TeacherNotificationPost>("notification.png");
                PickClass(app, "1st", "B");
                Editor editor = app.Find<Editor>();
                app.OnMain(() => editor.Text = text);
                // "Select All" addresses the whole division, which is why the student list checked
                // below holds two names.
                app.Pick(app.Find<Picker>(p => p.Title == "Select Child"), "Select All");
                app.TapText("send.png");
                app.WaitForOutput("[alert] Notification: Notification Sent Successfully");

                app.TapTo<Notification>("Archives");
                // The expected order comes from the data: newest day first, then higher id first
                // within a day. The query is lazy and runs when Assert.Equal enumerates it.
                var sent = Db.L("teacher_notes").Where(n => n.by == 1).OrderByDescending(n => Db.Day(n.date, n.school)).ThenByDescending(n => n.id).Select(n => n.msg);
                Assert.Equal(sent, app.Rows().Select(r => r[0]));
                // The new note must be first, because it falls on the latest day and has the
                // highest id.
                Assert.Equal(text, app.Rows()[0][0]);
                app.TapRow(text);
                app.WaitForPage<ParentNotificationDesc>();
                Assert.Equal("Mesage:-" + text, app.Find<Label>(l => l.Text.StartsWith("Mesage")).Text);
                app.TapText("Student List");
                app.WaitForPage<PreviewStudListPopUp>();
                Assert.Equal(new[] { "Meera Joshi", "Rohan Gupta" }, app.Rows().Select(r => r[0]));
            }
        }

        [Fact]
        public void AnAssignmentWithGalleryImagesReachesTheParentWithImagesFromTheServer()
        {
            string text = "Colour the two pictures " + Guid.NewGuid().ToString("N");
            string gallery = Gallery(2);
            // ToList reads every file now, before the finally block deletes the folder. Ordinal
            // order puts picture0 before picture1, which is the same order as the indexes.
            var photos = Directory.GetFiles(gallery).OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllBytes).ToList();
            try
            {
                using (AppSession app = SignIn.AsTeacher())
                {
                    app.TapTo<TeacherAssignmentPost>("assignment.png");
                    PickClass(app, "1st", "A");
                    app.TapText("Gallery");
                    // This line of output shows that the gallery read both pictures from the
                    // folder named in SELLEBEX_GALLERY.
                    app.WaitForOutput("[gallery] picked 2 image(s)");
                    Editor editor = app.Find<Editor>();
                    app.OnMain(() => editor.Text = text);
                    app.Pick(app.Find<Picker>(p => p.Title == "Select Child"), "Select All");
                    app.TapText("send.png");
                    // Waiting only for the prefix lets any assignment alert end the wait, and the
                    // Contains then fails on a different message instead of timing out.
                    app.WaitForOutput("[alert] Assignment: ");
                    Assert.Contains("[alert] Assignment: Assignment Saved Successfully", app.Output);
                }
            }
            finally
            {
                // The finally block clears the variable and deletes the folder even when an
                // assertion fails, so the next session never sees leftover pictures.
                DropGallery(gallery);
            }
            using (AppSession app = SignIn.AsParent("Aarav Sharma"))
            {
                app.TapTo<Assignment>("assignment.png");
                app.TapRow(text);
                AssignmentDescription page = app.WaitForPage<AssignmentDescription>();
                Assert.Equal("Title:-" + text, app.Find<Label>(l => l.Text.StartsWith("Title")).Text);
                // Only tappable images with a URI source are counted; their download order must
                // match the file order.
                var uris = app.OnMain(() => page.Descendants().OfType<Image>().Where(i => i.GestureRecognizers.Count > 0)
                    .Select(i => i.Source).OfType<UriImageSource>().Select(u => u.Uri).ToList());
                using (var http = new HttpClient())
                    Assert.Equal(photos, uris.Select(u => http.GetByteArrayAsync(u).Result));
            }
        }

        [Fact]
        public void TheAssignmentArchiveShowsWhatTheTeacherPostedNewestFirstWithItsLinkAndStudents()
        {
            string text = "Read pages 4 to 6 " + Guid.NewGuid().ToString("N");
            using (AppSession app = SignIn.AsTeacher())
            {
                string link = SchoolServerForTests.Url + "links/maths-practice";
                app.TapTo<TeacherAssignmentPost>("assignment.png");
                PickClass(app, "1st", "B");
                app.TapText("Url");
                app.TapRow("Maths practice sheets");
                app.WaitForPage<TeacherAssignmentPost>();
                Editor editor = app.Find<Editor>();
                app.OnMain(() => editor.Text = text);
                PickStudents(app, "Meera Joshi");
                app.TapText("send.png");
                app.WaitForOutput("[alert] Assignment: Assignment Saved Successfully");

                app.TapTo<Assignment>("Archives");
                var posted = Db.L("assignments").Where(a => a.by == 1).OrderByDescending(a => Db.Day(a.date, a.school)).ThenByDescending(a => a.id).Select(a => a.title);
                Assert.Equal(posted, app.Rows().Select(r => r[0]));
                string[] newest = app.Rows()[0];
                Assert.Equal(text, newest[0]);
                Assert.Contains("Anita Rao", newest);
                Assert.Contains(link, newest);
                app.TapRow(text);
                app.WaitForPage<AssignmentDescription>();
                Assert.Equal("Title:-" + text, app.Find<Label>(l => l.Text.StartsWith("Title")).Text);
                Assert.Equal("Link:-" + link, app.Find<Label>(l => l.Text.StartsWith("Link")).Text);
                app.TapText("Student List");
                app.WaitForPage<PreviewStudListPopUp>();
                Assert.Equal(new[] { "Meera Joshi" }, app.Rows().Select(r => r[0]));
            }
        }

        [Fact]
        public void MoreThanFiveGalleryImagesAreRefused()
        {
            // Six pictures is one more than the limit, so the picker refuses them and the post has
            // no images when Send is tapped.
            string gallery = Gallery(6);
            try
            {
                using (AppSession app = SignIn.AsTeacher())
                {
                    app.TapTo<TeacherAssignmentPost>("assignment.png");
                    PickClass(app, "1st", "B");
                    app.TapText("Gallery");
                    app.WaitForOutput("[toast] You have selected more than five images");
                    Editor editor = app.Find<Editor>();
                    app.OnMain(() => editor.Text = "Six pictures are too many");
                    app.Pick(app.Find<Picker>(p => p.Title == "Select Child"), "Select All");
                    app.TapText("send.png");
                    app.WaitForOutput("[alert] Notification: Please Select Images [OK]");
                }
            }
            finally
            {
                DropGallery(gallery);
            }
        }

        [Fact]
        public void ANotificationWithoutTextIsRefused()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                app.TapTo<TeacherNotificationPost>("notification.png");
                PickClass(app, "1st", "B");
                app.Pick(app.Find<Picker>(p => p.Title == "Select Child"), "Select All");
                app.TapText("send.png");
                app.WaitForOutput("[alert] Notification: ");
                // Same pattern as the assignment alert: wait on the prefix, then check the full
                // text.
                Assert.Contains("[alert] Notification: Please fill all details [OK]", app.Output);
            }
        }

        /// <summary>A gallery (SELLEBEX_GALLERY) of this many small pictures, each of its own colour.</summary>
        static string Gallery(int count)
        {
            // Each call gets a new uniquely named folder, so galleries from different tests never
            // share files.
            string gallery = Directory.CreateTempSubdirectory("sellebex-gallery-").FullName;
            for (int i = 0; i < count; i++)
                using (var bitmap = new SKBitmap(40, 30))
                {
                    // The red channel is 40 × i; with the largest count used here, 6, the highest
                    // value is 200, which fits in a byte. Each picture therefore has its own
                    // colour and distinct bytes.
                    bitmap.Erase(new SKColor((byte)(40 * i), 200, 100));
                    // The names picture0, picture1 and so on sort by index under ordinal order as
                    // long as count stays at 10 or less.
                    File.WriteAllBytes(Path.Combine(gallery, "picture" + i + ".png"), bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
                }
            // The variable belongs to the whole process and is read by the app's gallery, so it
            // must be set before the Gallery button is tapped.
            Environment.SetEnvironmentVariable("SELLEBEX_GALLERY", gallery);
            return gallery;
        }

        static void DropGallery(string gallery)
        {
            // The variable is cleared before the folder is deleted, so nothing is left pointing at
            // a missing path.
            Environment.SetEnvironmentVariable("SELLEBEX_GALLERY", null);
            Directory.Delete(gallery, true);
        }

        static void PickClass(AppSession app, string standard, string division)
        {
            // Each picker is set by its visible item text and found by its title.
            app.Pick(app.Find<Picker>(p => p.Title == "Select Class"), standard);
            app.Pick(app.Find<Picker>(p => p.Title == "Select Division"), division);
        }

        /// <summary>"Multiple Student", then ticks these students in StudListPopUp and confirms.</summary>
        static void PickStudents(AppSession app, params string[] names)
        {
            // Choosing "Multiple Student" opens StudListPopUp, where each named student's row
            // button is tapped once.
            app.Pick(app.Find<Picker>(p => p.Title == "Select Child"), "Multiple Student");
            app.WaitForPage<StudListPopUp>();
            foreach (string name in names)
                app.Tap(app.InRow<Button>(name));
            // The popup page is kept so the wait can end on any change of page; the callers return
            // to different page types.
            Page popup = app.CurrentPage;
            app.TapText("select.png");
            app.WaitUntil(() => app.CurrentPage != popup, "StudListPopUp closed");
        }
    }

    /// <summary>A page's ListView as a person sees it: its rows' texts, and a tap on a row.</summary>
    static class ListRows
    {
        /// <summary>The cells of the current page's list, made as a device makes the rows it shows.</summary>
        static List<ViewCell> Cells(this AppSession app)
        {
            ListView list = app.Find<ListView>();
            // TemplatedItems gives the cells built from the list's ItemTemplate; OfType drops any
            // cell that is not a ViewCell. It is read on the main thread.
            return app.OnMain(() => ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().ToList());
        }

        /// <summary>The texts of each row of the current page's list.</summary>
        public static List<string[]> Rows(this AppSession app) =>
            app.Cells().Select(c => app.OnMain(() => c.View.Descendants().Prepend(c.View).OfType<Label>().Select(l => l.Text).ToArray())).ToList();

        /// <summary>The view of type T in the row of the current page's list that shows this text.</summary>
        public static T InRow<T>(this AppSession app, string text) where T : View =>
            app.Cells().Select(c => app.OnMain(() => c.View.Descendants().Prepend(c.View).ToList()))
                .First(views => views.OfType<Label>().Any(l => l.Text == text)).OfType<T>().First();

        /// <summary>Taps the row of the current page's list that shows this text.</summary>
        public static void TapRow(this AppSession app, string text)
        {
            ListView list = app.Find<ListView>();
            // The row view's BindingContext is the list item behind it; setting SelectedItem on
            // the main thread selects that row as a tap would.
            object row = app.InRow<View>(text).BindingContext;
            app.OnMain(() => list.SelectedItem = row);
        }
    }
}
