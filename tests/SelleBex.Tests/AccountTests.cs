using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace SelleBex.Tests
{
    public class AccountTests
    {
        [Fact]
        public void ATeacherLogsInAndSeesHerSchools()
        {
            using (AppSession app = SignIn.ToLogin())
            {
                app.LogIn(SignIn.Teacher, SignIn.TeacherPassword, "Teacher");

                app.WaitForPage<SchoolSelect>();
                app.WaitUntil(() => app.Find<Picker>().Items.Count == 2, "two schools");
                Assert.Equal(new[] { "Green Valley School", "Riverside College" }, app.Find<Picker>().Items.OrderBy(s => s));
            }
        }
    }
}
