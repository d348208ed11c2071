/*
 * Chooses the app's first page at start-up from what the local SQLite store holds. The constructor
 * calls the Skooldb table-creation methods, then reads registration rows: the app opens on Login
 * when at least one row exists, otherwise on SplashScreen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelleBex.SkoolSQLite;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;


namespace SelleBex
{
    public class App : Application
    {
        /// <summary>
        /// The platform the app runs on, as Device.RuntimePlatform names it.
        /// </summary>
        public Plugin.Settings.Abstractions.TargetPlatform OS =>
            Device.RuntimePlatform == Device.iOS ? Plugin.Settings.Abstractions.TargetPlatform.iOS : Plugin.Settings.Abstractions.TargetPlatform.Android;

        public App()
        {
            Skooldb skooldb = new Skooldb();//SQLite Creation
            skooldb.createRegistrationTable();//registration table
            skooldb.createHintStatusTable();//Hint table
            skooldb.createFristTimeTable();
            skooldb.createStudentDetailsTable();
            skooldb.createAttendanceable();
            // i is a flag that becomes 1 once any registration row is seen, so the splash fallback
            // runs only when the registration list is empty.
            int i = 0;
            foreach (RegistrationTable rs in skooldb.fetchregistrationdetails())
            {
                 i=1;
                foreach (HintStatus hs in skooldb.fetchLoginHintStatus())
                {
                    MainPage = new Login("Forgot Passwoord", rs.accountType);
                    break;
                }
                // Only the first registration row's accountType is used, because the break ends
                // the loop after it; this assignment runs whether or not a hint status row exists.
                MainPage = new Login("Forgot Passwoord", rs.accountType);
                break;
    
            }
            if (i == 0)
            {
              MainPage = new SplashScreen();
            }

            
        }

         

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
