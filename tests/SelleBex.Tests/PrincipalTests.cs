/*
 * Drives the principal's pages end to end. Each test signs in through SignIn.AsPrincipal, taps
 * labels and image files to move between pages, and waits for the alert line or page it expects.
 * Results are then checked in the principal's own archive, in a fresh session as a parent or
 * teacher, or directly in SchoolServer.Db under its lock. The private helpers at the end find list
 * rows by reading a named property through reflection, select them and poll for labels. Both
 * gallery tests create a temporary image folder, then clear SELLEBEX_GALLERY and delete the folder
 * in a finally block.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Http;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace SelleBex.Tests
{
    /// <summary>The principal's jobs: knowledge articles, notifications, thought of the day, transport.</summary>
    public class PrincipalTests
    {
        /// <summary>
        /// Covers an article's whole path: it is written, given a link from UrlList, previewed and
        /// saved. It must then appear in the principal's archive and in the knowledge list of a
        /// parent session and of a teacher session.
        /// </summary>
        [Fact]
        public void AKnowledgeArticleWithALinkIsArchivedAndReadByParentsAndTeachers()
        {
            // The random suffix keeps the title apart from articles left by earlier runs, so
            // Choose finds this run's row; link is set in the first session and read in the later
            // ones.
            string title = Unique("Article"), link;
            using (AppSession app = SignIn.AsPrincipal())
            {
                app.TapTo<PrincipalKnowledgePost>("icon0001.png");
                Fill(app, title, "Read together every evening.");
                // PickLink returns the url field of the chosen UrlList row, which the preview and
                // description pages must show after their own prefixes.
                link = PickLink(app, "Reading list for class 1 and 2");
                app.TapTo<NotificationImagePreview>("Preview");
                AssertShows(app, "Link : " + link);
                app.TapTo<PrincipalKnowledgePost>("backbtn.png");
                app.TapText("send.png");
                // Success is judged only by the alert line that appears in the session's output.
                app.WaitForOutput("[alert] Knowledge: Article saved successfully");

                app.TapTo<ParentKnowledge>("Archives");
                Open<KnowledgeDescription>(app, "title", title);
                AssertShows(app, "Title:-" + title, "Message:-Read together every evening.", "Link:-" + link);
            }
            // Each reader gets its own session, started after the principal's session is disposed;
            // both readers must see the same title and link.
            foreach (Func<AppSession> reader in new Func<AppSession>[] { () => SignIn.AsParent("Aarav Sharma"), () => SignIn.AsTeacher() })
                using (AppSession app = reader())
                {
                    app.TapTo<ParentKnowledge>("knowledge.png");
                    Open<KnowledgeDescription>(app, "title", title);
                    AssertShows(app, "Title:-" + title, "Link:-" + link);
                }
        }

        [Fact]
        public void AnArticleWithoutTextIsRefused()
        {
            using (AppSession app = SignIn.AsPrincipal())
            {
                app.TapTo<PrincipalKnowledgePost>("icon0001.png");
                Fill(app, Unique("Article"), "");
                app.TapText("send.png");
                app.WaitForOutput("[alert] Knowledge: Please Fill all details");
            }
        }

        [Fact]
        public void ANotificationToAllWithGalleryImagesReachesAParentWithTheImages()
        {
            // Gallery(2) writes two 80 x 40 images and points SELLEBEX_GALLERY at them, so the
            // Gallery tap picks both without a real picker.
            string title = Unique("Notice"), gallery = Gallery(2);
            try
            {
                using (AppSession app = SignIn.AsPrincipal())
                {
                    app.TapTo<PrincipalSubNotification>("icon0002.png");
                    app.TapTo<PrincipalNotificationPost>("All.png");
                    Fill(app, title, "Sports day photos.");
                    app.TapText("Gallery");
                    app.WaitForOutput("[gallery] picked 2 image(s)");
                    app.TapTo<NotificationImagePreview>("Preview");
                    // Before sending, the preview shows the picked images from local streams, so
                    // counting StreamImageSource images checks that both arrived.
                    Assert.Equal(2, app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<Image>().Count(i => i.Source is StreamImageSource)));
                    app.TapTo<PrincipalNotificationPost>("backbtn.png");
                    app.TapText("send.png");
                    app.WaitForOutput("[alert] Notification: Notification sent successfully");

                    app.TapTo<NotificationFromPrincipal>("Archives");
                    Open<NotificationDescription>(app, "title", title);
                    // After sending, the archive shows the images as server addresses under
                    // /Contents/upload, which is what ImageAddresses keeps.
                    Assert.Equal(2, ImageAddresses(app).Length);
                }
                using (AppSession app = SignIn.AsParent("Aarav Sharma"))
                {
                    app.TapTo<NotificationFromPrincipal>("bell.png");
                    Open<NotificationDescription>(app, "title", title);
                    AssertShows(app, "Title:-" + title, "Message:-Sports day photos.");
                    Uri[] images = ImageAddresses(app);
                    Assert.Equal(2, images.Length);
                    // Downloads each image from the server and decodes it to check the size the
                    // app uploaded.
                    using (var client = new HttpClient())
                        foreach (Uri image in images)
                            using (SKBitmap sent = SKBitmap.Decode(client.GetByteArrayAsync(image).Result))
                                Assert.Equal((20, 10), (sent.Width, sent.Height));   // the picked images, at a quarter of their size
                    // Tapping the first image that has a server address must open ImagePreview
                    // showing one of the same addresses.
                    app.Tap(app.Find<Image>(i => i.Source is UriImageSource));
                    app.WaitForPage<ImagePreview>();
                    Assert.Contains(app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<ZoomImage>().Single().Source as UriImageSource).Uri, images);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so later tests start without the variable and
                // the temporary folder is removed.
                Environment.SetEnvironmentVariable("SELLEBEX_GALLERY", null);
                Directory.Delete(gallery, true);
            }
        }

        [Fact]
        public void ANotificationWithTheUrlOptionButNoLinkIsRefused()
        {
            using (AppSession app = SignIn.AsPrincipal())
            {
                app.TapTo<PrincipalSubNotification>("icon0002.png");
                app.TapTo<PrincipalNotificationPost>("All.png");
                Fill(app, Unique("Notice"), "No link chosen.");
                // Opening UrlList and leaving it by the back button chooses no link, and the send
                // step must refuse that.
                app.TapTo<UrlList>("Url");
                app.TapTo<PrincipalNotificationPost>("backbtn.png");
                app.TapText("send.png");
                app.WaitForOutput("[alert] Notification: Please Select Url");
            }
        }

        [Fact]
        public void ANotificationToOneClassReachesItsParentsOnly()
        {
            string title = Unique("Class notice"), gallery = Gallery(1);
            try
            {
                using (AppSession app = SignIn.AsPrincipal())
                {
                    app.TapTo<PrincipalSubNotification>("icon0002.png");
                    app.TapTo<PrincipalNotificationPostToPT>("Parent.png");
                    Fill(app, title, "Class 1 parents meet on Friday.");
                    app.TapText("Gallery");
                    app.WaitForOutput("[gallery] picked 1 image(s)");
                    // Choosing Multiple Category opens CategoryListPopUp; Tick marks the Std 1st
                    // row and select.png closes the popup.
                    app.Pick(app.Find<Picker>(), "Multiple Category");
                    app.WaitForPage<CategoryListPopUp>();
                    Tick(app, "Std 1st");
                    app.TapTo<PrincipalNotificationPostToPT>("select.png");
                    app.TapTo<NotificationImagePreview>("Preview");
                    app.TapTo<PreviewCategoryListPopUp>("Category List");
                    // Names reads the student_name property of the popup's rows, so the one ticked
                    // class must be the only row listed.
                    Assert.Equal(new[] { "Std 1st" }, Names(app));
                    app.TapTo<NotificationImagePreview>("backbtn.png");
                    app.TapTo<PrincipalNotificationPostToPT>("backbtn.png");
                    app.TapText("send.png");
                    app.WaitForOutput("[alert] Notification: Notification sent successfully");

                    app.TapTo<NotificationFromPrincipal>("Archives");
                    Open<NotificationDescription>(app, "title", title);
                    Assert.Single(ImageAddresses(app));
                    // The archived notice keeps its category list, checked the same way as in the
                    // preview.
                    app.TapTo<PreviewCategoryListPopUp>("Category List");
                    Assert.Equal(new[] { "Std 1st" }, Names(app));
                }
                // The first parent session must see the notice with its one image; the
                // second-standard session below must not list the title at all.
                using (AppSession app = SignIn.AsParent("Aarav Sharma"))
                {
                    app.TapTo<NotificationFromPrincipal>("bell.png");
                    Open<NotificationDescription>(app, "title", title);
                    Assert.Single(ImageAddresses(app));
                }
                using (AppSession app = SignIn.AsParent("Sara Sharma"))   // 2nd standard
                {
                    app.TapTo<NotificationFromPrincipal>("bell.png");
                    ListView list = app.Find<ListView>();
                    // Titles are read from the list's ItemsSource through Field, and the assertion
                    // fails if any of them equals this notice's title.
                    Assert.DoesNotContain(app.OnMain(() => ((IEnumerable)list.ItemsSource).Cast<object>().Select(r => Field(r, "title")).ToList()), t => t == title);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("SELLEBEX_GALLERY", null);
                Directory.Delete(gallery, true);
            }
        }

        [Fact]
        public void ANotificationToChosenTeachersWithNoneChosenIsRefused()
        {
            using (AppSession app = SignIn.AsPrincipal())
            {
                app.TapTo<PrincipalSubNotification>("icon0002.png");
                app.TapTo<PrincipalNotificationPostToPT>("Teacher.png");
                Fill(app, Unique("Staff notice"), "Nobody chosen.");
                // Closing the Multiple Teacher popup with select.png without ticking anyone leaves
                // no teacher chosen, and send must refuse that.
                app.Pick(app.Find<Picker>(), "Multiple Teacher");
                app.WaitForPage<CategoryListPopUp>();
                app.TapTo<PrincipalNotificationPostToPT>("select.png");
                app.TapText("send.png");
                app.WaitForOutput("[alert] Notification: Please Select atleast one Teacher");
            }
        }

        [Fact]
        public void AThoughtOfTheDayIsShared()
        {
            string thought = Unique("Be kind today.");
            using (AppSession app = SignIn.AsPrincipal())
            {
                app.TapTo<PrincipalThoughtPost>("Daily.png");
                Editor editor = app.Find<Editor>();
                app.OnMain(() => editor.Text = thought);
                app.TapText("send.png");
                app.WaitForOutput("[alert] : Thought of the day shared successfully");
                // The server runs on a thread of this process, so its in-memory Thoughts list is
                // read under Db.Gate; the entry must have the exact text and school 1.
                lock (SchoolServer.Db.Gate)
                    Assert.Contains(SchoolServer.Db.Thoughts, t => t.title == thought && t.school == 1);
            }
        }

        [Fact]
        public void AnEmptyThoughtIsRefused()
        {
            using (AppSession app = SignIn.AsPrincipal())
            {
                app.TapTo<PrincipalThoughtPost>("Daily.png");
                app.TapText("send.png");
                app.WaitForOutput("[alert] : Please Fill all details");
            }
        }

        [Fact]
        public void TransportShowsAClassAndAStudentsBusForAnotherDay()
        {
            using (AppSession app = SignIn.AsPrincipal())
            {
                // Starts from yesterday and steps back one day at a time until school 1 has no
                // holiday on that day.
                DateTime day = DateTime.Today.AddDays(-1);
                while (SchoolServer.Db.IsHoliday(1, day))
                    day = day.AddDays(-1);
                TransportModule page = app.TapTo<TransportModule>("trans.png");
                Picker[] pickers = app.OnMain(() => page.Descendants().OfType<Picker>().ToArray());
                app.Pick(pickers[0], "1st");
                app.Pick(pickers[1], "A");
                // With class 1st and division A chosen, the list must match the names from
                // Db.Class(1, 11) in the same order.
                Assert.Equal(SchoolServer.Db.Class(1, 11).Select(s => s.name), Names(app));

                // Remembering the output length lets the wait below search only text written after
                // this point, so the list request from the first load cannot satisfy it.
                int start = app.Output.Length;
                // The date button is labelled with today's date in dd-MMM-yyyy form and opens
                // StudentCalanderPopUp.
                app.Tap(app.Find<Button>(b => b.Text == DateTime.Now.ToString("dd-MMM-yyyy")));
                app.WaitForPage<StudentCalanderPopUp>();
                XamForms.Controls.Calendar calendar = app.Find<XamForms.Controls.Calendar>();
                app.OnMain(() => calendar.TapDate(day));
                app.WaitForPage<TransportModule>();
                // After the popup closes, waits until the page requests the principal's class list
                // again, for the new day.
                app.WaitUntil(() => app.Output.Substring(start).Contains("GetPrStudListClassWise"), "the principal's list again");
                Assert.Equal(SchoolServer.Db.Class(1, 11).Select(s => s.name), Names(app));

                app.OnMain(() =>
                {
                    ListView list = page.Descendants().OfType<ListView>().First();
                    // Finds the named child's index in ItemsSource and sends Clicked to the first
                    // button of the cell at that index in TemplatedItems; both sequences must be
                    // in the same order.
                    int row = list.ItemsSource.Cast<object>().ToList().FindIndex(r => Field(r, "student_name") == "Aarav Sharma");
                    ((ViewCell)list.TemplatedItems[row]).View.Descendants().OfType<Button>().First().SendClicked();
                });
                app.WaitForPage<TransportModuleDescription>();
                // The expected bus is the transports record that the child's transport field names
                // on the server.
                SchoolServer.Rec bus = SchoolServer.Db.Get("transports", SchoolServer.Db.Stu(101).transport);
                // FindAtt returns null when no attendance was taken that day; taken?.marks[101]
                // then passes null to Db.Code, so the expected text is whatever the server gives
                // for no record.
                SchoolServer.Att taken = SchoolServer.Db.FindAtt(day, 1, 11, 0, 0, "");
                AssertShows(app, "Student Name :Aarav Sharma", "Attendance :" + SchoolServer.Db.Text(SchoolServer.Db.Code(taken?.marks[101])),
                    "Transport Type :Bus", "Title :" + bus.name, "Vehicle No :" + bus.vehicle, "Driver Name :" + bus.driver, "Description : " + bus.description);
            }
        }

        [Fact]
        public void TransportAsksForAClassBeforeADay()
        {
            using (AppSession app = SignIn.AsPrincipal())
            {
                app.TapTo<TransportModule>("trans.png");
                // Tapping the date before a standard is chosen must raise the Please select
                // Standard alert.
                app.Tap(app.Find<Button>(b => b.Text == DateTime.Now.ToString("dd-MMM-yyyy")));
                app.WaitForOutput("[alert] Attendance: Please select Standard");
            }
        }

        /// <summary>Shows the popup's rows, as the list does on screen, and taps the X of the row with this name.</summary>
        static void Tick(AppSession app, string name) => app.OnMain(() =>
        {
            ListView list = app.Activity.CurrentPage.Descendants().OfType<ListView>().First();
            // Indexes TemplatedItems once for each item of ItemsSource, giving one cell per row
            // whose views are searched below.
            ViewCell[] cells = list.ItemsSource.Cast<object>().Select((item, i) => (ViewCell)list.TemplatedItems[i]).ToArray();
            // The button to tap is the one whose parent layout also holds a Label with the name;
            // Single fails when no row or more than one row matches.
            cells.Select(c => c.View.Descendants().OfType<Button>().First())
                .Single(b => b.Parent is Layout<View> row && row.Children.OfType<Label>().Any(l => l.Text == name)).SendClicked();
        });

        /// <summary>The names the page's first list shows.</summary>
        static string[] Names(AppSession app) => app.OnMain(() =>
            app.Activity.CurrentPage.Descendants().OfType<ListView>().First().ItemsSource.Cast<object>().Select(r => Field(r, "student_name")).ToArray());

        /// <summary>The server addresses of the images a notice page shows.</summary>
        static Uri[] ImageAddresses(AppSession app) =>
            app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<Image>().Select(i => i.Source).OfType<UriImageSource>()
                .Select(u => u.Uri).Where(u => u.AbsolutePath.StartsWith("/Contents/upload")).ToArray());

        /// <summary>A gallery (SELLEBEX_GALLERY) of this many 80 x 40 images.</summary>
        static string Gallery(int images)
        {
            string gallery = Directory.CreateTempSubdirectory("sellebex-gallery-").FullName;
            // Only the size matters: the bitmaps' pixels are never set.
            for (int i = 0; i < images; i++)
                using (SKBitmap bitmap = new SKBitmap(80, 40))
                    File.WriteAllBytes(Path.Combine(gallery, "photo" + i + ".png"), bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
            // The app reads the folder from this variable when Gallery is tapped; callers clear it
            // in their finally block.
            Environment.SetEnvironmentVariable("SELLEBEX_GALLERY", gallery);
            return gallery;
        }

        /// <summary>
        /// Appends the first eight hex characters of a new Guid, which keeps titles apart across
        /// runs and tests.
        /// </summary>
        static string Unique(string what) => what + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>Types the title and the text into the page's two editors.</summary>
        static void Fill(AppSession app, string title, string text)
        {
            // Needs at least two editors on the page, in the order Descendants returns them: the
            // title first, then the text.
            Editor[] editors = app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<Editor>().ToArray());
            app.OnMain(() => { editors[0].Text = title; editors[1].Text = text; });
        }

        /// <summary>Taps "Url", picks the link with this title in UrlList and returns its address.</summary>
        static string PickLink(AppSession app, string linkTitle)
        {
            // The post page is remembered so the wait below can tell when choosing a row in
            // UrlList has returned to it.
            Page post = app.CurrentPage;
            app.TapTo<UrlList>("Url");
            // The link is matched by its msg property.
            object row = Choose(app, "msg", linkTitle);
            app.WaitUntil(() => app.CurrentPage == post, "the post page again");
            return Field(row, "url");
        }

        /// <summary>Selects the row of the page's list whose field has this value, and waits for TPage.</summary>
        static void Open<TPage>(AppSession app, string field, string value) where TPage : Page
        {
            Choose(app, field, value);
            app.WaitForPage<TPage>();
        }

        /// <summary>
        /// Polls until the list's ItemsSource, which may still be null while the page loads, holds
        /// a row whose field equals the value. It then selects that row, and Open and PickLink rely
        /// on the selection to move the page on.
        /// </summary>
        static object Choose(AppSession app, string field, string value)
        {
            ListView list = app.Find<ListView>();
            object row = null;
            app.WaitUntil(() => (row = app.OnMain(() => ((IEnumerable)list.ItemsSource)?.Cast<object>().FirstOrDefault(r => Field(r, field) == value))) != null, value);
            app.OnMain(() => list.SelectedItem = row);
            return row;
        }

        /// <summary>
        /// Reads a property by name through reflection and returns null when the row has no such
        /// property or its value is null, so a missing field fails to match instead of throwing.
        /// </summary>
        static string Field(object row, string name) => row.GetType().GetProperty(name)?.GetValue(row)?.ToString();

        /// <summary>
        /// Each text must be the exact text of some Label; the texts may appear in any order, and
        /// the wait for each one starts after the previous one is found.
        /// </summary>
        static void AssertShows(AppSession app, params string[] texts)
        {
            foreach (string text in texts)
                app.WaitUntil(() => app.Find<Label>(l => l.Text == text) != null, text);
        }
    }
}
