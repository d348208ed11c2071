// Stand-in for Android's part in starting the app: on the main thread, it creates the activity that the app
// marks MainLauncher, calls its OnCreate, and runs the main thread's loop until the app closes
// (FinishAffinity) or, when started from a console, its standard input ends.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.App;
using Android.OS;

namespace Launcher
{
    public static class AppLauncher
    {
        public const string AppAssembly = "SelleBexDroid";

        static void Main()
        {
            Run(activity =>
            {
                Looper looper = Looper.MainLooper;
                new Thread(() =>
                {
                    while (Console.ReadLine() != null)
                    {
                    }
                    looper.Quit();
                }) { IsBackground = true }.Start();
            });
        }

        /// <summary>Makes the calling thread the app's main thread and runs the app on it until it closes;
        /// started is called on it with the activity once OnCreate has returned.</summary>
        public static void Run(Action<Activity> started = null)
        {
            Looper.PrepareMainLooper();
            Looper.MainLooper.Post(() =>
            {
                Type type = Assembly.Load(AppAssembly).GetTypes()
                    .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                var activity = (Activity)Activator.CreateInstance(type);
                MethodInfo onCreate = typeof(Activity).GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic);
                try
                {
                    onCreate.Invoke(activity, new object[] { null });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                started?.Invoke(activity);
            });
            Looper.Loop();
        }
    }
}
