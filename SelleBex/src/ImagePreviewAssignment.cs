/*
 * Shows one image full screen in a popup, with a back image that closes it. The constructor picks
 * a background from the role string and fills a ZoomImage either from an existing Image's source
 * or from a URL. It then places the image and the back button by proportion in an AbsoluteLayout.
 * The static popstatus flag is set when the popup is built and cleared by the back tap, and the
 * constructor also sets NotificationImagePreview.popstatus. OnDisappearing drops the content and
 * forces a collection.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

namespace SelleBex
{
    public class ImagePreviewAssignment : PopupPage
    {
        private string assignmentId = string.Empty;
        /// <summary>
        /// Static, so one flag is shared by every instance of this popup.
        /// </summary>
        public static bool popstatus = false;
        string type= string.Empty, schoolLogo= string.Empty;
        string mobileNo= string.Empty,formName= string.Empty;
        int studentId, school_id;
        public ImagePreviewAssignment(string _formName,string  _type,Image img, string url,string _assignmentId,string _schoolLogo, string _mobileNo, int _school_id, int _studentId)
        {
            popstatus = true;
            NotificationImagePreview.popstatus = true;
            formName = _formName;
            type = _type;
            schoolLogo = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _school_id;
            studentId = _studentId;
            assignmentId = _assignmentId;
            // Only "Parent" and "Principal" get their own backgrounds; any other value, null
            // included, falls to the teacher background.
            if (_type == "Parent")
            {
                BackgroundImage = "bgblack.png";
            }
            else if (_type == "Principal")
            {
                BackgroundImage = "pribg.png";
            }
            else
            {
                BackgroundImage = "tea_bg.png";
            }
            ZoomImage _img = new ZoomImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 600,
                WidthRequest = 200,
                AnchorY = 50
            };

            // A null or empty url means the passed Image supplies the source, so img must then be
            // non-null; otherwise url must be an absolute URI or the Uri constructor throws.
            if (string.IsNullOrEmpty(url))
            {
                _img.Source = img.Source;
            }
            else
            {
                _img.Source = ImageSource.FromUri(new System.Uri(url));
            }

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // only the last looks under Images/.
            Image buttonClose = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"),
                                           ImageSource.FromFile("backbtn.png"),
                                           ImageSource.FromFile("Images/backbtn.png")),
            };
            TapGestureRecognizer closeTGR = new TapGestureRecognizer();
            // The flag is cleared before the pop starts, and the pop task is not awaited.
            closeTGR.Tapped += (s, e) =>
            {
                popstatus = false;
                Navigation.PopPopupAsync();
            };
            AbsoluteLayout al = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All every value is a proportion: the button sits 2% across
            // and 5% down, sized at 10% of the width and 5% of the height.
            AbsoluteLayout.SetLayoutBounds(buttonClose, new Rectangle(0.02, 0.05, 0.1, .05));
            // A proportional y moves the child by y times the space left over; with height 1 that
            // space is zero, so the .2 has no effect and the image fills the layout.
            AbsoluteLayout.SetLayoutBounds(_img, new Rectangle(.0, .2, 1, 1));

            AbsoluteLayout.SetLayoutFlags(buttonClose, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(_img, AbsoluteLayoutFlags.All);
            // The image is added first so the button is drawn on top of it.
            al.Children.Add(_img);
            al.Children.Add(buttonClose);
            buttonClose.GestureRecognizers.Add(closeTGR);
            Content = al;
        }                
        protected override void OnDisappearing()
        {
            // Releasing the content before the forced collection lets the image and its source be
            // reclaimed once the popup leaves.
            this.Content = null;
            GC.Collect();
            base.OnDisappearing();
        }        
    }   
}
