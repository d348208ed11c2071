// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android, not served here): the
// activity shows the app's pages, one at a time, by giving each its Appearing and Disappearing and writing
// its name to the console ("[page] Login"); it answers the pages' alerts and action sheets as a user who
// taps the first button. Nothing is drawn, so renderers are only there for the app's own to build on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        internal Platform Platform { get; private set; }

        /// <summary>The page a user sees now: the top popup, else the top modal page, else MainPage
        /// (for tests, and on the main thread).</summary>
        public Page CurrentPage => Platform?.CurrentPage;

        /// <summary>Shows the app's MainPage and starts it once the activity has been created, as Android
        /// goes on from OnCreate to OnStart and OnResume.</summary>
        protected void LoadApplication(Application application)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            Platform?.Dispose();
            Platform = new Platform(application);
            Looper.MainLooper.Post(() =>
            {
                Platform.SetMainPage(application.MainPage);
                application.SendStart();
            });
        }

        public override void FinishAffinity()
        {
            Platform?.Dispose();
            base.FinishAffinity();
        }
    }

    /// <summary>The app's modal stack and popups: Application's navigation hands modal pushes and pops here.</summary>
    sealed class Platform : INavigation, IDisposable
    {
        readonly Application application;
        readonly List<Page> modals = new List<Page>();
        readonly List<Page> popups = new List<Page>();
        Page mainPage;

        public Platform(Application application)
        {
            this.application = application;
            application.NavigationProxy.Inner = this;
            application.PropertyChanged += OnApplicationPropertyChanged;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, OnActionSheet);
        }

        public Page CurrentPage => popups.LastOrDefault() ?? modals.LastOrDefault() ?? mainPage;

        Page TopPage => modals.LastOrDefault() ?? mainPage;

        public void SetMainPage(Page page)
        {
            Page old = TopPage;
            modals.Clear();
            mainPage = page;
            Switch(old, page);
        }

        public void ShowPopup(Page popup)
        {
            popups.Add(popup);
            popup.IsPlatformEnabled = true;
            Console.WriteLine("[popup] " + popup.GetType().Name);
            popup.SendAppearing();
        }

        public void HidePopup(Page popup)
        {
            if (!popups.Remove(popup))
                return;
            Console.WriteLine("[popup] " + popup.GetType().Name + " closed");
            popup.SendDisappearing();
        }

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        public Task PushModalAsync(Page modal, bool animated)
        {
            Page old = TopPage;
            modals.Add(modal);
            Switch(old, modal);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            if (modals.Count == 0)
                throw new InvalidOperationException("There is no modal page to pop");
            Page modal = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            Switch(modal, TopPage);
            return Task.FromResult(modal);
        }

        public IReadOnlyList<Page> ModalStack => modals;

        public IReadOnlyList<Page> NavigationStack => new Page[0];

        // Like Android's platform, it has no navigation stack of its own: that needs a NavigationPage.
        public Task PushAsync(Page page) => throw NoStack();
        public Task PushAsync(Page page, bool animated) => throw NoStack();
        public Task<Page> PopAsync() => throw NoStack();
        public Task<Page> PopAsync(bool animated) => throw NoStack();
        public Task PopToRootAsync() => throw NoStack();
        public Task PopToRootAsync(bool animated) => throw NoStack();
        public void InsertPageBefore(Page page, Page before) => throw NoStack();
        public void RemovePage(Page page) => throw NoStack();

        static Exception NoStack() => new InvalidOperationException("PushAsync and the like need a NavigationPage on Android");

        public void Dispose()
        {
            application.PropertyChanged -= OnApplicationPropertyChanged;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }

        void Switch(Page old, Page page)
        {
            old?.SendDisappearing();
            if (page == null)
                return;
            page.IsPlatformEnabled = true;
            Console.WriteLine("[page] " + page.GetType().Name);
            page.SendAppearing();
        }

        void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                SetMainPage(application.MainPage);
        }

        void OnAlert(Page sender, AlertArguments alert)
        {
            string button = alert.Accept ?? alert.Cancel;
            Console.WriteLine("[alert] " + alert.Title + ": " + alert.Message + " [" + button + "]");
            Looper.MainLooper.Post(() => alert.SetResult(alert.Accept != null));
        }

        void OnActionSheet(Page sender, ActionSheetArguments sheet)
        {
            string button = sheet.Buttons?.FirstOrDefault() ?? sheet.Destruction ?? sheet.Cancel;
            Console.WriteLine("[action sheet] " + sheet.Title + ": " + string.Join(" | ", sheet.Buttons ?? new string[0]) + " [" + button + "]");
            Looper.MainLooper.Post(() => sheet.SetResult(button));
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> where TView : View where TNativeView : global::Android.Views.View
    {
        public TNativeView Control { get; protected set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            if (e.NewElement != null && Control == null)
                Control = new global::Android.Widget.EditText(Forms.Context);
            base.OnElementChanged(e);
        }
    }
}
