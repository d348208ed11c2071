/*
 * Registers a Xamarin.Forms dependency that closes the app by finishing the current activity and
 * every activity below it sharing its task affinity.
 */
using Android.App;
using SelleBex.App_Code;
using Xamarin.Forms;

[assembly: Dependency(typeof(SelleBex.Droid.CloseApplication))]
namespace SelleBex.Droid
{
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            var activity = (Activity)Forms.Context;
            
            activity.FinishAffinity();
        }
    }
}
