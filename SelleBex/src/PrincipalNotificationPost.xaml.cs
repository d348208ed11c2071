/*
 * Builds a screen where a principal types a notification title and body, optionally attaches
 * gallery images or a URL, and sends it. The page shares static state with other pages:
 * Constants._images and Constants.SelecetedImageePath hold the picked images, Constants.flag gates
 * whether new picks are accepted, and TeacherAssignmentPost.url holds the chosen link. A gallery
 * tap clears that state and opens the native picker, whose results arrive through the
 * "ImagesSelected" message. A URL tap clears it and opens a URL popup. Send checks the inputs,
 * posts the text through NetSync, then uploads each picked image only if that post returned
 * "success", and finally resets the shared state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using PCLStorage;
using Plugin.Connectivity;
using SelleBex.Helpers;
using SelleBex.NetOps;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;

using Rg.Plugins.Popup.Pages;

namespace SelleBex
{
    public partial class PrincipalNotificationPost : ContentPage
    {
        /// <summary>
        /// Title editor. Only this editor is wired to OnEntryTextChanged, so only the title is
        /// capped at 100 characters.
        /// </summary>
        Editor NotificationTitleEntry;
        Editor NotificationEntry;
        public ActivityIndicator indicator;
        /// <summary>
        /// Radio buttons drawn as images. The page keeps no separate selected flag: selection is
        /// read back from the file name of each image's FileImageSource, with "R1stHalfSelect.png"
        /// meaning selected.
        /// </summary>
        Image galleryRadio, urlRadio;
        /// <summary>
        /// ImageSourceName is scratch space holding the file name of the radio image most recently
        /// inspected. Each handler overwrites it before comparing.
        /// </summary>
        string ImageSourceName = string.Empty, type = string.Empty;
        string mobileNo = string.Empty;
        string emailId = string.Empty;
        string schoolLogo = string.Empty;
        string Action = string.Empty;
        /// <summary>
        /// Set to "open" on iOS just before the native gallery opens. OnDisappearing checks it and
        /// skips its teardown while the picker covers this page.
        /// </summary>
        string gallary = string.Empty;
        /// <summary>
        /// filepath1 takes a copy of the shared URL at send time and is sent as the link, or as an
        /// empty string when none was chosen.
        /// </summary>
        string filepath = string.Empty, filepath1 = string.Empty;
        private readonly Image assignmentImage = new Image();
        int school_id;
        
		public PrincipalNotificationPost(string _emailId, string _schoolLogo, string _mobileNo, int _school_id,string _filepath,string _Media)
		{
            // Resets the shared static message and URL, so a value left by another page does not
            // count as a chosen link here.
            TeacherAssignmentPost.msg = "";
            TeacherAssignmentPost.url = "";
            emailId = _emailId;
            schoolLogo = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _school_id;
            type = "Principal";
            indicator = new ActivityIndicator
            {
                Color = Color.White
            };
            this.BackgroundImage = "pribg.png";
            emailId = _emailId;
            schoolLogo = _schoolLogo;

            var schoologo = new Image { Aspect=Aspect.AspectFit };
            // The logo value is a relative path that is appended to the server base URL.
            schoologo.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + schoolLogo));
			var notification = new Label{ Text="Notification",Font=Font.SystemFontOfSize (NamedSize.Large),FontSize=20, BackgroundColor = Color.Transparent, TextColor = Color.White };
			NotificationEntry = new Editor();
			NotificationEntry.TextColor = Color.White;
			NotificationEntry.BackgroundColor = Color.Transparent;
            NotificationTitleEntry = new Editor ();
            NotificationTitleEntry.TextColor = Color.White;
            NotificationTitleEntry.BackgroundColor = Color.Transparent;
            var archieve = new Label { Text="Archives",Font=Font.SystemFontOfSize (NamedSize.Large),FontSize=20,BackgroundColor= Color.Transparent, TextColor = Color.White};
            var archievetapGestureRecognizer =new TapGestureRecognizer();
            // Sets the archive page's static filter to "All" and then opens the archive page
            // modally.
            archievetapGestureRecognizer.Tapped += (s, e) => 
                { 
 	                NotificationFromPrincipal.notificationtype = "All";
                    Navigation.PushModalAsync(new NotificationFromPrincipal("Principal",school_id, schoolLogo,0,emailId,mobileNo));
            };					
            archieve.GestureRecognizers.Add(archievetapGestureRecognizer);
            NotificationTitleEntry.TextChanged += OnEntryTextChanged;
			var preview = new Label { Text = "Preview", Font = Font.SystemFontOfSize (NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };
			var previewtapGestureRecognizer = new TapGestureRecognizer();			
			// The preview popup shows the image bytes in Constants._images. It is refused while a
			// send is running, so the list is not viewed while it is being uploaded and cleared.
			previewtapGestureRecognizer.Tapped += (s, e) =>
				{
                    if (!indicator.IsRunning)
                    {
                        Navigation.PushPopupAsync(new NotificationImagePreview(Constants._images, mobileNo, school_id, 0,schoolLogo), true);
                    }
                    else {
                        DisplayAlert("Notification", Constants.progressMessge, "OK");
                    }
				};
			preview.GestureRecognizers.Add(previewtapGestureRecognizer);
            var sendbtn = new Image { Aspect=Aspect.Fill };
                // Device.OnPlatform takes its values in the order iOS, Android, WinPhone. Only the
                // third platform loads images from an "Images/" folder.
                sendbtn.Source = Device.OnPlatform(ImageSource.FromFile("send.png"), ImageSource.FromFile("send.png"), ImageSource.FromFile("Images/send.png"));

                var entryBackground = new Image { Aspect=Aspect.Fill };
            entryBackground.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));

            var titleBackground = new Image { Aspect = Aspect.Fill };
            titleBackground.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));

            urlRadio = new Image { Aspect = Aspect.Fill };
            urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));
            galleryRadio = new Image { Aspect = Aspect.Fill };
            galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
            // When the page opens with media "Gallery", a new Image replaces the gallery radio
            // before any tap or layout is attached. The selected version is therefore the one that
            // appears and receives taps.
            if (_Media == "Gallery")
            {
                galleryRadio = new Image { Aspect = Aspect.Fill };
                galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));
            }
            var galleryLabel = new Label { FontSize = 14, TextColor = Color.White, Text = "Gallery" };
            var urlLabel = new Label { FontSize = 14, TextColor = Color.White, Text = "Url" };

            var urlTap = new TapGestureRecognizer();
            // The URL radio selects itself, deselects the gallery radio and discards any picked
            // images. Setting flag to 0 lets the next gallery pick be accepted.
            urlTap.Tapped += (s, e) =>
                {                   
                    TeacherAssignmentPost.url = "";
                    Constants.flag = 0;
                    var urlSource = urlRadio.Source as FileImageSource;
                    if (urlSource != null)
                    {
                        ImageSourceName = urlSource.File;
                    }               
                    // A match on the unselected file name switches the URL radio to selected.
                    // Tapping it again when it is already selected leaves it as it is.
                    if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                    {
                        urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));
                    }
                    var gallerySource = galleryRadio.Source as FileImageSource;
                    if (gallerySource != null)
                    {
                        ImageSourceName = gallerySource.File;
                    }
                    if (ImageSourceName.ToString() == "R1stHalfSelect.png")
                    { 
                        galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                    }  
                    // Clearing the shared lists means switching to URL throws away earlier gallery
                    // picks. The Preview popup then shows nothing.
                    Constants._images.Clear();
                    Constants.SelecetedImageePath.Clear();
                    OpenUrlList();
                };
            urlLabel.GestureRecognizers.Add(urlTap);
            urlRadio.GestureRecognizers.Add(urlTap);

            var galleryTap = new TapGestureRecognizer();
            // The gallery radio mirrors the URL tap: it selects gallery, deselects URL, clears the
            // URL and the picked images, then asks for storage permission and opens the native
            // picker.
            galleryTap.Tapped += async (s, e) =>
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        // Marks that the native picker is about to cover the page, so that the
                        // OnDisappearing it causes does not tear the page down.
                        gallary = "open";
                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                    }
                TeacherAssignmentPost.url = "";
                    Constants.flag = 0;
                    var gallerySource = galleryRadio.Source as FileImageSource;
                    if (gallerySource != null)
                    {
                        ImageSourceName = gallerySource.File;
                    }                   
                    if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                    {
                        galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));
                    }
                    var urlSource = urlRadio.Source as FileImageSource;
                    if (urlSource != null)
                    {
                        ImageSourceName = urlSource.File;
                    }               
                    if (ImageSourceName.ToString() == "R1stHalfSelect.png")
                    { 
                        urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                    }
                // Storage permission is requested only when it is not already granted. The gallery
                // opens afterward whatever the result is.
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    status = results[Permission.Storage];
                }
                    // The lists are cleared before the picker opens, so a new pick replaces the
                    // old one instead of adding to it.
                    Constants._images.Clear();
                    Constants.SelecetedImageePath.Clear();
                    DependencyService.Get<IMediaService>().OpenGallery();
                };
            galleryLabel.GestureRecognizers.Add(galleryTap);
            galleryRadio.GestureRecognizers.Add(galleryTap);

            var sendtapGestureRecognizer = new TapGestureRecognizer();
            sendtapGestureRecognizer.Tapped += async (s, e) =>
            {
                // Ignores taps while a send is in progress, so the notification cannot be posted
                // twice.
                if (indicator.IsRunning)
                    return;
                indicator.IsRunning = true;
                await System.Threading.Tasks.Task.Delay(300);
                // Takes a copy of the shared URL now, so it can be checked and sent even if a
                // popup changes the static value later.
                filepath1 = TeacherAssignmentPost.url;
                bool entryflag = false;
                bool bool_url = false;
                var urlSource = urlRadio.Source as FileImageSource;
                if (urlSource != null)
                {
                    ImageSourceName = urlSource.File;
                }
                // bool_url is set when the URL radio is selected and entryflag when the gallery
                // radio is selected. When both are false, the notification is sent as text only.
                if (ImageSourceName.ToString() == "R1stHalfSelect.png")
                {
                    bool_url = true;
                }
                var gallerySource = galleryRadio.Source as FileImageSource;
                if (gallerySource != null)
                {
                    ImageSourceName = gallerySource.File;
                }
                if (ImageSourceName.ToString() == "R1stHalfSelect.png")
                {
                    entryflag = true;
                }
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Checks run in this order: both text fields, then images when gallery is
                    // chosen, then a URL when URL is chosen. For example, with gallery selected, a
                    // filled title and body, and no pick, the user sees "Please Select Images" and
                    // nothing is sent.
                    if (NotificationTitleEntry.Text == "" || NotificationTitleEntry.Text == null || NotificationEntry.Text == "" || NotificationEntry.Text == null)
                    {
                        await DisplayAlert("", "Please Fill all details", "OK");
                        indicator.IsRunning = false;
                    }
                    else if (entryflag == true && Constants.SelecetedImageePath.Count == 0)
                    {
                        await DisplayAlert("Notification", "Please Select Images", "OK");
                        indicator.IsRunning = false;
                    }
                    else if (bool_url == true && filepath1 == "")
                    {
                        await DisplayAlert("Notification", "Please Select Url", "OK");
                        indicator.IsRunning = false;
                    }
                    else
                    {

                        indicator.IsRunning = true;
                        // The text and optional link are always posted first. Only the exact
                        // string "success" counts as accepted, and any other value ends with the
                        // failure alert without uploading images.
                        string status = await new NetSync().SubmitPrincipalKnowledgeCenterFromServer(NotificationTitleEntry.Text, "Notification", emailId, NotificationEntry.Text, filepath1);
                        if (status == "success")
                        {
                            // Images are uploaded only after the text post succeeded, and only
                            // when the gallery radio is selected and at least one path was picked.
                            if (entryflag == true && Constants.SelecetedImageePath.Count != 0)
                            {
                                // Each image is uploaded as its own request, tied to the post by
                                // mobile number, school id and title. The first upload that fails
                                // stops the loop, so its status decides which message is shown.
                                // On a platform other than iOS or Android nothing is uploaded and
                                // the status stays "success".
                                foreach (string imgsrc in Constants.SelecetedImageePath)
                                {
                                    switch (Device.RuntimePlatform)
                                    {
                                        case Device.iOS:
                                            // The two upload calls take the mobile number and
                                            // school id in opposite orders: the iOS call puts the
                                            // mobile number first and the Android call puts the
                                            // school id first.
                                            status = await NetSync.UploadNotificationDetailsiOS(mobileNo, school_id, NotificationTitleEntry.Text, imgsrc);
                                            break;
                                        case Device.Android:
                                            status = await NetSync.PostTaskImageUpload(school_id, mobileNo, NotificationTitleEntry.Text, imgsrc);
                                            break;
                                    }
                                    if (status != "success")
                                        break;
                                }
                                // At this point status is the result of the last upload attempted.
                                // Any failed upload leaves the fields filled so the user can try
                                // again.
                                if (status == "success")
                                {
                                    await DisplayAlert("Notification", "Notification sent successfully ", "OK");
                                    NotificationEntry.Text = "";
                                    NotificationTitleEntry.Text = "";
                                    clear();
                                }
                                else
                                {
                                    await DisplayAlert("Notification", "Unable to Send Notification,Please try again", "OK");
                                }
                            }
                            else
                            {
                                // Text-only and URL notifications end here. Clearing the fields
                                // and calling clear() happens only after a success.
                                if (status == "success")
                                {
                                    await DisplayAlert("Notification", "Notification sent successfully ", "OK");
                                    NotificationEntry.Text = "";
                                    NotificationTitleEntry.Text = "";
                                    clear();
                                }
                                else
                                {
                                    await DisplayAlert("Notification", "Unable to Send Notification,Please try again", "OK");
                                }
                            }
                        }
                        else
                        {
                            await DisplayAlert("Notification", "Unable to Send Notification,Please try again", "OK");
                        }
                        // Every outcome of the server branch turns the indicator off, which
                        // accepts send taps again.
                        indicator.IsRunning = false;

                    }
                }

                else
                {
                    await DisplayAlert("", "Please check your WIFI or Data Connection", "OK");
                    indicator.IsRunning = false;
                }
            };
            sendbtn.GestureRecognizers.Add(sendtapGestureRecognizer);

            // With AbsoluteLayoutFlags.All, each rectangle holds x, y, width and height as
            // fractions of the layout. An x of 0.5 centers the view, and 0.05 keeps it near the
            // left edge.
            AbsoluteLayout.SetLayoutBounds(preview, new Rectangle(0.05, 0.1, 0.3, 0.1));
            AbsoluteLayout.SetLayoutBounds (archieve, new Rectangle (1.01, 0.1, 0.3, 0.1));
            AbsoluteLayout.SetLayoutBounds(schoologo, new Rectangle(0.5, -0.05, .2, 0.2));
            AbsoluteLayout.SetLayoutBounds(notification, new Rectangle(0.6, 0.2, 0.4, 0.18));
            AbsoluteLayout.SetLayoutBounds(titleBackground, new Rectangle(0.5, 0.27, 0.8, 0.1));

            // The title editor uses the same rectangle as titleBackground and is added after it,
            // so it is drawn over the background image.
            AbsoluteLayout.SetLayoutBounds (NotificationTitleEntry, new Rectangle (0.5, 0.27, 0.8, 0.1));

            AbsoluteLayout.SetLayoutBounds(galleryRadio, new Rectangle(0.42, 0.37, 0.055, 0.035));
            AbsoluteLayout.SetLayoutBounds (galleryLabel, new Rectangle (0.6, 0.387, 0.199, 0.08));

            AbsoluteLayout.SetLayoutBounds(urlRadio, new Rectangle(0.1, 0.37, 0.055, 0.035));
            AbsoluteLayout.SetLayoutBounds (urlLabel, new Rectangle (0.2, 0.387, 0.15, 0.08));

            AbsoluteLayout.SetLayoutBounds(entryBackground, new Rectangle(0.5, 0.65, 0.8, 0.38));
          
            AbsoluteLayout.SetLayoutBounds (NotificationEntry, new Rectangle (0.5, 0.65, 0.8, 0.38));
            AbsoluteLayout.SetLayoutBounds(sendbtn, new Rectangle(0.5, 0.92, 0.45, 0.1));
            AbsoluteLayout.SetLayoutFlags(preview, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags (archieve, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(schoologo, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(notification, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(titleBackground, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags (NotificationTitleEntry, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(galleryRadio, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags (galleryLabel, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(urlRadio, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags (urlLabel, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(entryBackground, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(NotificationEntry, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(sendbtn, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, 0.3, 0.3));
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);

            // The order of the children decides which view is drawn on top, with later views over
            // earlier ones. The indicator is added near the end so it covers the form while a send
            // runs.
            AbsoluteLayout layout = new AbsoluteLayout();
            layout.Children.Add(preview);
            layout.Children.Add(archieve);
            layout.Children.Add(schoologo);
            layout.Children.Add(notification);
            layout.Children.Add(titleBackground);
            layout.Children.Add(NotificationTitleEntry);
            layout.Children.Add(galleryRadio);
            layout.Children.Add(galleryLabel);
            layout.Children.Add(urlRadio);
            layout.Children.Add(urlLabel);
            layout.Children.Add(entryBackground);
            layout.Children.Add(NotificationEntry);
            layout.Children.Add(entryBackground);
            layout.Children.Add(sendbtn);
            layout.Children.Add(indicator);
            var backImage = new Image { Aspect = Aspect.Fill };
            backImage.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"));
            var backtapGestureRecognizer2 = new TapGestureRecognizer();
            // Back pushes a new PrincipalSubNotification modal instead of popping this page.
            backtapGestureRecognizer2.Tapped += (s, e) =>
            {
                Navigation.PushModalAsync(new PrincipalSubNotification(emailId, schoolLogo, mobileNo, school_id));
            };
            backImage.GestureRecognizers.Add(backtapGestureRecognizer2);
            AbsoluteLayout.SetLayoutBounds(backImage, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(backImage, AbsoluteLayoutFlags.All);
            layout.Children.Add(backImage);
             
            Content = layout;
            // Receives images picked in the native gallery, until the page is torn down.
            MessagingCenter.Subscribe<App, List<SelleBex.Helpers.ImageDataContainer>>(this, "ImagesSelected",
                (senderApp, imagesData) =>
                {                
                    try
                    {
                        // Picked images are added to both shared lists only while flag is 0. After
                        // the first batch flag becomes 1, so later batches are ignored until a URL
                        // or gallery tap resets it. For example, picking 3 images leaves both
                        // lists with 3 entries and flag at 1.
                        foreach(var imageData in imagesData)
                        {
                            var imageFromByte = new Image();
                    imageFromByte.Source = ImageSource.FromStream(() => new MemoryStream(imageData.imgbytearray));
                    if (Constants.flag == 0)
                    {
                        Constants._images.Add(imageData.imgbytearray);
                        Constants.SelecetedImageePath.Add(imageData.imgpath);
                    }
                        }
                        Constants.flag = 1;
                    }

                    catch (System.Exception ex)
                    {
                        // A failure while storing the picked images shows the shared exception
                        // message, with the title "Assignment".
                        DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
                    }
                });
        }

        /// <summary>
        /// If an edit takes the text past 100 characters, the editor goes back to its previous
        /// text. The handler is detached while the text is restored so that setting Text does not
        /// re-enter it. For example, pasting text that would make 120 characters restores the
        /// earlier text.
        /// </summary>
        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Editor)sender;
            if (entry.Text.Length > 100)
            {
                entry.TextChanged -= OnEntryTextChanged;
                entry.Text = e.OldTextValue;
                entry.TextChanged += OnEntryTextChanged;
            }
        }

        /// <summary>
        /// Opens the url list popup for the notification
        /// </summary>
        public async void OpenUrlList()
        {
            try
            {
                await Navigation.PushPopupAsync(new UrlList("Principal", emailId, school_id.ToString()), true);
            }
            catch (System.Exception ex)
            {
                DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
            }

        }

        /// <summary>
        /// Clear all images form notification
        /// </summary>
        public void clear()
        {
            Constants._images = new List<byte[]>();
            type = "";
            filepath1 = "";
            filepath = "";
            TeacherAssignmentPost.url = "";
            var gallerySource = galleryRadio.Source as FileImageSource;
            if (gallerySource != null)
            {
                ImageSourceName = gallerySource.File;
            }
            galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
            var urlSource = urlRadio.Source as FileImageSource;
            if (urlSource != null)
            {
                ImageSourceName = urlSource.File;
            }
            urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
            Constants.SelecetedImageePath.Clear();
            Constants._images.Clear();
        }

        //avoid memory Lack.
        protected override void OnDisappearing()
        {
			// An empty flag means the page is really leaving. In that case it unsubscribes from
			// image messages, drops its content and editors and clears the images, after which
			// this instance cannot be shown again. When the gallery trip set the flag, teardown is
			// skipped once.
			if (gallary == "")
			{
				base.OnDisappearing ();

				MessagingCenter.Unsubscribe<App, List<SelleBex.Helpers.ImageDataContainer>>(this, "ImagesSelected");

				Content = null;
				NotificationEntry = null;
				NotificationTitleEntry = null;
				urlRadio = null;
				galleryRadio = null;
				Constants._images.Clear ();
				GC.Collect ();               
			}
			// The flag is reset on every call, so only the disappearance caused by the gallery
			// skips teardown and the next one tears the page down.
			gallary = string.Empty;

        }

        /// <summary>
        /// Always returns true, so the system back action never pops this page on its own. It first
        /// closes an open preview popup, or a nested image preview inside it, and only otherwise
        /// moves to PrincipalSubNotification.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (NotificationImagePreview.popstatus)
            {
                if (ImagePreviewAssignment.popstatus)
                {
                    // When a nested image preview is open, only that popup is closed. The
                    // notification preview flag stays true, so the next back press closes the
                    // preview itself.
                    ImagePreviewAssignment.popstatus = false;
                    Navigation.PopPopupAsync(true);
                    NotificationImagePreview.popstatus = true;
                }
                else
                {
                    NotificationImagePreview.popstatus = false;
                    Navigation.PopPopupAsync(true);
                }
            }
            else 
            {
                // Leaving is refused while a send is running, and the progress message is shown
                // instead.
                if (!indicator.IsRunning)
                {
                    Navigation.PushModalAsync(new PrincipalSubNotification(emailId, schoolLogo, mobileNo,school_id));
                }
                else
                {
                    DisplayAlert("Notification", Constants.progressMessge, "OK");
                }
            }
            return true;
        }
    }
}
