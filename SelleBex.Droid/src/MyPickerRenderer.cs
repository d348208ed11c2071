/*
 * Replaces the default Android renderer for every Forms Picker, giving the native control a black
 * highlight and a rounded drawable background.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using SelleBex.Droid;

[assembly: ExportRenderer(typeof(Picker), typeof(MyPickerRenderer))]
namespace SelleBex.Droid
{
	class MyPickerRenderer : PickerRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);


			// Styling is applied whenever an element is attached or swapped.
			if (e.OldElement != null || e.NewElement != null)
			{
				// setting the background color of the picker
				Control.SetBackgroundColor(global::Android.Graphics.Color.Yellow);

				Control.SetHighlightColor(global::Android.Graphics.Color.Black);
				// This drawable replaces the yellow background color set just above.
				Control.Background = ContextCompat.GetDrawable(Forms.Context, Resource.Drawable.ActionBarRounded);
			}
		}
	}
}
