/*
 * Registers the Forms dependency that opens the system image chooser for picking several images.
 * The result goes back to the activity's OnActivityResult under request code 200.
 */
using System;
using Android.Content;
using SelleBex;
using SelleBex.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(MediaService))]
namespace SelleBex.Droid
{
    public class MediaService : Java.Lang.Object, IMediaService
    {
        /// <summary>
        /// Has to match the code MainActivity checks when the picker returns.
        /// </summary>
        int IMAGES_SELECTED = 200;
        public void OpenGallery()
        {
            Android.Widget.Toast.MakeText(Xamarin.Forms.Forms.Context, "Select a maximum of 5 images", Android.Widget.ToastLength.Long).Show();
            Intent intent = new Intent(Intent.ActionPick);
            intent.SetType("image/*");
            intent.PutExtra(Intent.ExtraAllowMultiple, true);
            // This replaces the ActionPick set above, so the intent is sent as GetContent with the
            // image type and multi-select flag.
            intent.SetAction(Intent.ActionGetContent);
            ((Android.App.Activity)Xamarin.Forms.Forms.Context).StartActivityForResult(
                Intent.CreateChooser(intent, "Select photos"), IMAGES_SELECTED);
        }
    }
}
