using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Launcher;
using SelleBex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

// One app at a time: Xamarin.Forms keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelleBex.Tests
{
    /// <summary>
    /// The app as a person uses it: started as stubs/Launcher starts it, with a fresh data folder, on a
    /// main thread of its own. A test reads the page shown, finds its views, taps them, and waits for pages
    /// and for the lines the app writes to the console ("[page] Login", "[alert] ...", "[toast] ...").
    /// Everything that touches the app's pages goes through OnMain, as on a device.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        static readonly TimeSpan timeout = TimeSpan.FromSeconds(15);
        static readonly StringBuilder console = new StringBuilder();

        readonly Thread mainThread;
        readonly int outputStart;
        readonly bool ownDataFolder;
        readonly string dataSetting = Environment.GetEnvironmentVariable(FileHelper.DataFolderSetting);
        Looper looper;
        Exception crash;

        static AppSession()
        {
            Console.SetOut(new Tee(Console.Out));
        }

        AppSession(string dataFolder)
        {
            SchoolServerForTests.Start();
            ownDataFolder = dataFolder == null;
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("sellebex-data-").FullName;
            Environment.SetEnvironmentVariable(FileHelper.DataFolderSetting, DataFolder);
            lock (console)
                outputStart = console.Length;
            var started = new TaskCompletionSource<Activity>();
            mainThread = new Thread(() =>
            {
                try
                {
                    AppLauncher.Run(activity =>
                    {
                        looper = Looper.MainLooper;
                        started.SetResult(activity);
                    });
                }
                catch (Exception e)
                {
                    crash = e;
                    started.TrySetException(e);
                }
            });
            mainThread.Start();
            Activity = (FormsAppCompatActivity)Wait(started.Task);
        }

        public string DataFolder { get; }

        public FormsAppCompatActivity Activity { get; }

        /// <summary>What the app has written to the console since it started.</summary>
        public string Output
        {
            get
            {
                lock (console)
                    return console.ToString(outputStart, console.Length - outputStart);
            }
        }

        /// <summary>The pages shown so far, by type name, in order.</summary>
        public string[] PagesShown => Output.Split('\n')
            .Where(line => line.StartsWith("[page] "))
            .Select(line => line.Substring("[page] ".Length))
            .ToArray();

        /// <summary>The page a person sees now: the top popup, else the top modal page, else MainPage.</summary>
        public Page CurrentPage => OnMain(() => Activity.CurrentPage);

        /// <summary>Starts the app with the data in dataFolder, or with none.</summary>
        public static AppSession Start(string dataFolder = null) => new AppSession(dataFolder);

        public T OnMain<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>();
            looper.Post(() =>
            {
                try { done.SetResult(func()); }
                catch (Exception e) { done.SetException(e); }
            });
            return Wait(done.Task);
        }

        public void OnMain(Action action) => OnMain(() => { action(); return true; });

        public TPage WaitForPage<TPage>() where TPage : Page
        {
            WaitUntil(() => CurrentPage is TPage, "page " + typeof(TPage).Name);
            return (TPage)CurrentPage;
        }

        public void WaitForOutput(string text) => WaitUntil(() => Output.Contains(text), "'" + text + "'");

        /// <summary>The first view of type T on the current page that matches.</summary>
        public T Find<T>(Func<T, bool> match = null) where T : Element =>
            OnMain(() => Activity.CurrentPage.Descendants().OfType<T>().First(match ?? (view => true)));

        /// <summary>Taps a button, or a view through its tap gesture recognizers.</summary>
        public void Tap(View view) => OnMain(() =>
        {
            if (view is Button button)
                button.SendClicked();
            foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        });

        public void Dispose()
        {
            // Closes the app as Android tears its activity down, so that nothing of it answers in the next session.
            if (mainThread.IsAlive)
                looper.Post(Activity.FinishAffinity);
            mainThread.Join(timeout);
            Environment.SetEnvironmentVariable(FileHelper.DataFolderSetting, dataSetting);
            if (ownDataFolder)
                Directory.Delete(DataFolder, true);
        }

        T Wait<T>(Task<T> task)
        {
            if (!task.Wait(timeout))
                throw crash != null
                    ? new Exception("The app crashed. It wrote:\n" + Output, crash)
                    : new TimeoutException("The app did not answer. It wrote:\n" + Output);
            return task.Result;
        }

        public void WaitUntil(Func<bool> condition, string what)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (!Holds(condition))
            {
                if (crash != null)
                    throw new Exception("The app crashed. It wrote:\n" + Output, crash);
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("Waited in vain for " + what + ". The app wrote:\n" + Output);
                Thread.Sleep(50);
            }
        }

        // A condition that looks for a view not there yet (First) holds not yet.
        static bool Holds(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (Exception e) when (e.GetBaseException() is InvalidOperationException)
            {
                return false;
            }
        }

        // Keeps a copy of the console for Output.
        sealed class Tee : TextWriter
        {
            readonly TextWriter original;

            public Tee(TextWriter original)
            {
                this.original = original;
            }

            public override Encoding Encoding => original.Encoding;

            public override void Write(char value)
            {
                lock (console)
                    console.Append(value);
                original.Write(value);
            }

            public override void Write(string value)
            {
                lock (console)
                    console.Append(value);
                original.Write(value);
            }
        }
    }
}
