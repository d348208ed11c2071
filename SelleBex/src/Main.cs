/*
 * Startup page: it makes sure the local tables exist and starts push notifications. It then picks
 * the first modal page from the stored hint, registration and first-time rows.
 */
using Xamarin.Forms;
using SelleBex.SkoolSQLite;

namespace SelleBex
{
	public class Main : ContentPage
	{
		public Main ()
		{
			Skooldb db = new SelleBex.SkoolSQLite.Skooldb ();

			db.createRegistrationTable ();
			db.createHintStatusTable ();
			db.createStudentDetailsTable ();
			db.createAttendanceable ();

			int flag = 0;
			Com.OneSignal.OneSignal.Current.StartInit ("YOUR_ONESIGNAL_APP_ID").EndInit ();
			foreach (HintStatus hint in db.fetchRegisterHintStatus ()) {
				flag = 1;
				break;
			}

			if (flag == 1) {
				flag = 0;
				// flag is reused here: each registration row sets it to 1, so it stays 0 only when
				// no registration exists.
				foreach (RegistrationTable registration in db.fetchregistrationdetails ()) {
					flag = 1;
					int  hasLoginHint = 0;

					foreach (HintStatus login in db.fetchLoginHintStatus ()) {
						hasLoginHint = 1;
					}

					// A login hint opens Login and ends the loop; otherwise a Log In tooltip is
					// pushed for this row and the next row is checked.
					if (hasLoginHint == 1) {

						Navigation.PushModalAsync (new Login ("Forgot Passwoord", registration.accountType));
						break;
					} else {
						Navigation.PushModalAsync (new ToolTip ("Log In", "", 0, 0, "", ""));
					}
				}
				if (flag == 0) {

					bool flag1 = false;
					// Only the first row counts; with no rows, flag1 stays false and Registration
					// opens.
					foreach (FristTime time in db.isUserFristTimn()) {

						flag1 = time.islanguageFristTime;
						break;

					}
					if (!flag1) {

						Navigation.PushModalAsync (new Registration ());
					}
					else{

						Navigation.PushModalAsync (new Login ("Login", ""));
					}
				}

			} 
			else {
				Navigation.PushModalAsync (new ToolTip ("Register", "", 0, 0, "", ""));
			}

		}
	}
}
