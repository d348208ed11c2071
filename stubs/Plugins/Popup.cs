// Stand-in for Rg.Plugins.Popup, which no registry serves: a PopupPage is a ContentPage, and
// PopupNavigation keeps the stack of open popups. Showing one is the host's part: Popup.Init on the
// platform registers an IPopupPlatform that gives the page its Appearing and Disappearing.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupPlatform
    {
        Task AddAsync(PopupPage page);
        Task RemoveAsync(PopupPage page);
    }

    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);

        class PopupNavigationImpl : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => stack;

            static IPopupPlatform Platform => DependencyService.Get<IPopupPlatform>();

            /// <summary>
            /// The animate argument is ignored here and in PopAsync and PopAllAsync, whereas
            /// Rg.Plugins.Popup uses it to run the popup's animations.
            /// </summary>
            public async Task PushAsync(PopupPage page, bool animate = true)
            {
                stack.Add(page);
                // With no IPopupPlatform registered, the page only joins the stack, whereas
                // Rg.Plugins.Popup throws an InvalidOperationException that asks for Popup.Init.
                if (Platform != null)
                    await Platform.AddAsync(page);
            }

            public async Task PopAsync(bool animate = true)
            {
                if (stack.Count == 0)
                    throw new System.IndexOutOfRangeException("No Page in PopupStack");
                var page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                if (Platform != null)
                    await Platform.RemoveAsync(page);
            }

            public async Task PopAllAsync(bool animate = true)
            {
                while (stack.Count > 0)
                    await PopAsync(animate);
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) =>
            PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) =>
            PopupNavigation.Instance.PopAsync(animate);
    }
}
