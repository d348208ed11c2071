/*
 * Hosts the Xamarin.Forms app and receives the result of the gallery picker started elsewhere with
 * request code 200. Each picked content URI is resolved to a file path through the content
 * resolver. Each resolved image is shrunk into JPEG bytes by ImageHelper and wrapped with its
 * path. The list is broadcast to the shared App through MessagingCenter under "ImagesSelected", so
 * Forms pages can subscribe to it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Rg.Plugins.Popup;
using SelleBex.Helpers;
using System.Collections.Generic;
using XamForms.Controls;
using Android.Graphics;
using Xamarin.Forms;

namespace SelleBex.Droid
{
    [Activity(Label = "SelleBex", Icon = "@drawable/applogo",Theme = "@style/MainTheme",MainLauncher = true,ConfigurationChanges = ConfigChanges.ScreenSize |ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Must equal the request code MediaService passes to StartActivityForResult, or picked
        /// images are ignored here.
        /// </summary>
        int IMAGES_SELECTED = 200;
        
        protected override void OnCreate(Bundle bundle)
        {
            // The tab bar and toolbar layouts have to be set before base.OnCreate, which inflates
            // them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            // Forms, then the calendar and popup plugins, are initialized before LoadApplication
            // so the App's pages can use them.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            XamForms.Controls.Droid.Calendar.Init();
            Popup.Init(this,bundle);

            // Initialize OneSignal app
            Com.OneSignal.OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").EndInit();
            LoadApplication(new App());
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Cancelled picks and results for other request codes fall through without sending any
            // message.
            if (requestCode == IMAGES_SELECTED && resultCode == Result.Ok)
            {
                List<ImageDataContainer> imagesContainer = new List<ImageDataContainer>();
                if (data != null)
                {
                    // Multiple selections arrive in ClipData; a single pick comes only in
                    // data.Data.
                    var clipData = data.ClipData;
                    if (clipData != null)
                    {
                        // With more than five items a toast is shown and no image is read, but the
                        // empty list is still sent below.
                        if (clipData.ItemCount <= 5)
                        {
                            for (int i = 0; i < clipData.ItemCount; i++)
                            {
                                Android.Net.Uri imagePath = clipData.GetItemAt(i).Uri;
                                string realPath = GetRealPathFromURI(imagePath);
                                // An empty path means the URI could not be resolved, so that image
                                // is skipped rather than decoded.
                                if (realPath == "")
                                    continue;
                                byte[] bitmapData = ImageHelper.ImageToBinary(realPath);
                                ImageDataContainer dataContainer = new ImageDataContainer(realPath, bitmapData);
                                imagesContainer.Add(dataContainer);
                            }
                        }
                        else
                        {
                            Toast.MakeText(this.ApplicationContext, "You have selected more than five images,please make another selection", ToastLength.Long).Show();
                        }
                    }
                    else
                    {
                        Android.Net.Uri imagePath = data.Data;
                        string realPath = GetRealPathFromURI(imagePath);
                        if (realPath != "")
                        {
                            byte[] bitmapData = ImageHelper.ImageToBinary(realPath);
                            ImageDataContainer dataContainer = new ImageDataContainer(realPath, bitmapData);
                            imagesContainer.Add(dataContainer);
                        }
                    }
                    // This runs whenever data is present, so subscribers may get a list holding
                    // zero to five images.
                    MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "ImagesSelected", imagesContainer);
                }
            }
        }
        /// <summary>
        /// Resolves a content URI to a file path. It first tries a "_data" column on the URI
        /// itself. Failing that, for a document URI it takes the part after the colon of the
        /// document id and looks that id up in MediaStore images. Returns an empty string when no
        /// path is found.
        /// </summary>
        public string GetRealPathFromURI(Android.Net.Uri contentURI)
        {
            Android.Database.ICursor cursor = null;
            string result = "";
            cursor = this.ContentResolver.Query(contentURI, null, null, null, null);
            cursor.MoveToFirst();
            int idx = cursor.GetColumnIndex("_data");
            if (idx != -1)
            {
                result = cursor.GetString(idx);
            }
            else if (Android.Provider.DocumentsContract.IsDocumentUri(this, contentURI))
            {
                Android.Database.ICursor cursor2 = null;
                // A document id such as "image:1234" splits into "image" and "1234"; an id with no
                // colon cannot be looked up, so the empty result is returned.
                string[] idParts = Android.Provider.DocumentsContract.GetDocumentId(contentURI).Split(':');
                if (idParts.Length < 2)
                {
                    return result;
                }
                string id = idParts[1];
                string selector = "_id=?";
                string[] projection = { "_data" };
                // The internal images store is searched first and the external one only when the
                // internal query returns no rows.
                cursor2 = this.ContentResolver.Query(Android.Provider.MediaStore.Images.Media.InternalContentUri, projection, selector, new String[] { id }, null);
                if (cursor2.Count == 0)
                {
                    cursor2 = this.ContentResolver.Query(Android.Provider.MediaStore.Images.Media.ExternalContentUri, projection, selector, new String[] { id }, null);
                }
                int column_index = cursor2.GetColumnIndexOrThrow("_data");
                // MoveToFirst is false when neither store has the id, leaving the result empty.
                if (cursor2.MoveToFirst())
                {
                    result = cursor2.GetString(column_index);
                }
            }
            return result;
        }
    }
}
