/*
 * Builds, in code, a page where a principal writes a knowledge article (a title and a body), can
 * mark an optional URL, and submits it to the server through NetSync. State is shared through
 * static fields on other classes: TeacherAssignmentPost.url holds the chosen URL and is reset in
 * the constructor, on each URL tap and by clear(), and NotificationImagePreview.popstatus,
 * ImagePreviewAssignment.popstatus and UrlList.popUpOpenFlag drive the back button. The activity
 * indicator's IsRunning doubles as a busy flag that the submit and preview taps check. The URL
 * radio's image file name doubles as its selected state and is read back through
 * FileImageSource.File.
 */
using SelleBex.NetOps;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    public partial class PrincipalKnowledgePost : ContentPage
    {

        /// <summary>
        /// knowledgeTitleEntry holds the article title, which OnEntryTextChanged keeps to 100
        /// characters; knowledgeEntry holds the body, which has no length limit.
        /// </summary>
        Editor knowledgeEntry, knowledgeTitleEntry;
        /// <summary>
        /// filepath1 is a copy of TeacherAssignmentPost.url taken at submit time; ImageSourceName
        /// caches the last file name read from urlRadio.
        /// </summary>
        string selectRows = string.Empty, filepath1 = string.Empty, ImageSourceName = string.Empty, emailId = string.Empty, schoolLogo = string.Empty, mobileNo = string.Empty;
        int school_id;
        /// <summary>
        /// While IsRunning is true, a submit is in progress, so another submit is ignored and
        /// preview shows a wait alert.
        /// </summary>
        public ActivityIndicator indicator;
        /// <summary>
        /// Whether the URL option is selected is known only from this image's file name:
        /// R1stHalfSelect.png or R1stHalfUnSelect.png.
        /// </summary>
        Image urlRadio;
        
        public PrincipalKnowledgePost(string _emailId, string _schoolLogo, string _mobileNo, int _school_id)
        {
           
            // Resetting these statics keeps a message or URL left over from an earlier page from
            // being sent with this article.
            TeacherAssignmentPost.msg = "";
            TeacherAssignmentPost.url = "";
            emailId = _emailId;
            schoolLogo = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _school_id;
            indicator = new ActivityIndicator() { Color = Color.White };
            emailId = _emailId;
            BackgroundImage = "pribg.png";
            Image img_school_logo = new Image { Aspect = Aspect.AspectFit };
            // The logo path is appended to Constants.SERVER_URL, so it must be relative to that
            // base, e.g. "logo.png" gives SERVER_URL + "logo.png".
            img_school_logo.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));

            Label lbl = new Label { Text = "Knowledge ", Font = Font.SystemFontOfSize(NamedSize.Medium), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };

            knowledgeTitleEntry = new Editor();
            knowledgeTitleEntry.TextColor = Color.White;
            knowledgeTitleEntry.BackgroundColor = Color.Transparent;
            knowledgeEntry = new Editor { TextColor = Color.White, WidthRequest = 250, HeightRequest = 100, BackgroundColor = Color.Transparent };

            Label lblArchives = new Label { Text = "Archives", Font = Font.SystemFontOfSize(NamedSize.Medium), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };
            var cbkArchivess = new TapGestureRecognizer();
            cbkArchivess.Tapped += (s, e) =>
            {
                Navigation.PushModalAsync(new ParentKnowledge("Principal", mobileNo, school_id, 0, schoolLogo, emailId));
            };
            lblArchives.GestureRecognizers.Add(cbkArchivess);

            Label lblPreVivew = new Label { Text = "Preview", Font = Font.SystemFontOfSize(NamedSize.Medium), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };
            var cbkPreVivew = new TapGestureRecognizer();
            cbkPreVivew.Tapped += (s, e) =>
            {
                if (!indicator.IsRunning)
                {
                  
                    // Previews Constants._images, which each URL tap empties.
                    Navigation.PushPopupAsync(new NotificationImagePreview(Constants._images, mobileNo, school_id, 0, schoolLogo), true);
                }
                else
                {
                    DisplayAlert("Assignment", Constants.progressMessge, "OK");
                }
            };
            lblPreVivew.GestureRecognizers.Add(cbkPreVivew);

            knowledgeTitleEntry.TextChanged += OnEntryTextChanged;
           
            Image img_submit = new Image { Aspect = Aspect.Fill };
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order;
            // only the last one uses the Images/ folder path.
            img_submit.Source = Device.OnPlatform(ImageSource.FromFile("send.png"),
               ImageSource.FromFile("send.png"),
               ImageSource.FromFile("Images/send.png"));

            var cbkSubmit = new TapGestureRecognizer();
            cbkSubmit.Tapped += async (s, e) =>
            {
                // A second tap during a running submit returns at once, so the article cannot be
                // posted twice.
                if (indicator.IsRunning)
                {
                    return;
                }
                // The shared URL and row selection are copied at tap time, so changes made after
                // this point do not affect this submit.
                filepath1 = TeacherAssignmentPost.url;
                selectRows = StudListPopUp.selectRows;
                bool SelectFistHalf = false;
                if (CrossConnectivity.Current.IsConnected)
                {

                    indicator.IsRunning = true;
                    // Waits 300 ms after starting the spinner, which gives it time to draw before
                    // validation and the network call begin.
                    await Task.Delay(300);

                    // If the source is not a FileImageSource, ImageSourceName keeps the name from
                    // an earlier read.
                    var urlSource = urlRadio.Source as FileImageSource;
                    if (urlSource != null)
                    {
                        ImageSourceName = urlSource.File;
                    }

                    // Only the exact name "R1stHalfSelect.png" counts as selected; any other name
                    // means no URL is required.
                    if (ImageSourceName.ToString() == "R1stHalfSelect.png")
                    {
                        SelectFistHalf = true;
                    }

                    // Checks run in order: a missing title or body is reported first, then a
                    // selected URL option with no URL, and only then is anything sent.
                    if (knowledgeTitleEntry.Text == "" || knowledgeEntry.Text == "" || knowledgeTitleEntry.Text == null || knowledgeEntry.Text == null)
                    {
                        await DisplayAlert("Knowledge", "Please Fill all details", "OK");
                    }
                    else if (SelectFistHalf && filepath1 == "")
                    {

                        await DisplayAlert("Notification", "Please Select Url", "OK");
                    }
                    else
                    {
                        

                        // Only the exact reply "success" counts as saved; any other string shows
                        // the failure alert and keeps the typed text. filepath1 is "" when no URL
                        // was chosen.
                        if (await new NetSync().SubmitPrincipalKnowledgeCenterFromServer(knowledgeTitleEntry.Text, "Knowledge", emailId, knowledgeEntry.Text, filepath1) == "success")
                        {

                            await DisplayAlert("Knowledge", "Article saved successfully", "OK");
                            knowledgeEntry.Text = "";
                            knowledgeTitleEntry.Text = "";
                            // After a successful save, clear() empties the URL state and puts the
                            // radio back to unselected, ready for a new article.
                            clear();
                        }
                        else
                        {

                            await DisplayAlert("Knowledge", "Unable to Save Article,Please try again", "OK");
                        }
                    }
                    // Reached after every online branch, so a validation alert also stops the
                    // spinner; the offline branch never starts it.
                    indicator.IsRunning = false;
                }
                else
                {
                    await DisplayAlert("", "Please check your WIFI or Data Connection", "OK");
                }
            };
            img_submit.GestureRecognizers.Add(cbkSubmit);

            Image cbx = new Image { Aspect = Aspect.Fill };


            cbx.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
               ImageSource.FromFile("rec.png"),
               ImageSource.FromFile("Images/rec.png"));


            // outerRecBox and knowledgeBox are rec.png frames given the same bounds as the title
            // and body editors; they are added before those editors so the editors draw on top.
            Image outerRecBox = new Image { Aspect = Aspect.Fill };


            outerRecBox.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
               ImageSource.FromFile("rec.png"),
               ImageSource.FromFile("Images/rec.png"));

            Image knowledgeBox = new Image { Aspect = Aspect.Fill };


            knowledgeBox.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
               ImageSource.FromFile("rec.png"),
               ImageSource.FromFile("Images/rec.png"));

            urlRadio = new Image { Aspect = Aspect.Fill };


            urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
               ImageSource.FromFile("R1stHalfUnSelect.png"),
               ImageSource.FromFile("Images/R1stHalfSelect.png"));

            var cbkurl = new TapGestureRecognizer();
            cbkurl.Tapped += (s, e) =>
            {
                // Each URL tap drops any earlier URL before a new one is picked from the popup.
                Constants.flag = 0;
                TeacherAssignmentPost.url = "";
                var urlSource = urlRadio.Source as FileImageSource;
                if (urlSource != null)
                {
                    ImageSourceName = urlSource.File;
                }

                // A tap only switches unselected to selected; tapping while selected leaves it
                // selected, and only clear() unselects it.
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"),
                      ImageSource.FromFile("R1stHalfSelect.png"),
                      ImageSource.FromFile("Images/R1stHalfSelect.png"));
                }

                // Emptying the shared image lists stops the preview from showing images from an
                // earlier selection.
                Constants._images.Clear();
                Constants.SelecetedImageePath.Clear();
                // OpenUrlList() is async void and not awaited, so this handler returns before the popup
                // is shown.
                OpenUrlList();


            };


            Label urltxt = new Label { FontSize = 14, TextColor = Color.White };
            urltxt.GestureRecognizers.Add(cbkurl);
            urltxt.Text = "Url";
            // The radio image and the "Url" label share one recognizer, so tapping either does the
            // same thing.
            urlRadio.GestureRecognizers.Add(cbkurl);

            AbsoluteLayout layout = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All every value is proportional: x and y place the view
            // from 0 (left or top) to 1 (right or bottom), and width and height are fractions of
            // the layout. x = 1.01 puts Archives just past right-aligned, and the logo's y = -.05
            // lifts it slightly above the top.
            AbsoluteLayout.SetLayoutBounds(lblArchives, new Rectangle(1.01, .10, .30, .10));
            AbsoluteLayout.SetLayoutBounds(lblPreVivew, new Rectangle(.050, .10, .30, .10));
            AbsoluteLayout.SetLayoutBounds(img_school_logo, new Rectangle(0.5, -.05, .2, .2));



            AbsoluteLayout.SetLayoutBounds(lbl, new Rectangle(.6, .20, .4, .18));

            AbsoluteLayout.SetLayoutBounds(outerRecBox, new Rectangle(0.5, .27, .8, .10));
            AbsoluteLayout.SetLayoutBounds(knowledgeTitleEntry, new Rectangle(.5, .27, .8, .10));

            AbsoluteLayout.SetLayoutBounds(knowledgeBox, new Rectangle(.5, .65, .8, .38));
            AbsoluteLayout.SetLayoutBounds(knowledgeEntry, new Rectangle(.55, .65, .8, .38));

            AbsoluteLayout.SetLayoutBounds(img_submit, new Rectangle(.50, .92, .45, .10));
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, 0.3, 0.3));


            AbsoluteLayout.SetLayoutBounds(urlRadio, new Rectangle(0.12, .37, .055, .035));
            AbsoluteLayout.SetLayoutBounds(urltxt, new Rectangle(0.22, .397, .199, .08));
            AbsoluteLayout.SetLayoutFlags(lblArchives, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(lblPreVivew, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(img_school_logo, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(lbl, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(outerRecBox, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(knowledgeTitleEntry, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(knowledgeBox, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(knowledgeEntry, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(img_submit, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(urlRadio, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(urltxt, AbsoluteLayoutFlags.All);
            // Children draw in the order they are added, so the indicator sits above the editors
            // and the back button, added last, sits above everything.
            layout.Children.Add(urlRadio);
            layout.Children.Add(urltxt);
            layout.Children.Add(lblArchives);

            layout.Children.Add(lblPreVivew);

            layout.Children.Add(img_school_logo);

            layout.Children.Add(lbl);
            layout.Children.Add(outerRecBox);
            layout.Children.Add(knowledgeTitleEntry);
            layout.Children.Add(knowledgeBox);
            layout.Children.Add(knowledgeEntry);
            layout.Children.Add(img_submit);


            layout.Children.Add(indicator);

            Image addback = new Image { Aspect = Aspect.Fill };
            addback.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"),
                           ImageSource.FromFile("backbtn.png"),
                          ImageSource.FromFile("Images/backbtn.png"));

            var cbkbacktoHome = new TapGestureRecognizer();
            cbkbacktoHome.Tapped += (s, e) =>
            {
                // Back goes forward to a new modal Dashboard rather than popping this page.
                Navigation.PushModalAsync(new Dashboard("Principal", mobileNo, school_id, 0, schoolLogo, emailId));
            };
            addback.GestureRecognizers.Add(cbkbacktoHome);
            AbsoluteLayout.SetLayoutBounds(addback, new Rectangle(0.01, 0.04, .075, .05));
            AbsoluteLayout.SetLayoutFlags(addback, AbsoluteLayoutFlags.All);
            layout.Children.Add(addback);
            this.Content = layout;




        }
        /// <summary>
        /// Opens the URL picker popup with the role "Principal", the mobile number and the school
        /// id as a string; any exception from pushing it becomes a generic alert.
        /// </summary>
        public async void OpenUrlList()
        {
            try
            {

                await Navigation.PushPopupAsync(new UrlList("Principal", mobileNo, school_id.ToString()), true);


            }
            catch (Exception ex)
            {
                DisplayAlert("Notification", Constants.exceptionMessge, "OK");
            }

        }
       

        /// <summary>
        /// Resets the URL selection after a save: the local and shared URL are emptied and the
        /// radio is set back to unselected. ImageSourceName keeps the name read before the reset
        /// until the next read.
        /// </summary>
        public void clear()
        {

            selectRows = "";
            filepath1 = "";
            TeacherAssignmentPost.url = "";

            var urlSource = urlRadio.Source as FileImageSource;
            if (urlSource != null)
            {
                ImageSourceName = urlSource.File;
            }


            urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                             ImageSource.FromFile("R1stHalfUnSelect.png"),
                             ImageSource.FromFile("Images/R1stHalfUnSelect.png"));


        }

        /// <summary>
        /// Always returns true, so the system never runs its own back action. If a preview or URL
        /// popup is flagged open, an ImagePreviewAssignment popup on top is popped first and
        /// NotificationImagePreview stays flagged, so the next back press closes that one.
        /// Otherwise both flags are cleared and the top popup is popped. With no popup open, a
        /// modal Dashboard is pushed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (NotificationImagePreview.popstatus == true || UrlList.popUpOpenFlag == true)
            {
                if (ImagePreviewAssignment.popstatus == true)
                {
                    ImagePreviewAssignment.popstatus = false;
                    Navigation.PopPopupAsync(true);
                    NotificationImagePreview.popstatus = true;
                }
                else
                {
                    UrlList.popUpOpenFlag = false;
                    NotificationImagePreview.popstatus = false;
                    Navigation.PopPopupAsync(true);
                }
            }
            else
            {
                Navigation.PushModalAsync(new Dashboard("Principal", mobileNo, school_id, 0, schoolLogo, emailId));
            }
            return true;
        }
        /// <summary>
        /// Drops the layout and the editor and radio references, then forces a garbage collection.
        /// The constructor is the only place that builds them.
        /// </summary>
        protected override void OnDisappearing()
        {
            Content = null;
            knowledgeEntry = null;
            knowledgeTitleEntry = null;
            urlRadio = null;
            GC.Collect();
        }

        /// <summary>
        /// When the text goes over 100 characters, the whole previous value is restored, not a
        /// cut-down version: pasting enough to reach 105 characters brings back the text from
        /// before the paste. The handler is removed while Text is set back so that this change does
        /// not call it again.
        /// </summary>
        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = ((Editor)sender).Text;

            if (((Editor)sender).Text.Length > 100)
            {

                string chk = ((Editor)sender).Text;
                ((Editor)sender).TextChanged -= OnEntryTextChanged;
                ((Editor)sender).Text = e.OldTextValue;
                ((Editor)sender).TextChanged += OnEntryTextChanged;



            }
        }

    }
}
