/*
 * Builds, in code, a page that shows one assignment: its title, date, teacher or student-list
 * link, an optional web link and a row of tappable thumbnails. The constructor fetches the
 * assignment records once, takes the text fields from the first record and makes one thumbnail for
 * each record with a non-empty url. An activity indicator runs while thumbnails load, and
 * checkStatus stops it once every thumbnail has finished. Back navigation, from the back image or
 * the hardware button, pushes a fresh Assignment page modally, and OnDisappearing drops the page's
 * references.
 */
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelleBex.NetOps;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;

namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentDescription : ContentPage
    {
        /// <summary>
        /// Text fields start empty, so labels built from them read as just their prefix when no
        /// record supplies a value.
        /// </summary>
        string mobileNo = string.Empty, schoolLog = string.Empty, type = string.Empty,
               created_at = string.Empty, title = string.Empty, url = string.Empty,
               teacher_name = string.Empty, url1 = string.Empty;
        /// <summary>
        /// Kept only to rebuild the Assignment page when the user goes back.
        /// </summary>
        int school_id, studentId;
        dynamic dynJson;
        StackLayout stackImages, stackIndiacator;
        TapGestureRecognizer Image_tap;
        Image schoolLogo;
        Label notificationLabel, lblnotificationDate, lblnotificationMesage, lblteachername;
        StackLayout layout;
        ScrollView scrollView;
        public ActivityIndicator indicator;
        /// <summary>
        /// Imagecount is the number of thumbnails created; ImageLoadcount is the number of finished
        /// loads. checkStatus compares the two to stop the indicator.
        /// </summary>
        int Imagecount = 0, ImageLoadcount = 0;

        public AssignmentDescription(string _type, string _assignmentId, string _schoolLogo, string _mobileNo, int _school_id, int _studentId)
        {
            // The catch only rethrows, so any exception from the fetch or from building a Uri
            // reaches the code that creates this page.
            try
            {
                schoolLog = _schoolLogo;
                school_id = _school_id;
                studentId = _studentId;
                mobileNo = _mobileNo;
                type = _type;
                indicator = new ActivityIndicator { Color = Color.White };
                indicator.SetBinding(ActivityIndicator.IsVisibleProperty, new Binding("IsBusy", BindingMode.TwoWay));
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.TwoWay));
                // The indicator is visible from the start but not spinning; it spins only once a
                // thumbnail exists or starts loading.
                indicator.IsVisible = true;
                indicator.IsRunning = false;
                stackIndiacator = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 0 };
                stackImages = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 0 };

                if (_type == "Teacher")
                {
                    BackgroundImage = "tea_bg.png";
                }
                else
                {
                    BackgroundImage = "bgblack.png";
                }

                // Every field below comes from this result. If it is null, the page shows only its
                // prefixed labels and no thumbnails.
                dynJson = NetSync.GetAssignmentDesc(_assignmentId);
                if (dynJson != null)
                {
                    // The loop breaks after one pass, so title, date, teacher name and link come
                    // from the first record only.
                    foreach (var item in dynJson)
                    {
                        title = item.title;
                        created_at = item.created_at;
                        teacher_name = item.teacher_name;
                        url1 = item.url1;
                        break;
                    }

                    // A second pass over the same records: each record with a non-empty url adds
                    // one thumbnail. Records without a url add nothing.
                    foreach (var item in dynJson)
                    {
                        url = item.url;
                        if (!String.IsNullOrEmpty(url))
                        {
                            Imagecount = Imagecount + 1;
                            var stackImageIpad = new Image
                            {
                                WidthRequest = 100,
                                HeightRequest = 100,
                                MinimumHeightRequest = 100,
                                MinimumWidthRequest = 100,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.Center,
                                Aspect = Aspect.AspectFill
                            };
                            // new Uri throws on a malformed url, and the catch above passes that
                            // exception on.
                            stackImageIpad.Source = ImageSource.FromUri(new Uri(url));
                            // The thumbnail raises PropertyChanged with "IsLoading" when loading
                            // starts and ends. Each finish adds one to ImageLoadcount. With 3
                            // thumbnails, the indicator stops on the third finish.
                            stackImageIpad.PropertyChanged += (sender, args) =>
                            {
                                var image = (Image)sender;
                                if (args.PropertyName == "IsLoading")
                                {
                                    if (!image.IsLoading)
                                    {
                                        ImageLoadcount = ImageLoadcount + 1;
                                        checkStatus(ImageLoadcount);

                                    }
                                    else
                                    {
                                        indicator.IsRunning = true;
                                    }
                                }
                            };
                            // A new recognizer is made for each thumbnail. The field keeps only
                            // the last one, but each image holds its own in GestureRecognizers.
                            Image_tap = new TapGestureRecognizer();
                            Image_tap.Tapped += (s, e) =>
                            {
                                var imageView = (Image)s;
                                // The tapped Image and all the constructor arguments go to
                                // ImagePreview, so the preview can return to this assignment.
                                Navigation.PushModalAsync(new ImagePreview("AssignmentDescription", _type, imageView, "", _assignmentId, _schoolLogo, _mobileNo, _school_id, _studentId, ""));
                            };
                            stackImageIpad.GestureRecognizers.Add(Image_tap);
                            stackImages.Children.Add(stackImageIpad);
                        }

                        // Runs for every record, so the indicator starts as soon as the first
                        // thumbnail has been created.
                        if (Imagecount != 0)
                        {
                            indicator.IsRunning = true;
                        }

                    }


                }

                schoolLogo = new Image { Aspect = Aspect.AspectFit };
                // The logo path is added to Constants.SERVER_URL. The logo is built here but not
                // added to the layout below.
                schoolLogo.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));
                notificationLabel = new Label
                {
                    Text = "Assignment ",
                    Font = Font.SystemFontOfSize(NamedSize.Medium),
                    FontSize = 20,
                    BackgroundColor = Color.Transparent,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                lblnotificationDate = new Label
                {
                    Text = "Date:-" + created_at,
                    TextColor = Color.White,
                    Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };
                lblnotificationMesage = new Label
                {
                    Text = "Title:-" + title,
                    TextColor = Color.White,
                    Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Fill
                };
                // Teachers get a tappable "Student List" label; other users see the teacher's
                // name.
                if (_type == "Teacher")
                {
                    lblteachername = new Label
                    {
                        Text = "Student List",
                        TextColor = Color.FromHex("#FFC300"),
                        Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                    var studentListTap = new TapGestureRecognizer();
                    // Each tap fetches the student list for this assignment and shows it in a
                    // popup. OnBackButtonPressed closes that popup through
                    // PreviewStudListPopUp.popstatus.
                    studentListTap.Tapped += async (s, e) =>
                    {

                        var ajson = await NetSync.Student_list(_assignmentId, "Assignment");
                        await Navigation.PushPopupAsync(new PreviewStudListPopUp(ajson), true);
                    };
                    lblteachername.GestureRecognizers.Add(studentListTap);
                }
                else
                {
                    lblteachername = new Label
                    {
                        Text = "Teacher Name:-" + teacher_name,
                        TextColor = Color.White,
                        Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                }

                var image = new Image { Aspect = Aspect.AspectFit };
                // The same back-button image is chosen for each platform, with the third platform
                // reading it from the Images folder.
                image.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"));
                var imgBackTap = new TapGestureRecognizer();
                imgBackTap.Tapped += (s, e) =>
                {
                    // Back is done by pushing a new Assignment page modally, not by popping, so
                    // the navigation stack grows with each round trip.
                    Navigation.PushModalAsync(new Assignment(type, mobileNo,school_id,studentId, schoolLog));
                };
                image.GestureRecognizers.Add(imgBackTap);
                var absLayout = new AbsoluteLayout();
                // With AbsoluteLayoutFlags.All every value is proportional: x at 1% of the width,
                // y at 110% (below the layout's own height), width at 7.5% and height at 50% of
                // the absolute layout.
                AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.01, 1.1, .075, 0.5));
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
                absLayout.Children.Add(image);
                layout = new StackLayout
                {
                    Children = {
                        absLayout,
                        notificationLabel,lblnotificationMesage,
                        lblnotificationDate, lblteachername,
                    }
                };
                layout.Spacing = 20;
                // The link label is added only when the first record has a non-empty url1, and it
                // sits between the teacher line and the thumbnails.
                if (!string.IsNullOrEmpty(url1))
                {
                    var lblurl = new Label
                    {
                        Text = "Link:-" + url1,
                        TextColor = Color.FromHex("#FFC300"),
                        Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.Fill

                    };
                    var lblurlbtn = new TapGestureRecognizer();
                    lblurlbtn.Tapped += (s, e) =>
                    {
                        if (url1.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                        {
                            Device.OpenUri(new Uri(url1));
                        }
                        else
                        {
                            Device.OpenUri(new Uri("http://" + url1));
                        }
                    };
                    lblurl.GestureRecognizers.Add(lblurlbtn);

                    layout.Children.Add(lblurl);
                }
                // Thumbnails and the indicator go last, below all text, and the whole stack
                // scrolls.
                layout.Children.Add(stackImages);
                layout.Children.Add(indicator);
                scrollView = new ScrollView
                {
                    Content = layout
                };
                Content = scrollView;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Stops the indicator once the number of finished loads equals the number of thumbnails
        /// created. Any other count leaves it running.
        /// </summary>
        public void checkStatus(int ImageLoadcount)
        {
            if (ImageLoadcount == Imagecount)
            {
                indicator.IsRunning = false;
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the platform does not pop this page
        /// itself.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // If the student-list popup is open, the press closes it and clears the static flag.
            // Otherwise it goes back to the Assignment page the same way the back image does.
            if (PreviewStudListPopUp.popstatus == true)
            {
                PreviewStudListPopUp.popstatus = false;
                Navigation.PopPopupAsync(true);
            }
            else
            {
                Navigation.PushModalAsync(new Assignment(type, mobileNo,school_id,studentId, schoolLog));
            }
            return true;
        }

        /// <summary>
        /// Takes an EventArgs and has no override modifier, so it is a separate empty method and
        /// not the page's appearing hook.
        /// </summary>
        void OnAppearing(EventArgs e)
        {

        }

        /// <summary>
        /// Nulls the page content and every control field, then forces a garbage collection. After
        /// this the page has no content, and its controls exist only in the lambdas that captured
        /// them.
        /// </summary>
        protected override void OnDisappearing()
        {
            stackImages = null;
            layout = null;
            this.Content = null;
            dynJson = null;
            stackIndiacator = null;
            Image_tap = null;
            schoolLogo = null;
            notificationLabel = null;
            lblnotificationDate = null;
            lblnotificationMesage = null;
            lblteachername = null;
            scrollView = null;
            GC.Collect();
        }
    }
}
