/*
 * Starts the app afresh and checks that it shows the splash screen and then language selection,
 * and that the SQLite database in the app's data folder holds the five listed tables.
 */
using System.Collections.Generic;
using System.IO;
using SQLite;
using Xunit;

namespace SelleBex.Tests
{
    public class FreshStartTests
    {
        [Fact]
        public void AFreshStartCreatesTheLocalTablesAndMovesOnFromTheSplashScreen()
        {
            using (AppSession app = AppSession.Start())
            {
                app.WaitForPage<LanguageSelection>();

                Assert.Equal(new[] { "SplashScreen", "LanguageSelection" }, app.PagesShown);
                using (var db = new SQLiteConnection(Path.Combine(app.DataFolder, "SkoolAppDB.db3")))
                {
                    List<string> tables = db.QueryScalars<string>("SELECT name FROM sqlite_master WHERE type = 'table'");
                    // Subset lets the database hold other tables too; only these five must exist.
                    Assert.Subset(new HashSet<string>(tables), new HashSet<string> { "RegistrationTable", "HintStatus", "FristTime", "StudentDetailsTable", "Attendance" });
                }
            }
        }
    }
}
