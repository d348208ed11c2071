using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace SelleBex.Tests
{
    /// <summary>The principal's jobs: knowledge articles, notifications, thought of the day, transport.</summary>
    public class PrincipalTests
    {
        [Fact]
        public void AKnowledgeArticleWithALinkIsArchivedAndReadByParentsAndTeachers()
        {
            string title = Unique("Article"), link;
            using (AppSession app = SignIn.AsPrincipal())
            {
                app.TapTo<PrincipalKnowledgePost>("icon0001.png");
                Fill(app, title, "Read together every evening.");
                link = PickLink(app, "Reading list for class 1 and 2");
                app.TapText("send.png");
                app.WaitForOutput("[alert] Knowledge: Article saved successfully");

                app.TapTo<ParentKnowledge>("Archives");
                Open<KnowledgeDescription>(app, "title", title);
                AssertShows(app, "Title:-" + title, "Message:-Read together every evening.", "Link:-" + link);
            }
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

        static string Unique(string what) => what + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>Types the title and the text into the page's two editors.</summary>
        static void Fill(AppSession app, string title, string text)
        {
            Editor[] editors = app.OnMain(() => app.Activity.CurrentPage.Descendants().OfType<Editor>().ToArray());
            app.OnMain(() => { editors[0].Text = title; editors[1].Text = text; });
        }

        /// <summary>Taps "Url", picks the link with this title in UrlList and returns its address.</summary>
        static string PickLink(AppSession app, string linkTitle)
        {
            Page post = app.CurrentPage;
            app.TapTo<UrlList>("Url");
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

        static object Choose(AppSession app, string field, string value)
        {
            ListView list = app.Find<ListView>();
            object row = null;
            app.WaitUntil(() => (row = app.OnMain(() => ((IEnumerable)list.ItemsSource)?.Cast<object>().FirstOrDefault(r => Field(r, field) == value))) != null, value);
            app.OnMain(() => list.SelectedItem = row);
            return row;
        }

        static string Field(object row, string name) => row.GetType().GetProperty(name)?.GetValue(row)?.ToString();

        static void AssertShows(AppSession app, params string[] texts)
        {
            foreach (string text in texts)
                app.WaitUntil(() => app.Find<Label>(l => l.Text == text) != null, text);
        }
    }
}
