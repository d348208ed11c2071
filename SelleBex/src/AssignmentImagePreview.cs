/*
 * Builds a popup that shows a scrollable vertical list of thumbnails decoded from byte arrays. A
 * header sits over the list and holds a close image, a "Stu-List" label and, when
 * TeacherAssignmentPost.url is non-empty, a tappable link. Tapping a thumbnail pushes an
 * ImagePreviewAssignment popup with that image and the constructor's school and student values.
 * Tapping "Stu-List" pushes a PreviewStudListPopUp built from StudListPopUp.selectRows. The static
 * popstatus flag is raised when the page is built and lowered by the close tap, and leaving the
 * page clears its content and references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.IO;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
namespace SelleBex
{
    public class AssignmentImagePreview : PopupPage
    {
        StackLayout stackImages;
        StackLayout formComponentsSL;
        TapGestureRecognizer Image_tap;
        /// <summary>
        /// Static, so one value is shared by every instance; it is set false only by the close tap,
        /// not when the page goes away in some other way.
        /// </summary>
        public static bool popstatus;
        
        public AssignmentImagePreview(List<byte[]> _images,string _mobileNo,int _school_id,int _studentId,string _schoolLogo)          
        {
            popstatus = true;
             
            this.BackgroundImage = "tea_bg.png";
            stackImages = new StackLayout() { Orientation = StackOrientation.Vertical };
            // The 120 top padding keeps the thumbnails below the header layout, which starts at
            // the same origin in absLayout and is added after the thumbnails, so it draws on top
            // of them.
            stackImages.Padding = new Thickness(0, 120, 0, 0);
        
            formComponentsSL = new StackLayout();
            formComponentsSL.Padding = new Thickness(5, 10);

            foreach (var image in _images)
            {
                var temp = new Image()
                {
                    WidthRequest=100,HeightRequest=100,MinimumHeightRequest=100,MinimumWidthRequest=100,
                    VerticalOptions = LayoutOptions.Center, 
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill
                    
                };
                // The factory makes a fresh MemoryStream over the same bytes each time the image
                // loads, so a stream already read by one load is never reused.
                temp.Source = ImageSource.FromStream(() => new MemoryStream(image));
                // Each thumbnail gets its own recognizer, and the field ends up holding only the
                // last one.
                Image_tap = new TapGestureRecognizer();
                Image_tap.Tapped += (s, e) =>
                {
                    // The sender is the thumbnail that was tapped, so its already-decoded image is
                    // passed on instead of the byte array.
                    var tappedImage = (Image)s;
                    Navigation.PushPopupAsync(new ImagePreviewAssignment("AssignmentImagePreview", "Teacher", tappedImage, "","",_schoolLogo,_mobileNo,_school_id,_studentId));
                };
                temp.GestureRecognizers.Add(Image_tap);
                stackImages.Children.Add(temp);

            }

            
          
                var studList = new Label()
                {
                    Text = "Stu-List",
                    Font = Font.SystemFontOfSize(NamedSize.Large),
                    FontSize = 20,
                    BackgroundColor = Color.Transparent,
                    TextColor = Color.FromHex("#FFC300")

                };
                TapGestureRecognizer tap1 = new TapGestureRecognizer();
                tap1.Tapped += (s, e) =>
                {
                    Navigation.PushPopupAsync(new PreviewStudListPopUp(StudListPopUp.selectRows));
                };
                studList.GestureRecognizers.Add(tap1);

            
            ///////////////////////
            var url = new Label()
              {
                  Text = "Link : "+TeacherAssignmentPost.url,
                  Font = Font.SystemFontOfSize(NamedSize.Large),
                  FontSize = 20,
                  BackgroundColor = Color.Transparent,
                  TextColor = Color.FromHex("#FFC300")

              };
            TapGestureRecognizer tap2 = new TapGestureRecognizer();
            tap2.Tapped += (s, e) =>
            {
                Uri uri = null;
                if (!(TeacherAssignmentPost.url.Contains("http") && Uri.TryCreate(TeacherAssignmentPost.url, UriKind.Absolute, out uri)))
                    Uri.TryCreate("http://" + TeacherAssignmentPost.url, UriKind.Absolute, out uri);
                if (uri != null)
                    Device.OpenUri(uri);
            };
            url.GestureRecognizers.Add(tap2);
            /////////////
            Image ImgClose = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png")) };

            TapGestureRecognizer closeTap = new TapGestureRecognizer();
            closeTap.Tapped += (s, e) =>
            {
                popstatus = false;
                Navigation.PopPopupAsync();
            };

            ImgClose.GestureRecognizers.Add(closeTap);
         
            var layout = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All every value is proportional: x and y place the view
            // within the free space, and width and height are fractions of the layout's size.
            AbsoluteLayout.SetLayoutBounds(studList, new Rectangle(0.8, 0.04, 0.25, 0.2));
            AbsoluteLayout.SetLayoutBounds(ImgClose, new Rectangle(0.01, 0.04, 0.1, 0.3));
            AbsoluteLayout.SetLayoutBounds(url, new Rectangle(0.01, 0.2, 0.9, 0.4));
            AbsoluteLayout.SetLayoutFlags(ImgClose, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(studList, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(url, AbsoluteLayoutFlags.All);
            // An empty or null url yields exactly "Link : ", so the link label is left out and the
            // default positions stay. With a link, the label is added, Stu-List moves right to 0.9
            // and the close image shrinks to 0.05 by 0.05.
            if (url.Text != "Link : ")
            {
                AbsoluteLayout.SetLayoutBounds(studList, new Rectangle(0.9, 0.04, 0.25, 0.2));
                AbsoluteLayout.SetLayoutBounds(ImgClose, new Rectangle(0.01, 0.04, 0.05, 0.05));    
                layout.Children.Add(url);
            }
              
          
            layout.Children.Add(studList);
            layout.Children.Add(ImgClose);
            AbsoluteLayout absLayout = new AbsoluteLayout()
            {
                Children = 
                {
                        stackImages,
                        layout
                },
                Padding = new Thickness(0, 20, 0, 0)
            };

            absLayout.VerticalOptions = LayoutOptions.StartAndExpand;
            absLayout.HorizontalOptions = LayoutOptions.StartAndExpand;
            // The header layout and stackImages are shown together whether or not there is a link.
            ScrollView scroll = new ScrollView()
            {
                Content = absLayout
            };
            Content = scroll;
        }
        protected override void OnDisappearing()
        {
            // Dropping Content and the fields releases the thumbnail images; the constructor does
            // not run again, so this instance shows nothing if it is displayed later.
            Content = null;
            stackImages = null;
            formComponentsSL = null;
            Image_tap = null;
            GC.Collect();
            base.OnDisappearing();

        }
    }
}
