// Stand-in for Android's views and widgets (Android.Views.View, Android.Widget, drawables and
// Android.Support.V4.Content.ContextCompat): nothing is drawn; a Toast is written to the console.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
        }

        public Drawable Background { get; set; }

        public void SetBackgroundColor(Color color)
        {
        }
    }
}

namespace Android.Widget
{
    public class EditText : Android.Views.View
    {
        public EditText(Context context) : base(context)
        {
        }

        public void SetHighlightColor(Color color)
        {
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Console.WriteLine("[toast] " + text);
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>Resources are not loaded: any drawable id gives a blank drawable.</summary>
        public static Drawable GetDrawable(Context context, int id) => new Drawable();
    }
}
