/*
 * Drives the real app pages end to end through AppSession, which taps, types and picks on the
 * current page and collects output, against the school server whose Db records the tests read to
 * work out what the app ought to show. Most facts start at Login through the SignIn helpers;
 * TwoStarts runs two sessions on one data folder so that what the first start leaves (the
 * language, the registration row, which hints were seen) can be checked on the second. Assertions
 * look at three things: the current page and PagesShown, the output lines (alerts as "[alert]
 * title: message [button]", the server's request lines and the mails it prints), and the app's
 * SQLite file, which Registrations opens directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SchoolServer;
using SelleBex.SkoolSQLite;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace SelleBex.Tests
{
    public class AccountTests
    {
        // 1. Choose language
        [Fact]
        public void TheChosenLanguageIsKeptForTheNextStartAndCanBeChangedOnADashboard()
        {
            // The first start chooses Marathi; the second must open without the language page.
            TwoStarts(app =>
            {
                app.WaitForPage<LanguageSelection>();
                // Picking a language is the whole choice: no submit tap is needed before the alert
                // appears.
                app.Pick(app.Find<Picker>(), "मराठी");
                app.WaitForOutput("[alert] Language: Language selected successfully [OK]");
                app.WaitForPage<ToolTip>();
            }, app =>
            {
                app.WaitForPage<ToolTip>();                     // the Register hint, not the language
                // PagesShown holds only this session's pages, so its missing LanguageSelection
                // shows the saved language skipped the choice.
                Assert.DoesNotContain("LanguageSelection", app.PagesShown);
                // The same route as a first start after the language page: two hints, the second's
                // CONTINUE opens ForgotPassword, and its back image leads to Login.
                app.TapTo<ToolTip>("CONTINUE");
                app.TapTo<ForgotPassword>("CONTINUE");
                app.TapTo<Login>("backbtn.png");
                app.LogIn("farah@riverside.example", "teach456", "Teacher");
                app.PickSchool("Riverside College");
                app.WaitForPage<Dashboard>();
                app.TapTo<LanguageSelection>("Language");
                // Captured so the wait can tell the rebuilt dashboard from this one, since both
                // are Dashboard pages.
                Page before = app.CurrentPage;
                app.Pick(app.Find<Picker>(), "English");
                app.WaitUntil(() => app.CurrentPage != before && app.CurrentPage is Dashboard, "the dashboard again");
                // The logo address must still be the Riverside one, so changing the language kept
                // the picked school.
                Assert.Equal(Logo("Riverside College"), LogoShown(app));
            });
        }

        // 2. Register a mobile number
        [Fact]
        public void ANewParentRegistersWithTheCodeTheServerSentAndSeesTheChildrensSchools()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                // The number 9000000003 belongs to a parent in the server data, so the
                // registration gets a code and goes on to the school picker.
                SignUp(app, "sanjay@parents.example", "sanjay789", "9000000003", "Parent");
                app.TapTo<OTP>("register.png");
                // LastCode takes the most recent code the server wrote to the output.
                app.Type("Enter OTP", app.LastCode());
                app.TapTo<SchoolSelect>("submit.png");

                Rec sanjay = Db.Acc("Parent", p => p.mobile == "9000000003");
                // Expected schools come from the server data: each child id to its student, the
                // student's standard to its school, then the name; Distinct collapses two children
                // in one school into one entry, and both lists are sorted because the picker order
                // is not checked.
                string[] schools = sanjay.children.Select(c => Db.School(Db.SchoolOf(Db.Stu(c))).name).Distinct().OrderBy(s => s).ToArray();
                // The picker is filled after the server answers, so its count is awaited before
                // comparing.
                app.WaitUntil(() => app.Find<Picker>().Items.Count == schools.Length, "the schools");
                Assert.Equal(schools, app.Find<Picker>().Items.OrderBy(s => s));
                // Exactly one row must be saved, holding what was typed on the form.
                RegistrationTable row = Assert.Single(Registrations(app));
                Assert.Equal(("sanjay@parents.example", "9000000003", "Parent"), (row.emailId, row.mobileNo, row.accountType));
                // The password is kept as a hash only: the database file does not hold it.
                Assert.DoesNotContain("sanjay789", File.ReadAllText(Path.Combine(app.DataFolder, "SkoolAppDB.db3")));
                // The two hints of the first start showed once: back from ForgotPassword the app went on to Login.
                Assert.Equal(2, app.PagesShown.Count(p => p == "ToolTip"));
            }
        }

        [Fact]
        public void RegisteringAnAlreadyRegisteredNumberGetsTheAlertAndTheLogInHintShowsOnce()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                // 9000000001 is already registered, so the server answers with the refusal instead
                // of a code.
                SignUp(app, "someone@parents.example", "secret1", "9000000001", "Parent");
                app.TapText("register.png");
                app.WaitForOutput("[alert] : You are already registered user , kindly Login [OK]");

                // The label text, trailing space included, must match exactly for the tap to find
                // it.
                app.TapTo<ToolTip>("Login / Forgot Password ");  // the Log In hint, the first time
                app.TapTo<Login>("CONTINUE");
                app.TapTo<Registration>("Don't have an account? Sign up");
                // The second tap skips the hint, which shows only the first time.
                app.TapTo<Login>("Login / Forgot Password ");    // straight on, the second time
            }
        }

        [Fact]
        public void AWrongCodeOnTheOtpPageGetsTheAlert()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                // A principal's login leads to the OTP page rather than the school picker.
                app.LogIn(SignIn.Principal, SignIn.PrincipalPassword, "Principal");
                app.WaitForPage<OTP>();
                app.Type("Enter OTP", "123");                 // the server's codes have four digits
                app.TapText("submit.png");
                app.WaitForOutput("[alert] OTP: Account details not verified [Ok]");
                // The wrong code keeps the app on the OTP page.
                Assert.IsType<OTP>(app.CurrentPage);
            }
        }

        // 3. Log in
        [Fact]
        public void ATeacherLogsInAndSeesHerSchools()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                app.LogIn(SignIn.Teacher, SignIn.TeacherPassword, "Teacher");

                app.WaitForPage<SchoolSelect>();
                // Waiting for two items lets the server reply fill the picker; the teacher's
                // schools list in the data names two schools.
                app.WaitUntil(() => app.Find<Picker>().Items.Count == 2, "two schools");
                Assert.Equal(new[] { "Green Valley School", "Riverside College" }, app.Find<Picker>().Items.OrderBy(s => s));
            }
        }

        [Fact]
        public void ThePrincipalLogsInWithTheCodeFromTheServerAndLogsOut()
        {
            // AsPrincipal ends on the Green Valley dashboard after the code step.
            using (AppSession app = SignIn.AsPrincipal())
            {
                Assert.Equal(Logo("Green Valley School"), LogoShown(app));
                Assert.Equal("Principal", Assert.Single(Registrations(app)).accountType);

                // Logout passes through SplashScreen, and the registration row is gone by then.
                app.TapTo<SplashScreen>("Logout");
                Assert.Empty(Registrations(app));
                app.WaitForPage<Login>();
            }
        }

        [Fact]
        public void AWrongPasswordOrAResignedTeacherOnLoginGetsTheAlert()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                app.LogIn(SignIn.Parent, "wrong-password", "Parent");
                // The alert text has two spaces before the button mark; the match is exact.
                app.WaitForOutput("[alert] Login: Kindly enter correct login details  [OK]");
                // This teacher is marked resigned in the data, so correct details still get the
                // suspension alert.
                app.LogIn("rahul@greenvalley.example", "teach345", "Teacher");
                app.WaitForOutput("[alert] : Your account has been suspended kindly contact your Administrator [OK]");
                Assert.IsType<Login>(app.CurrentPage);
                // Neither failed login saved a registration row.
                Assert.Empty(Registrations(app));
            }
        }

        // 4. Returning user unlocks with the stored password
        [Fact]
        public void AReturningTeacherUnlocksWithHerStoredPassword()
        {
            // The first start saves a registration; the second opens Login straight away for the
            // stored number, needing only the password.
            TwoStarts(app =>
            {
                PastFirstStart(app);
                app.LogIn(SignIn.Teacher, SignIn.TeacherPassword, "Teacher");
                app.WaitForPage<SchoolSelect>();
            }, app =>
            {
                app.WaitForPage<Login>();
                Assert.Equal(new[] { "Login" }, app.PagesShown);
                app.Type("Enter Password", SignIn.TeacherPassword);
                app.TapTo<SchoolSelect>("submit.png");
                // The unlock still asks the server checkIsResign; the request line with status 200
                // shows it was made.
                app.WaitForOutput("POST /WebMethods.aspx checkIsResign -> 200");
                app.WaitUntil(() => app.Find<Picker>().Items.Count == 2, "her two schools");
            });
        }

        [Fact]
        public void AReturningPrincipalGetsTheAlertForAWrongPasswordAndTheCodeForTheRightOne()
        {
            TwoStarts(app =>
            {
                PastFirstStart(app);
                app.LogIn("principal@riverside.example", "principal234", "Principal");
                app.WaitForPage<OTP>();
            }, app =>
            {
                app.WaitForPage<Login>();
                // principal123 is not this principal's password, so the stored hash does not match
                // and the alert follows.
                app.Type("Enter Password", "principal123");
                app.TapText("submit.png");
                app.WaitForOutput("[alert] : Please check your password [OK]");
                app.Type("Enter Password", "principal234");
                app.TapTo<OTP>("submit.png");
                // A returning principal still goes through the code step after the password.
                app.Type("Enter OTP", app.LastCode());
                app.TapTo<Dashboard>("submit.png");
                Assert.Equal(Logo("Riverside College"), LogoShown(app));
            });
        }

        // 5. Forgot password (stored number)
        [Fact]
        public void ForgotPasswordOnTheUnlockPageMailsThePasswordOfTheStoredNumber()
        {
            // The parent with number 9000000004 is stored on the first start; the second start's
            // Forgot Password uses that stored number.
            TwoStarts(app =>
            {
                PastFirstStart(app);
                app.LogIn("meena@parents.example", "parent456", "Parent");
                app.WaitForPage<SchoolSelect>();
            }, app =>
            {
                app.WaitForPage<Login>();
                app.TapText("Forgot Password");
                app.WaitForOutput("[alert] : Password Sent Successfully [OK]");
                Rec meena = Db.Acc("Parent", p => p.mobile == "9000000004");
                // The server prints the mail in the output instead of sending it, so the password
                // read from Db must appear there.
                Assert.Contains("E-mail to meena@parents.example: your SelleBex password is " + meena.password, app.Output);
            });
        }

        // 6. Forgot password by e-mail
        [Fact]
        public void ForgotPasswordByEmailMailsThePassword()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                // The slash and three spaces are part of the label text on Login.
                app.TapTo<ForgotPassword>("/   Password");
                app.Type("Enter E-mail", SignIn.Parent);
                app.TapText("submit.png");
                app.WaitForOutput("[alert] : Password Sent Successfully [OK]");
                Rec rajesh = Db.Acc("Parent", p => p.email == SignIn.Parent);
                Assert.Contains("E-mail to rajesh@parents.example: your SelleBex password is " + rajesh.password, app.Output);
            }
        }

        [Fact]
        public void ForgotPasswordForAnUnknownEmailGetsTheError()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                app.TapTo<ForgotPassword>("/   Password");
                app.Type("Enter E-mail", "nobody@parents.example");
                app.TapText("submit.png");
                // No parent has this e-mail, so the server's failure becomes the mail error alert.
                app.WaitForOutput("[alert] : Error while sending Mail,Please try again [OK]");
            }
        }

        // 7. Forgot e-mail
        [Fact]
        public void ForgotEmailShowsTheEmailOfTheNumber()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                app.TapTo<EmailProfile>("Forgot Email ");
                app.Type("Enter Mobile No.", "9100000004");
                app.Pick(app.Find<Picker>(), "Teacher");
                app.TapText("submit.png");
                // The expected address is read from Db, so the test follows the data file.
                app.WaitForOutput("[alert] : Your Email ID is " + Db.Teacher("9100000004").email + " [OK]");
            }
        }

        [Fact]
        public void ForgotEmailForAnUnknownNumberGetsTheAlert()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                app.TapTo<EmailProfile>("Forgot Email ");
                // 9100000001 is a teacher's number, so searching it among parents fails.
                app.Type("Enter Mobile No.", "9100000001");
                app.Pick(app.Find<Picker>(), "Parent");
                app.TapText("submit.png");
                app.WaitForOutput("[alert] : Please Enter Correct Mobile No. [OK]");
            }
        }

        // 8. Select school
        [Fact]
        public void ThePickedSchoolOpensTheTeacherDashboardAndThePushIdReachesTheServer()
        {
            using (AppSession app = SignIn.AsTeacher("Riverside College"))
            {
                Assert.Equal(Logo("Riverside College"), LogoShown(app));
                string pushId = null;
                // The push stub gives the same id on every call in this process, so this is the id
                // the app sent when the school was picked, and the server must have stored it in
                // the teacher's gcm field.
                Com.OneSignal.OneSignal.Current.IdsAvailable((id, token) => pushId = id);
                Assert.Equal(pushId, Db.Teacher("9100000001").gcm);
            }
        }

        // 9. Change profile
        [Fact]
        public void TheChangedPasswordAndEmailAreWhatTheNextLogInAccepts()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                // 9100000002 belongs to a teacher in the server data, so this sign-up takes the
                // teacher route through the code.
                SignUp(app, "vikram@greenvalley.example", "vikram111", "9100000002", "Teacher");
                app.TapTo<OTP>("register.png");
                app.Type("Enter OTP", app.LastCode());
                app.TapTo<SchoolSelect>("submit.png");

                app.TapTo<ChangeProfile>("Change Profile");
                app.TapText("Password");
                app.Type("Enter New Password", " ");               // the server refuses a blank one
                app.TapText("submit.png");
                app.WaitForOutput("[alert] : Something went wrong [OK]");
                // The refused change must not also report success.
                Assert.DoesNotContain("Change done successfully", app.Output);
                app.Type("Enter New Password", "vikram222");
                // A successful change stays on ChangeProfile, so the e-mail change follows on the
                // same page.
                app.TapTo<ChangeProfile>("submit.png");
                app.TapText("Email");
                app.Type("Enter New Email", "vikram.shah@greenvalley.example");
                app.TapTo<ChangeProfile>("submit.png");
                app.TapTo<SchoolSelect>("backbtn.png");
                app.TapTo<SplashScreen>("Logout");
                app.WaitForPage<Login>();

                // Logging in with the new address and password proves the server kept both
                // changes.
                app.LogIn("vikram.shah@greenvalley.example", "vikram222", "Teacher");
                app.PickSchool("Green Valley School");
                app.WaitForPage<Dashboard>();
            }
        }

        // 10. Select child
        [Fact]
        public void APickedChildOpensTheHintTheFirstTimeThenWelcomeWhoseLogoutLeadsToLogin()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                app.LogIn(SignIn.Parent, SignIn.ParentPassword, "Parent");
                app.PickSchool("Green Valley School");
                app.WaitForPage<StudentSelection>();
                app.Pick(app.Find<Picker>(), "Sara Sharma");
                app.WaitForPage<ToolTip>();                     // Child Details
                app.TapTo<ToolTip>("CONTINUE");                 // Welcome Logout
                app.TapTo<Welcome>("CONTINUE");
                // Welcome must name the picked child.
                app.Find<Label>(l => l.Text == "Sara Sharma");

                // Back from the next hint, which pops it: Welcome is whole again.
                app.TapTo<ToolTip>("cont.png");
                Page hint = app.CurrentPage;
                // OnMain runs the back press on the app's main thread, where page navigation
                // happens.
                app.OnMain(() => hint.SendBackButtonPressed());
                app.WaitUntil(() => app.CurrentPage is Welcome, "Welcome again");
                app.Find<Label>(l => l.Text == "Sara Sharma");

                // Logout on Welcome leads straight to Login and removes the registration row.
                app.TapTo<Login>("Logout");
                Assert.Empty(Registrations(app));
            }
        }

        [Fact]
        public void AChildWhoLeftTheSchoolGetsTheAlert()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                // This parent's child Ishaan is marked as having left the school in the data.
                app.LogIn("kavita@parents.example", "parent234", "Parent");
                app.PickSchool("Green Valley School");
                app.WaitForPage<StudentSelection>();
                app.Pick(app.Find<Picker>(), "Ishaan Patel");
                app.WaitForOutput("[alert] : Your access has been restricted kindly contact your school Administrator [OK]");
                // The refused child keeps the app on the picker page.
                Assert.IsType<StudentSelection>(app.CurrentPage);
            }
        }

        // 11. Continue to the parent dashboard with the unread count
        [Fact]
        public void WelcomeLeadsToTheParentDashboardWithTheUnreadCountOfTheChild()
        {
            using (AppSession app = SignIn.AsParent("Neha Sharma", "Riverside College"))
            {
                // The first dashboard visit has shown the unread alert once.
                AssertUnreadShown(app, 201, 1);

                // The next time the hints stay away: Switch, the school, the child, Welcome, the dashboard.
                app.TapTo<SchoolSelect>("refresh.png");
                app.PickSchool("Riverside College");
                app.WaitForPage<StudentSelection>();
                app.Pick(app.Find<Picker>(), "Neha Sharma");
                app.WaitForPage<Welcome>();
                // The count so far lets the next check look only at pages shown after Welcome.
                int shown = app.PagesShown.Length;
                app.TapTo<Dashboard>("cont.png");
                Assert.Equal(new[] { "Dashboard" }, app.PagesShown.Skip(shown));
                // The unread count is unchanged, so the second dashboard visit shows the same
                // alert a second time.
                AssertUnreadShown(app, 201, 2);
            }
        }

        // 12. Log out
        [Fact]
        public void LogoutOnTheTeacherDashboardMakesTheNextStartANewUsers()
        {
            TwoStarts(app =>
            {
                PastFirstStart(app);
                app.LogIn(SignIn.Teacher, SignIn.TeacherPassword, "Teacher");
                app.PickSchool("Green Valley School");
                app.WaitForPage<Dashboard>();
                // Tapped twice, as a quick double tap does: the first splash screen is left while its timer runs.
                Label logout = app.Find<Label>(l => l.Text == "Logout");
                app.Tap(logout);
                app.Tap(logout);
                app.WaitForPage<Login>();
                Assert.Empty(Registrations(app));
                // One Login from the first start plus one after each splash screen makes three.
                app.WaitUntil(() => app.PagesShown.Count(p => p == "Login") == 3, "both splash screens through");
            }, app =>
            {
                app.WaitForPage<Login>();
                // Without a registration row the start is a new user's, yet the language page
                // stays away because the language was kept.
                Assert.Equal(new[] { "SplashScreen", "Main", "Login" }, app.PagesShown);
            });
        }

        [Fact]
        public void BackOnTheDashboardClosesTheApp()
        {
            using (AppSession app = SignIn.AsTeacher())
            {
                Page dashboard = app.CurrentPage;
                app.OnMain(() => dashboard.SendBackButtonPressed());
                // The exit question appears, then the app closes, both seen in the output.
                app.WaitForOutput("[alert] : Are you sure you want to exit ? [YES]");
                app.WaitForOutput("[app] closed");
            }
        }

        /// <summary>Runs the app twice on one data folder, as a phone keeps the app's data between starts.</summary>
        /// <summary>Fills the Registration form from Login's "Sign up".</summary>
        static void SignUp(AppSession app, string email, string password, string mobileNo, string accountType)
        {
            // Fields are found by their placeholder text; the register tap is left to the caller,
            // which chooses what to wait for.
            app.TapTo<Registration>("Don't have an account? Sign up");
            app.Type("E-mail", email);
            app.Type("Password", password);
            app.Type("Mobile Number", mobileNo);
            app.Pick(app.Find<Picker>(), accountType);
        }

        static void TwoStarts(Action<AppSession> first, Action<AppSession> second)
        {
            // A new temporary folder per call keeps facts from sharing app data.
            string folder = Directory.CreateTempSubdirectory("sellebex-data-").FullName;
            try
            {
                // The first session is disposed before the second starts, so the second reads only
                // what the first left on disk, as after a restart.
                using (AppSession app = AppSession.Start(folder))
                    first(app);
                using (AppSession app = AppSession.Start(folder))
                    second(app);
            }
            finally
            {
                // Runs even when a start fails, removing the folder and the database in it.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>A new user's first start up to Login, as SignIn.ToLogin goes.</summary>
        static void PastFirstStart(AppSession app)
        {
            // English is picked, then the two hints, ForgotPassword and its back image, ending on
            // Login.
            app.WaitForPage<LanguageSelection>();
            app.Pick(app.Find<Picker>(), "English");
            app.WaitForPage<ToolTip>();
            app.TapTo<ToolTip>("CONTINUE");
            app.TapTo<ForgotPassword>("CONTINUE");
            app.TapTo<Login>("backbtn.png");
        }

        static List<RegistrationTable> Registrations(AppSession app)
        {
            // Opens the app's own database file to read what it saved; after a logout the table is
            // empty.
            using (var db = new SQLiteConnection(Path.Combine(app.DataFolder, "SkoolAppDB.db3")))
                return db.Table<RegistrationTable>().ToList();
        }

        static string Logo(string school) =>
            SchoolServerForTests.Url + "Contents/" + Db.L("schools").Single(s => s.name == school).logo;

        /// <summary>The address of the school logo on the current page.</summary>
        static string LogoShown(AppSession app) =>
            ((UriImageSource)app.Find<Image>(i => i.Source is UriImageSource).Source).Uri.ToString();

        /// <summary>The dashboard has shown the child's unread principal notices, as the server counts them, this many
        /// times (no alert when there are none).</summary>
        static void AssertUnreadShown(AppSession app, int studentId, int times)
        {
            Rec s = Db.Stu(studentId);
            // Counted as the server counts: a notice of the child's school aimed at All, or at
            // Parent with the child's standard in its to list, and not yet in Read under
            // "Parent|notice id|student id"; reading notice 3 as student 201 adds "Parent|3|201".
            int count = Db.L("notices").Count(n => n.school == Db.SchoolOf(s) && (n.target == "All" || n.target == "Parent" && n.to.Contains(s.standard))
                && !Db.Read.Contains("Parent|" + n.id + "|" + s.id));
            string alert = "[alert] Notification: You have " + count + " unread notification from Principals Office [OK]";
            if (count == 0)
                Assert.DoesNotContain("unread notification", app.Output);
            else
                app.WaitUntil(() => app.Output.Split(alert).Length == times + 1, alert + " " + times + " times");
            // The red label beside the bell shows the same count, and nothing where none is unread.
            Assert.Equal(count == 0 ? "" : count.ToString(), app.Find<Label>(l => l.TextColor == Color.Red).Text);
        }
    }
}
