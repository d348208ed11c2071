// Stand-in for Android's activities and intents (Android.App, Android.Content, Android.Content.PM, Android.OS
// Bundle, Android.Runtime): an Activity is a Context; StartActivityForResult hands an image pick to the
// device's gallery (Gallery.cs); FinishAffinity ends the main loop, and with it the app.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>The device answers image picks only: its gallery returns what the user picked, later,
        /// on the main thread.</summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Intent target = intent.Action == Intent.ActionChooser ? intent.Target : intent;
            if (target.Type == null || !target.Type.StartsWith("image/"))
                throw new NotSupportedException("This device has no app for " + target.Action + " " + target.Type);
            Intent data = Gallery.Pick(target.GetBooleanExtra(Intent.ExtraAllowMultiple, false));
            Looper.MainLooper.Post(() => OnActivityResult(requestCode, data == null ? Result.Canceled : Result.Ok, data));
        }

        public virtual void FinishAffinity()
        {
            Console.WriteLine("[app] closed");
            Looper.MainLooper.Quit();
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        /// <summary>
        /// This gives the activity itself, whereas on Android an activity's ApplicationContext is
        /// the process's Application object, not the activity.
        /// </summary>
        public virtual Context ApplicationContext => this;

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        internal const string ActionChooser = "android.intent.action.CHOOSER";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; private set; }
        public string Type { get; private set; }
        public Android.Net.Uri Data { get; set; }
        public ClipData ClipData { get; set; }
        internal Intent Target { get; private set; }

        /// <summary>
        /// The title is ignored here, while Android puts it into the chooser intent as its title
        /// extra.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser) { Target = target };

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>
        /// Data is left as it is, unlike Android, whose setType clears any data uri set before.
        /// </summary>
        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            extras[name] = value;
            return this;
        }

        internal bool GetBooleanExtra(string name, bool defaultValue) =>
            extras.TryGetValue(name, out object value) ? (bool)value : defaultValue;
    }

    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> items;

        internal ClipData(IEnumerable<Android.Net.Uri> uris)
        {
            items = uris.Select(uri => new Item(uri)).ToList();
        }

        public int ItemCount => items.Count;

        public Item GetItemAt(int index) => items[index];

        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }
}

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
