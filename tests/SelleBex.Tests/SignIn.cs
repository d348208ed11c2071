using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace SelleBex.Tests
{
    /// <summary>
    /// The ways into the app that every job test starts from, driven through the pages as a person does:
    /// a new user's first start (language, the one-time hints, log in), a school, a child.
    /// </summary>
    static class SignIn
    {
        public const string Teacher = "anita@greenvalley.example", TeacherPassword = "teach123";
        public const string Parent = "rajesh@parents.example", ParentPassword = "parent123";
        public const string Principal = "principal@greenvalley.example", PrincipalPassword = "principal123";

        /// <summary>Taps the view showing this text, or this image file.</summary>
        public static void TapText(this AppSession app, string text) =>
            app.Tap(app.Find<View>(v => v is Label l && l.Text == text || v is Button b && b.Text == text
                || v is Image i && i.Source is FileImageSource f && f.File == text));

        public static void Type(this AppSession app, string placeholder, string text)
        {
            Entry entry = app.Find<Entry>(e => e.Placeholder == placeholder);
            app.OnMain(() => entry.Text = text);
        }

        public static void Pick(this AppSession app, Picker picker, string item) =>
            app.OnMain(() => picker.SelectedIndex = picker.Items.IndexOf(item));

        /// <summary>Taps the view with this text or image, and waits for the next page, a TPage.</summary>
        public static TPage TapTo<TPage>(this AppSession app, string text) where TPage : Page
        {
            Page before = app.CurrentPage;
            app.TapText(text);
            app.WaitUntil(() => app.CurrentPage != before && app.CurrentPage is TPage, "page " + typeof(TPage).Name + " after " + text);
            return (TPage)app.CurrentPage;
        }

        /// <summary>The last code the server's SMS gateway wrote to its console.</summary>
        public static string LastCode(this AppSession app) =>
            Regex.Matches(app.Output, @"code is (\d+)").Last().Groups[1].Value;

        /// <summary>A new user's first start, up to the Login page: language, the Register and Forgot
        /// Password hints, back from ForgotPassword to the splash screen and on to Login.</summary>
        public static AppSession ToLogin()
        {
            AppSession app = AppSession.Start();
            app.WaitForPage<LanguageSelection>();
            app.Pick(app.Find<Picker>(), "English");
            app.WaitForPage<ToolTip>();
            app.TapTo<ToolTip>("CONTINUE");                 // Register
            app.TapTo<ForgotPassword>("CONTINUE");          // Forgot Password
            app.TapTo<Login>("backbtn.png");
            return app;
        }

        /// <summary>Logs in from the Login page; teachers and parents then see SchoolSelect.</summary>
        public static void LogIn(this AppSession app, string email, string password, string accountType)
        {
            app.Type("E-mail", email);
            app.Type("Password", password);
            app.Pick(app.Find<Picker>(), accountType);
            app.TapText("login.png");
        }

        /// <summary>A teacher at Dashboard("Teacher") for this school.</summary>
        public static AppSession AsTeacher(string school = "Green Valley School", string email = Teacher, string password = TeacherPassword)
        {
            AppSession app = ToLogin();
            app.LogIn(email, password, "Teacher");
            app.PickSchool(school);
            app.WaitForPage<Dashboard>();
            return app;
        }

        /// <summary>A parent at Dashboard("Parent") for this child, past the one-time hints.</summary>
        public static AppSession AsParent(string child, string school = "Green Valley School", string email = Parent, string password = ParentPassword)
        {
            AppSession app = ToLogin();
            app.LogIn(email, password, "Parent");
            app.PickSchool(school);
            app.WaitForPage<StudentSelection>();
            app.WaitUntil(() => app.Find<Picker>().Items.Contains(child), "the child " + child);
            app.Pick(app.Find<Picker>(), child);
            app.WaitForPage<ToolTip>();
            app.TapTo<ToolTip>("CONTINUE");                 // Child Details
            app.TapTo<Welcome>("CONTINUE");                 // Welcome Logout
            app.TapTo<ToolTip>("cont.png");
            app.TapTo<ToolTip>("CONTINUE");                 // Principal Notification
            app.TapTo<Dashboard>("CONTINUE");               // Switch School
            return app;
        }

        /// <summary>The principal at Dashboard("Principal"), past the OTP the server sends.</summary>
        public static AppSession AsPrincipal(string email = Principal, string password = PrincipalPassword)
        {
            AppSession app = ToLogin();
            app.LogIn(email, password, "Principal");
            app.WaitForPage<OTP>();
            app.Type("Enter OTP", app.LastCode());
            app.TapTo<Dashboard>("submit.png");
            return app;
        }

        public static void PickSchool(this AppSession app, string school)
        {
            app.WaitForPage<SchoolSelect>();
            app.WaitUntil(() => app.Find<Picker>().Items.Contains(school), "the school " + school);
            app.Pick(app.Find<Picker>(), school);
        }
    }
}
