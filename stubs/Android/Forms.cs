// Stand-in for Xamarin.Forms.Forms of Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android, not
// served here): Init gives Xamarin.Forms' core what the platform gives it, platform services on the app's
// main thread (Android.OS.Looper) and the system resources that Application asks for.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Android.Content.Context Context { get; private set; }

        public static void Init(Android.Content.Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices(activity);
            // The idiom is fixed at Phone in this stub, where Xamarin.Forms on Android chooses
            // phone or tablet from the device's screen.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Empty here, unlike Xamarin.Forms, which fills it with the platform's text styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class PlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            readonly Android.Content.Context activity;
            readonly Assembly[] assemblies;

            public PlatformServices(Android.Content.Context activity)
            {
                this.activity = activity;
                // The app's own assemblies: the activity's and those it references, so that DependencyService
                // finds the [assembly: Dependency] registrations of the Android head and of the shared code.
                Assembly app = activity.GetType().Assembly;
                assemblies = new[] { app }.Concat(app.GetReferencedAssemblies().Select(Assembly.Load)).Distinct().ToArray();
            }

            static Looper MainLooper => Looper.MainLooper;

            public bool IsInvokeRequired => !MainLooper.IsCurrentThread;

            /// <summary>
            /// Always Light here, whereas Xamarin.Forms reads the theme from the device's
            /// configuration.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => MainLooper.Post(action);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick()
                {
                    if (callback())
                        MainLooper.PostDelayed(Tick, interval);
                }
                MainLooper.PostDelayed(Tick, interval);
            }

            public Ticker CreateTicker() => new MainThreadTicker();

            public Assembly[] GetAssemblies() => assemblies;

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) =>
                Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            // Android's text sizes, in sp.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Title: return 24;
                    case NamedSize.Header: return 96;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorageFile();

            /// <summary>
            /// Only writes the URI to the console, where Xamarin.Forms opens it with an Android
            /// view intent.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("[uri] " + uri);

            public void QuitApplication() => ((Android.App.Activity)activity).FinishAffinity();

            // Nothing is drawn, so native views have no size.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest();
        }

        // Animations step on the main thread about sixty times a second.
        sealed class MainThreadTicker : Ticker
        {
            int run;

            protected override void EnableTimer()
            {
                int current = ++run;
                Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (current != run)
                        return false;
                    SendSignals();
                    return true;
                });
            }

            protected override void DisableTimer() => run++;
        }
    }

    /// <summary>Xamarin.Forms' core leaves this attribute to each platform.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
