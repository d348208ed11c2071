/*
 * Builds a teacher screen for sending a notice to one class and division, either to all pupils or
 * to pupils picked in a popup, with an optional URL. The constructor fetches classes and divisions
 * through NetSync and fills the class picker and a name-to-id map. When a non-empty type is
 * passed, it also restores the class, division, text and child choice it was given. Picking a
 * class refilters the cached division data, and picking "Multiple Student" opens StudListPopUp,
 * whose static selectRows carries the chosen pupils back. Tapping the send image checks the form,
 * maps names to ids, calls SaveNotification and then empties the form with clear().
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using SelleBex.NetOps;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    public partial class TeacherNotificationPost : ContentPage
    {     
        /// <summary>
        /// flag becomes 1 once the class handler has run for a real selection, and Send refuses to
        /// go on while it is 0; flag1 becomes 1 when a division is chosen.
        /// </summary>
        int flag = 0, flag1 = 0, flag2 = 0;
        int school_id = 0;
        /// <summary>
        /// The file name of this image is the URL toggle's state: Send treats "R1stHalfSelect.png"
        /// as "a URL is required", and clear() sets it back to the unselected file.
        /// </summary>
        private Image urlRadio;

        /// <summary>
        /// Holds the URL copied from TeacherAssignmentPost.url when Send is tapped; it is passed as
        /// the last argument of SaveNotification.
        /// </summary>
        string filepath1 = string.Empty;
        /// <summary>
        /// Last file name read from urlRadio; if the source is not a FileImageSource, it keeps its
        /// previous value.
        /// </summary>
        string ImageSourceName = string.Empty;
        string selectRows = string.Empty;
        /// <summary>
        /// Passed to UrlList. While it is empty, the child picker handler clears the pupil
        /// selection and may open the pupil popup.
        /// </summary>
        string type = string.Empty;
        string mobileNo = string.Empty;
        string schoolLogo = string.Empty;
        string schoolName = string.Empty;
        /// <summary>
        /// Scratch values reused by the constructor's loops over the class list.
        /// </summary>
        string standard_id = string.Empty;
        string standard = string.Empty;
        MyPicker classPicker;
        MyPicker divisionPicker;
        MyPicker redioPicker;

        Editor notificationEntry;
        /// <summary>
        /// Class list from the server; each item is read for standard, standard_id and
        /// profile_pictureName.
        /// </summary>
        dynamic dynJson;
        /// <summary>
        /// Division list fetched once. Each item has division, division_id and standard_id, so a
        /// class change can refilter it without another request.
        /// </summary>
        dynamic dynJsonDiv;

        /// <summary>
        /// The most recent pupil popup; OnDisappearing drops it.
        /// </summary>
        StudListPopUp popuppage;
        public ActivityIndicator indicator;

        /// <summary>
        /// Class display name to id. Dictionary.Add throws on a repeated name, and Convert.ToInt16
        /// throws on an id that is not a number in the short range.
        /// </summary>
        Dictionary<string, short> nameToId = new Dictionary<string, short>();
        /// <summary>
        /// Division name to id for the currently chosen class only; it is rebuilt on each class
        /// change and in the restore branch.
        /// </summary>
        Dictionary<string, short> divisionNameToId = new Dictionary<string, short>();


        /// <summary>
        /// _type, _standard_id, _division_id, _Text and _selectRows are only used to restore a form
        /// when _type is non-empty; otherwise a blank form is shown.
        /// </summary>
        public TeacherNotificationPost(string _mobileNo,int _school_id, string _type, int _standard_id, int _division_id,string _Text , string _selectRows)
        {
            TeacherNotificationPostFunction(_mobileNo, _school_id, _type, _standard_id, _division_id, _Text, _selectRows);
        }

        /// <summary>
        /// Builds the whole page and wires every handler; it needs the network calls to return
        /// before the pickers can be filled.
        /// </summary>
        public void TeacherNotificationPostFunction(String _mobileNo,int _school_id, string _type, int _standard_id, int _division_id, string _Text, string _selectRows)
        {
            // These statics are shared with other screens, so they are reset first. Otherwise a
            // link, message or pupil selection left over from an earlier screen would be sent with
            // this notice. The pupil selection becomes the one passed in, empty for a blank form.
            TeacherAssignmentPost.msg = "";
            TeacherAssignmentPost.url = "";
            StudListPopUp.selectRows = _selectRows;
            // IsRunning doubles as a busy flag: Preview and Send both check it before doing
            // anything.
            indicator = new ActivityIndicator { Color = Color.White };
            type = _type;
            // The selection is read again when Send is tapped.
            selectRows = StudListPopUp.selectRows;

            mobileNo = _mobileNo;
            school_id = _school_id;           


            BackgroundImage = "tea_bg.png";
            nameToId.Clear();
            // Called synchronously here, so the page waits for the class list before building any
            // controls.
            dynJson = NetSync.FetchClasses(_mobileNo, _school_id.ToString());

            // Only the first item's profile_pictureName is used as the logo; with an empty list,
            // schoolLogo stays "".
            foreach (dynamic item in dynJson)
            {
                schoolLogo = item.profile_pictureName;
                break;
            }
            var image3 = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + (schoolLogo ?? "")))
            };

            var lblArchives = new Label
            {
                Text = "Archives",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
            };
            var lblArchives_GestureRecognizer = new TapGestureRecognizer();
            lblArchives_GestureRecognizer.Tapped += (s, e) =>
            {
                // Archives opens the Notification page modally with the same mobile number, school
                // and logo.
                Navigation.PushModalAsync(new Notification("Teacher",_mobileNo,_school_id,0,schoolLogo));
            };
            lblArchives.GestureRecognizers.Add(lblArchives_GestureRecognizer);

            var lblPreview = new Label
            {
                Text = "Preview",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
            };
            var lblPreview_GestureRecognizer = new TapGestureRecognizer();
            lblPreview_GestureRecognizer.Tapped += (s, e) =>
            {
                // Preview is refused while a send is running, with the shared progress message.
                if(!indicator.IsRunning)
                { 
                // Shows the images in the shared Constants._images list; choosing a URL or
                // clearing the form empties that list.
                Navigation.PushPopupAsync(new AssignmentImagePreview(Constants._images,_mobileNo,_school_id,0,schoolLogo),true);
                }
                else
                {
                    DisplayAlert("Assignment", Constants.progressMessge, "OK");
                    return;
                }
            };
            lblPreview.GestureRecognizers.Add(lblPreview_GestureRecognizer);

            classPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent
            };
            classPicker.Title = "Select Class";

            // Picker entries and map keys are both the display name, so later lookups go by name,
            // not by position.
            foreach (dynamic item in dynJson)
            {
                standard = item.standard;
                standard_id = item.standard_id;
                classPicker.Items.Add(standard);
                nameToId.Add(standard, Convert.ToInt16(standard_id));
            }

            // Divisions are fetched once here and only filtered locally afterwards.
            dynJsonDiv = NetSync.FetchDivision(_mobileNo,_school_id.ToString());


            // Attached before the restore branch, so setting SelectedItem there runs this handler
            // too. The handler sets flag to 1, which Send requires.
            classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged;

            divisionPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent
            };
            divisionPicker.Title = "Select Division";
            divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;

            notificationEntry = new Editor
            {
                FontSize = 17,
                TextColor = Color.White,
                BackgroundColor = Color.Transparent
            };

            redioPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent
            };

            // Index 0 is "Select All" and index 1 is "Multiple Student"; Send passes the chosen
            // text itself to the server.
            redioPicker.Title = "Select Child";
            redioPicker.Items.Add("Select All");
            redioPicker.Items.Add("Multiple Student");

            if (_type != "")
            {
                _type = "";
                 
                string temp = string.Empty;
                // Picks the class whose id text matches, for example _standard_id 5 matches
                // standard_id "5".
                foreach (dynamic item in dynJson)
                {
                    standard = item.standard;
                    standard_id = item.standard_id;
                    if (standard_id == _standard_id.ToString())
                    {
                        classPicker.SelectedItem = standard;
                    }
                }

                divisionNameToId.Clear();
                divisionPicker.Items.Clear();
                // Rebuilds the divisions for the restored class, replacing what the class handler
                // just built.
                foreach (dynamic item in dynJsonDiv)
                {
                    string division = item.division;
                    // temp is assigned before both tests, so the id check below compares this
                    // item's division_id.
                    temp = item.division_id;
                    if (item.standard_id == _standard_id.ToString())
                    {
                        divisionPicker.Items.Add(division);
                        divisionNameToId.Add(division, Convert.ToInt16(temp));
                    }

                    // This check runs for every item, not only for the restored class's divisions,
                    // and selects by division id.
                    if (temp == _division_id.ToString())
                    {
                        divisionPicker.SelectedItem = division;
                    }
                }

                notificationEntry.Text = _Text;
                // Set to "Multiple Student" before its handler is attached on the next line. This
                // keeps the pupil popup from opening here and keeps the passed selection in
                // StudListPopUp.selectRows from being cleared.
                redioPicker.SelectedIndex = 1;
            }
            redioPicker.SelectedIndexChanged +=
                redioPicker_SelectedIndexChanged;

            // Emptied after the restore so that later child picker changes run the popup logic,
            // which needs type == "".
            type = "";
            var SendBTN = new Button
            {
                Text = "Send Notification",
                
                BackgroundColor = Color.Transparent,
                TextColor = Color.Black
            };


            AbsoluteLayout layOut = new AbsoluteLayout();

            // This image acts as the send button; its tap handler is wired at the end of the
            // method.
            var imgLogoTeacher = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("send.png"),
                 ImageSource.FromFile("send.png"),
                 ImageSource.FromFile("Images/send.png"))
            };

            // The rec.png frames sit behind the pickers and the editor with matching bounds;
            // imgBlue4 and classPicker, for example, both use (.24, .16, .99, .1).
            var imgBlue1 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("Images/rec.png"))
            };

            var imgBlue2 = new Image();
            imgBlue2.Aspect = Aspect.Fill;
            imgBlue2.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"),
            ImageSource.FromFile("rec.png"),
            ImageSource.FromFile("Images/rec.png"));

            var imgBlue3 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("Images/rec.png"))
            };

            var imgBlue4 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("Images/rec.png"))
            };

            var imgBlue5 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("Images/rec.png"))
            };

            var imgBlue6 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("Images/rec.png"))
            };

            var imgBlue7 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("Images/rec.png"))
            };

            urlRadio = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(
                    ImageSource.FromFile("R1stHalfUnSelect.png"),
                    ImageSource.FromFile("R1stHalfUnSelect.png"),
                    ImageSource.FromFile("Images/R1stHalfSelect.png"))
            };
            var urlLabel = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "Url"
            };

            var urlTap = new TapGestureRecognizer();
            // Tapping the URL radio or its label only turns it on, never off. It drops any earlier
            // URL and shared images and then opens the URL list.
            urlTap.Tapped += (s, e) =>
            {
                Constants.flag = 0;
                TeacherAssignmentPost.url = "";
                var urlSource = urlRadio.Source as FileImageSource;
                if (urlSource != null)
                {
                    ImageSourceName = urlSource.File;
                }
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    urlRadio.Source = Device.OnPlatform<ImageSource>(
                        ImageSource.FromFile("R1stHalfSelect.png"),
                        ImageSource.FromFile("R1stHalfSelect.png"),
                        ImageSource.FromFile("Images/R1stHalfSelect.png")); 
                }
                // Empties the shared image lists, so Preview no longer shows images chosen
                // earlier.
                Constants._images.Clear();
                Constants.SelecetedImageePath.Clear();
                OpenUrlList();
            };
            urlLabel.GestureRecognizers.Add(urlTap);
            urlRadio.GestureRecognizers.Add(urlTap);



            // With AbsoluteLayoutFlags.All, every value is proportional. x = .01 with width .3
            // gives an offset of (1 - .3) × .01 = .007 of the width, while lblArchives' x of 1.01
            // gives (1 - .3) × 1.01 = .707, just past right alignment.
            AbsoluteLayout.SetLayoutBounds(lblPreview, new Rectangle(.01, .1, .3, .1));
            AbsoluteLayout.SetLayoutBounds(lblArchives, new Rectangle(1.01, .1, .3, .1));
            // A negative y with height .2 gives (1 - .2) × -.05 = -.04, so the logo starts
            // slightly above the top edge.
            AbsoluteLayout.SetLayoutBounds(image3, new Rectangle(.5, -.05, .2, .2));
            AbsoluteLayout.SetLayoutBounds(imgBlue4, new Rectangle(.24, .16, .99, .1));
            AbsoluteLayout.SetLayoutBounds(imgBlue6, new Rectangle(.24, .29, .99, .1));
            AbsoluteLayout.SetLayoutBounds(classPicker, new Rectangle(.24, .16, .99, .1));
            AbsoluteLayout.SetLayoutBounds(divisionPicker, new Rectangle(.24, .29, .99, .1));

            AbsoluteLayout.SetLayoutBounds(urlRadio, new Rectangle(.04, .41, .055, .035));
            AbsoluteLayout.SetLayoutBounds(urlLabel, new Rectangle(.12, .427, .199, .08));
            AbsoluteLayout.SetLayoutBounds(notificationEntry, new Rectangle(.24, .57, .99, .2));
            AbsoluteLayout.SetLayoutBounds(imgBlue5, new Rectangle(.24, .57, .99, .22));

            AbsoluteLayout.SetLayoutBounds(imgBlue3, new Rectangle(.24, .75, .99, .1));
            AbsoluteLayout.SetLayoutBounds(redioPicker, new Rectangle(.24, .75, .99, .1));
            AbsoluteLayout.SetLayoutBounds(imgLogoTeacher, new Rectangle(.5, .9, .45, .1));

            AbsoluteLayout.SetLayoutFlags(lblPreview, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(lblArchives, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(image3, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBlue4, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBlue6, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(classPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(divisionPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBlue1, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBlue1, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(notificationEntry, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBlue5, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBlue3, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(redioPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgLogoTeacher, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(urlRadio, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(urlLabel, AbsoluteLayoutFlags.All);

            // Centres the spinner at 30% of the page's width and height.
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(.5, .5, .30, .30));

            // Children added later are drawn on top. The frames go in before the pickers and
            // editor, and the spinner and back image go in last.
            layOut.Children.Add(lblArchives);
            layOut.Children.Add(lblPreview);
            layOut.Children.Add(image3);
            layOut.Children.Add(imgBlue5);
            layOut.Children.Add(imgBlue4);
            layOut.Children.Add(imgBlue6);
            layOut.Children.Add(imgBlue3);
            layOut.Children.Add(classPicker);
            layOut.Children.Add(divisionPicker);
            layOut.Children.Add(urlRadio);
            layOut.Children.Add(urlLabel);
            layOut.Children.Add(notificationEntry);
            layOut.Children.Add(redioPicker);
            layOut.Children.Add(imgLogoTeacher);
            layOut.Children.Add(indicator);

            var image2 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("backbtn.png"),
                ImageSource.FromFile("backbtn.png"),
                ImageSource.FromFile("Images/backbtn.png"))
            };
            var image2_GestureRecognizer = new TapGestureRecognizer();
            image2_GestureRecognizer.Tapped += (s, e) =>
            {
               // The back image pushes a new Dashboard modally rather than popping this page.
               Navigation.PushModalAsync(new Dashboard("Teacher", mobileNo, school_id, 0, schoolLogo,""));
            };
            image2.GestureRecognizers.Add(image2_GestureRecognizer);

            AbsoluteLayout.SetLayoutBounds(image2, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(image2, AbsoluteLayoutFlags.All);

            layOut.Children.Add(image2);

            Content = layOut;

            var SelectBTN_GestureRecognizer = new TapGestureRecognizer();
            SelectBTN_GestureRecognizer.Tapped += async (s, e) =>
            {
                // Ignores taps while a send is running, so one tap sends at most one notice.
                if (indicator.IsRunning)
                    return;
                // Read at tap time because the URL list and pupil popups write their results into
                // these statics.
                filepath1 = TeacherAssignmentPost.url;
                selectRows = StudListPopUp.selectRows;
                indicator.IsRunning = true;
                // Yields for 300 ms with the spinner running before any checks.
                await Task.Delay(300);
                Boolean imagePreview = false;
                var urlSource = urlRadio.Source as FileImageSource;
                if (urlSource != null)
                {
                    ImageSourceName = urlSource.File;
                }
                // A URL is required only when the radio shows the selected image file.
                if (ImageSourceName.ToString() == "R1stHalfSelect.png")
                {
                    imagePreview = true;
                }
                // Checks run in order: missing text, class or division or child choice, then a URL
                // that is on but empty, then "Multiple Student" with no pupils. flag == 0 means
                // the class handler never ran with a selection.
                if (string.IsNullOrEmpty(notificationEntry.Text) || flag == 0 || divisionPicker.SelectedIndex == -1 || classPicker.SelectedIndex == -1 || redioPicker.SelectedIndex == -1)
                {
                    await DisplayAlert("Notification", "Please fill all details", "OK");
                    indicator.IsRunning = false;
                    return;
                }
                else if (imagePreview && filepath1 == "")
                {
                    await DisplayAlert("Notification", "Please Select Url", "OK");
                    indicator.IsRunning = false;
                    return;
                }
                String serverRes;
                // These indexes are not -1 here, because the check above returned otherwise.
                string _class = classPicker.Items[classPicker.SelectedIndex];
                string _division = divisionPicker.Items[divisionPicker.SelectedIndex];
                string radioText = redioPicker.Items[redioPicker.SelectedIndex];
                // "Select All" needs no pupils, but "Multiple Student" with an empty selection
                // stops the send.
                if (radioText.Contains("Multiple") && string.IsNullOrEmpty(selectRows))
                {
                    await DisplayAlert("Notification", "Please Select atleast one Student", "OK");
                    indicator.IsRunning = false;
                    return;
                }
                indicator.IsRunning = true;
                // The ids come from the maps filled by the class list and by the last class
                // change.
                var standardid = nameToId[_class];
                var divisionid = divisionNameToId[_division];
                // Only the exact reply "success" counts as sent; any other string shows the
                // failure alert.
                serverRes = await new NetOps.NetSync().SaveNotification(mobileNo, school_id, standardid, divisionid, notificationEntry.Text, radioText, selectRows, filepath1);
                if (serverRes == "success")
                {
                    await DisplayAlert("Notification", "Notification Sent Successfully", "OK");
                }
                else
                {
                    await DisplayAlert("Notification", "Unable to Send Notification,Please try again", "OK");                    
                }

                // Runs after both outcomes, so the form is emptied even when sending failed.
                clear();   
                indicator.IsRunning = false;
            };
            imgLogoTeacher.GestureRecognizers.Add(SelectBTN_GestureRecognizer);
        }

        /// <summary>
        /// Resets the form and the shared URL and image state after a send. flag is not reset, but
        /// the class index check in Send still catches an empty class.
        /// </summary>
        public void clear()
        {
            TeacherAssignmentPost.url = "";
            selectRows = "";
            type = "";
            notificationEntry.Text = "";
            // Setting -1 raises each picker's handler, and every handler ignores -1, so no popup
            // opens.
            classPicker.SelectedIndex = -1;
            divisionPicker.SelectedIndex = -1;
            redioPicker.SelectedIndex = -1;

            var urlSource = urlRadio.Source as FileImageSource;
            if (urlSource != null)
            {
                ImageSourceName = urlSource.File;
            }
            // Puts the radio back to the unselected image, so the next Send does not ask for a
            // URL.
            urlRadio.Source = Device.OnPlatform<ImageSource>(
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
            Constants.SelecetedImageePath.Clear();
            Constants._images.Clear();
        }


        /// <summary>
        /// async void, so any exception from opening the popup is caught here and shown as an alert
        /// rather than leaving the method.
        /// </summary>
        public async void OpenUrlList()
        {
            try
            {
                await Navigation.PushPopupAsync(new UrlList(type, mobileNo, school_id.ToString()), true);
            }
            catch (Exception)
            {
                DisplayAlert("Notification", Constants.exceptionMessge, "OK");
            }
        }

        void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (divisionPicker.SelectedIndex != -1)
            {
                flag1 = 1;
            }
        }

        /// <summary>
        /// Ignores -1, which is what clear() sets. Without a class and division it warns but leaves
        /// the child choice as it is.
        /// </summary>
        void redioPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (redioPicker.SelectedIndex != -1)
            {

                if (divisionPicker.SelectedIndex == -1 || classPicker.SelectedIndex == -1)
                {
                    DisplayAlert("Assignment", "Please select Standard and Division", "OK");
                    return;
                }

                if (redioPicker.SelectedIndex != -1 && type == "")
                {
                    // Any earlier pupil selection is dropped on every change, so switching to
                    // "Select All" discards the pupils picked before.
                    StudListPopUp.selectRows = "";
                    if (redioPicker.Items[redioPicker.SelectedIndex] == "Multiple Student")
                    {

                        string _class = classPicker.Items[classPicker.SelectedIndex];
                        int standardid = nameToId[_class];

                        string _division = divisionPicker.Items[divisionPicker.SelectedIndex];
                        int divisionid = divisionNameToId[_division];

                        // The popup receives the class and division ids, the current text and the
                        // literal "_filepath", and is kept in popuppage.
                        Navigation.PushPopupAsync(popuppage = new StudListPopUp("Notification", standardid, divisionid, notificationEntry.Text, mobileNo, school_id, "_filepath", ""), true);
                    }

                }
            }

        }

        /// <summary>
        /// Rebuilds the division list for the chosen class, for example class id 5 keeps only items
        /// whose standard_id is "5". Clearing the items also drops the previous division choice.
        /// </summary>
        void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (classPicker.SelectedIndex != -1)
            {

                divisionPicker.Items.Clear();
                divisionNameToId.Clear();
                string text = classPicker.Items[classPicker.SelectedIndex];
                int standardid = nameToId[text];

                foreach (dynamic item in dynJsonDiv)
                {
                    string division = item.division;
                    string division_id = item.division_id;
                    if (item.standard_id == standardid.ToString())
                    {
                        divisionPicker.Items.Add(division);
                        divisionNameToId.Add(division, Convert.ToInt16(division_id));
                    }
                }
                flag = 1;
            }
        }

        /// <summary>
        /// Always returns true, so the system never pops this page itself. If a nested preview
        /// popup is open, only that one is popped and AssignmentImagePreview stays marked open. If
        /// only the URL list or image preview is open, it is popped and both flags are cleared.
        /// With no popup open, the Dashboard is pushed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if(AssignmentImagePreview.popstatus || UrlList.popUpOpenFlag)
            {
                if (ImagePreviewAssignment.popstatus ||PreviewStudListPopUp.popstatus)
                {
                    PreviewStudListPopUp.popstatus = false;
                    ImagePreviewAssignment.popstatus = false;

                    Navigation.PopPopupAsync(true);
                    AssignmentImagePreview.popstatus = true;
                }
                else
                {
                    UrlList.popUpOpenFlag = false;
                    AssignmentImagePreview.popstatus = false;
                    Navigation.PopPopupAsync(true);
                }

            }
            else
            {
                Navigation.PushModalAsync(new Dashboard("Teacher", mobileNo, school_id, 0, schoolLogo,""));
            }
            return true;
        }

        /// <summary>
        /// Drops the pupil list popup when the page is hidden. The content, controls and class and
        /// division lists, which the handlers read, are kept, so the page is whole when it shows
        /// again.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            popuppage = null;
            GC.Collect();
        }
    }
}
