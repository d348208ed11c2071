// Stand-in for the Android part of Rg.Plugins.Popup (stubs/Plugins has the shared part): Init registers the
// IPopupPlatform that shows a popup over the current page of the activity, as Platform.cs shows pages.
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(Context context, Bundle bundle) =>
            DependencyService.Register<IPopupPlatform, PopupPlatform>();

        sealed class PopupPlatform : IPopupPlatform
        {
            static Xamarin.Forms.Platform.Android.Platform Platform => ((FormsAppCompatActivity)Forms.Context).Platform;

            public Task AddAsync(PopupPage page)
            {
                Platform.ShowPopup(page);
                return Task.CompletedTask;
            }

            public Task RemoveAsync(PopupPage page)
            {
                Platform.HidePopup(page);
                return Task.CompletedTask;
            }
        }
    }
}
