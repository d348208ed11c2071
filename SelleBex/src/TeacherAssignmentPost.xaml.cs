/*
 * Lets a teacher post an assignment to one class and division, optionally with a URL or gallery
 * images, and send it to the server. The constructor fetches the class and division lists once and
 * fills pickers from them. It can restore an earlier draft from its arguments, lays out every
 * control proportionally and subscribes to image selections. The radio choice lives only in the
 * two radio images' file names, which the tap handlers, the send handler, clear() and the
 * student-list handler all read back. Selected images and paths sit in shared lists on Constants,
 * so they outlive this page and are cleared explicitly.
 */
using SelleBex.Helpers;
using Plugin.Connectivity;
using Plugin.Permissions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SelleBex.StudListPopUp;

namespace SelleBex
{
	public partial class TeacherAssignmentPost : ContentPage
	{
		/// <summary>
		/// Holds the file name of whichever radio image was last inspected; when a source is not a
		/// FileImageSource it keeps its previous value, and that earlier name is compared instead.
		/// </summary>
		private string ImageSourceName = string.Empty;
		StudListPopUp popuppage;
		/// <summary>
		/// Local copy of StudListPopUp.selectRows, re-read at send time; empty means no students
		/// were picked.
		/// </summary>
		string selectRows = string.Empty;


		int school_id;
		/// <summary>
		/// While empty, choosing "Multiple Student" opens the student list; it is set to "" at the
		/// end of construction and in clear().
		/// </summary>
		string type = string.Empty;
		string mobileNo = string.Empty;


		MyPicker classPicker;
		MyPicker divisionPicker;
		MyPicker redioPicker;
		Editor assignmentEntry;
		Image galleryRadio;
		Image urlRadio;
		public ActivityIndicator indicator;
		string filepath = string.Empty;
		/// <summary>
		/// Starts as the passed file path but is overwritten with the static url on every send, so
		/// it carries the URL that goes with the text post.
		/// </summary>
		string filepath1 = string.Empty;
		readonly Image assignmentImage = new Image();
		/// <summary>
		/// Class records from the server, each read for profile_pictureName, standard and
		/// standard_id.
		/// </summary>
		dynamic dynJson;
		/// <summary>
		/// Division records, each read for division, division_id and standard_id, and filtered per
		/// class whenever a class is chosen.
		/// </summary>
		dynamic dynJsonDiv;
		string schoolLogo = string.Empty;
		string schoolName = string.Empty;
		string standard_id = string.Empty;
		string standard = string.Empty;
		/// <summary>
		/// Maps a class display name to its id; Add throws on a repeated name, and Convert.ToInt16
		/// throws for ids outside -32768..32767.
		/// </summary>
		Dictionary<string, Int16> nameToId = new Dictionary<string, Int16>();
		/// <summary>
		/// Same mapping, but only for divisions of the currently chosen class; it is always rebuilt
		/// together with divisionPicker's items.
		/// </summary>
		Dictionary<string, Int16> divisionNameToId = new Dictionary<string, Int16>();
		/// <summary>
		/// Set to "open" only when the gallery is tapped on iOS; while non-empty, OnDisappearing
		/// skips its teardown, and nothing in this page sets it back to empty.
		/// </summary>
		string gallary = string.Empty;
		/// <summary>
		/// Being public static, this value is shared by all instances and outlives the page; each
		/// radio tap empties it and the send handler copies it into filepath1.
		/// </summary>
		public static string url = string.Empty;
		public static string msg = string.Empty;

		public Dictionary<List<String>, byte[]> byteToPath = new Dictionary<List<String>, byte[]> { };
		public TeacherAssignmentPost(string _mobileNo, int _school_id, string _type, int _standard_id, int _division_id, string _Text, string _selectRows, string _filepath, string _Media)
		{
			// Resets the shared student selection so a new page starts with none picked, then
			// keeps a local copy.
			StudListPopUp.selectRows = "";
			indicator = new ActivityIndicator { Color = Color.White };
			
			filepath1 = _filepath;
			type = _type;
			selectRows = StudListPopUp.selectRows;
			this.mobileNo = _mobileNo;
			school_id = _school_id;
			BackgroundImage = "tea_bg.png";
			nameToId.Clear();
            Label lblHeading = new Label
            {
                Text = schoolName,
                Font = Font.SystemFontOfSize(NamedSize.Large),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };

            // The result is used directly rather than awaited, so the page is built only after the
            // class list arrives.
            dynJson = NetOps.NetSync.FetchClasses(_mobileNo, _school_id.ToString());

            try
            {
                // Only the first record is read for the logo; the loop breaks right after it.
                foreach (var data in dynJson)
                {
                    schoolLogo = data.profile_pictureName;
                    break;
                }
            }
            catch (Exception)
            {
                // Not awaited, so construction carries on with schoolLogo still at its initial
                // value.
                DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
            }

            var schoollogo = new Image { Aspect = Aspect.AspectFit };
            schoollogo.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + schoolLogo + ""));

            Label archiveButton = new Label
            {
                Text = "Archives",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };

            var archiveTap = new TapGestureRecognizer();
            archiveTap.Tapped += (s, e) =>
            {
                // Every navigation action on this page is refused while a send is running, with
                // the same progress alert.
                if (!indicator.IsRunning)
                {
                    // Drops the shared image selection before leaving for the archive list.
                    Constants.SelecetedImageePath.Clear();

                    Constants._images = new List<byte[]>();
                    Navigation.PushModalAsync(new Assignment("Teacher", _mobileNo, _school_id, 0, schoolLogo));
                }
                else
                {

                    DisplayAlert("Assignment", Constants.progressMessge, "OK");
                }
            };
            archiveButton.GestureRecognizers.Add(archiveTap);

            Label previewButton = new Label
            {
                Text = "Preview",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };

            var imagepreview_Tap = new TapGestureRecognizer();
            imagepreview_Tap.Tapped += (s, e) =>
            {
                if (!indicator.IsRunning)
                {
                    // Passes the shared image list itself, so the preview shows whatever the
                    // gallery batch added.
                    Navigation.PushPopupAsync(new AssignmentImagePreview(Constants._images, _mobileNo, _school_id, 0, schoolLogo),true);
                }
                else
                {

                    DisplayAlert("Assignment", Constants.progressMessge, "OK");
                }
            };
            previewButton.GestureRecognizers.Add(imagepreview_Tap);


            classPicker = new MyPicker { BackgroundColor = Color.Transparent };
            classPicker.Title = "Select Class";
            assignmentEntry = new Editor
            {
                FontSize = 17,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };

            Label mediaLbl = new Label
            {
                Text = "   Select Attachment",
                TextColor = Color.White,
                FontSize = 17
            };


            divisionPicker = new MyPicker { BackgroundColor = Color.Transparent };
            divisionPicker.Title = "Select Division";


            divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;
            redioPicker = new MyPicker { BackgroundColor = Color.Transparent };
            redioPicker.Title = "Select Child";
            // Index 0 is "Select All" and index 1 is "Multiple Student"; the send and student-list
            // code compare against these texts.
            redioPicker.Items.Add("Select All");
            redioPicker.Items.Add("Multiple Student");

            // Fetched once; classPicker_SelectedIndexChanged filters it each time a class is
            // chosen.
            dynJsonDiv = NetOps.NetSync.FetchDivision(_mobileNo, _school_id.ToString());
            Button btnSave = new Button
            {
                Text = "Send Notification",
                BackgroundColor = Color.Transparent,
                TextColor = Color.Black
            };



            // Fills the class picker in server order and keeps name-to-id pairs for lookup at send
            // time.
            foreach (var data in dynJson)
            {
                standard = data.standard;
                standard_id = data.standard_id;
                classPicker.Items.Add(standard);
                nameToId.Add(standard, Convert.ToInt16(standard_id));
            }
            // Attached before the draft restore below, so setting SelectedItem there already runs
            // the handler and builds a division list.
            classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged;


            // A non-empty type marks a restore: class, division, text and "Multiple Student" are
            // set from the arguments. Resetting the local _type has no effect outside this block.
            if (_type != "")
            {
                _type = "";
                string division_id = string.Empty;

                foreach (var item in dynJson)
                {
                    standard = item.standard;
                    standard_id = item.standard_id;
                    // Ids are compared as strings; for example, _standard_id 12 matches a record
                    // whose standard_id is "12".
                    if (standard_id == _standard_id.ToString())
                    {

                        classPicker.SelectedItem = standard;
                        
                    }

                }

                // Clears the list the class handler just built and rebuilds it with the same
                // filter, so it holds only divisions of _standard_id.
                divisionNameToId.Clear();
                divisionPicker.Items.Clear();

                foreach (var item in dynJsonDiv)
                {
                    string divisionName = item.division;
                    division_id = item.division_id;
                    if (item.standard_id == _standard_id.ToString())
                    {
                        divisionPicker.Items.Add(divisionName);
                        divisionNameToId.Add(divisionName, Convert.ToInt16(division_id));
                    }
                    // The division to select is matched by id across all records, not only those
                    // added above.
                    if (division_id == _division_id.ToString())
                    {
                        divisionPicker.SelectedItem = divisionName;
                    }

                }
                assignmentEntry.Text = _Text;

                // Set before redioPicker_SelectedIndexChanged is attached, so restoring "Multiple
                // Student" does not reopen the student list.
                redioPicker.SelectedIndex = 1;
            }
            redioPicker.SelectedIndexChanged += redioPicker_SelectedIndexChanged;
            // Makes later picker changes open the student list, whatever type was passed in.
            type = "";


            AbsoluteLayout absoluteLayout = new AbsoluteLayout();

            var sendUserName_Imgage = new Image
            {
                Source = Device.OnPlatform(ImageSource.FromFile("send.png"), ImageSource.FromFile("send.png"), ImageSource.FromFile("Images/send.png"))
            };
            var imgBg = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };
            var mediaURL_Imgage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };
            var scheduleOne_Imgage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };
            var scheduleMulti_Imgage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };
            var chilID_Imgage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };
            var mediaType_Imgage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };

            // The radio images double as state: "R1stHalfSelect.png" means chosen and
            // "R1stHalfUnSelect.png" means not. Device.OnPlatform takes the iOS, Android and
            // Windows Phone sources in that order.
            urlRadio = new Xamarin.Forms.Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"))
            };

            galleryRadio = new Xamarin.Forms.Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"))
            };

            // "Camera" restores the Url radio as chosen; it is the same label
            // redioPicker_SelectedIndexChanged passes on for the Url choice.
            if (_Media == "Camera")
            {
                urlRadio = new Xamarin.Forms.Image
                {
                    Aspect = Aspect.Fill,
                    Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"))
                };
            }


            if (_Media == "Gallery")
            {
                galleryRadio = new Xamarin.Forms.Image
                {
                    Aspect = Aspect.Fill,
                    Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"))
                };
            }
            var galleryLbl = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "Gallery"
            };

            var urlLbl = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "Url"
            };

            // Choosing Url resets the image-batch flag and the static url and msg, marks Url
            // chosen and Gallery not, empties the shared image lists, then opens the URL list
            // popup.
            var urltap = new TapGestureRecognizer();
            urltap.Tapped += (s, e) =>
            {
                Constants.flag = 0;
                url = "";
                msg = "";
                var fileImageSource3 = (urlRadio.Source as FileImageSource);
                if (fileImageSource3 != null)
                {
                    ImageSourceName = fileImageSource3.File;
                }

                // Only flips the radio to selected; if it is already selected it stays that way.
                if ((ImageSourceName).ToString() == "R1stHalfUnSelect.png")
                {
                    urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));
                }

                var fileImageSource2 = (galleryRadio.Source as FileImageSource);
                if (fileImageSource2 != null)
                {
                    ImageSourceName = fileImageSource2.File;
                }

                // This check reuses ImageSourceName, so its result depends on the name just read
                // from galleryRadio.
                if ((ImageSourceName).ToString() == "R1stHalfSelect.png")
                {
                    galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                }
                Constants._images.Clear();
                Constants.SelecetedImageePath.Clear();
                OpenUrlList();
            };
            urlLbl.GestureRecognizers.Add(urltap);

            urlRadio.GestureRecognizers.Add(urltap);

            var galarytap = new TapGestureRecognizer();
            galleryLbl.GestureRecognizers.Add(galarytap);
            galleryRadio.GestureRecognizers.Add(galarytap);

            // Choosing Gallery mirrors the Url tap, then deals with storage permission and opens
            // the native gallery through a dependency service.
            galarytap.Tapped += async (s, e) =>
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        // Keeps OnDisappearing from tearing down the page on iOS once the gallery
                        // has been opened.
                        gallary = "open";
                        break;
                    case Device.Android:
                        break;
                }

                url = "";
                msg = "";
                // Flag 0 lets the next "ImagesSelected" message fill the shared lists.
                Constants.flag = 0;

                var fileImageSource = (galleryRadio.Source as FileImageSource);
                if (fileImageSource != null)
                {
                    ImageSourceName = fileImageSource.File;
                }

                if ((ImageSourceName).ToString() == "R1stHalfUnSelect.png")
                {
                    galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));
                }

                var fileImageSource1 = (urlRadio.Source as FileImageSource);
                if (fileImageSource1 != null)
                {
                    ImageSourceName = fileImageSource1.File;
                }

                if ((ImageSourceName).ToString() == "R1stHalfSelect.png")
                {
                    urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                }

                // Storage permission is requested only when it is not already granted.
                var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    status = results[Plugin.Permissions.Abstractions.Permission.Storage];
                }

                // Emptied before the gallery opens, so only the new selection is kept.
                Constants._images.Clear();
                Constants.SelecetedImageePath.Clear();
                DependencyService.Get<IMediaService>().OpenGallery();
            };

            var sendTap = new TapGestureRecognizer();
            // Send flow: validate, post the text with any URL, then upload each chosen image in
            // turn.
            sendTap.Tapped += async (sender, args) =>
            {
                // The running indicator doubles as a re-entry guard, so a double tap does not send
                // twice.
                if (indicator.IsRunning)
                    return;
                // The URL chosen through the popup travels in filepath1; it is "" when none was
                // picked.
                filepath1 = url;
                bool urlChosen = false, galleryChosen = false;


                string s = string.Empty;
                string divisionName = string.Empty;
                string standardsName = string.Empty;
                string mediaAccess = string.Empty;
                int standard_id = 0, division_id = 0;
                // Re-read here because the student popup updates the shared value after the page
                // was built.
                selectRows = StudListPopUp.selectRows;
                indicator.IsRunning = true;
                // Yields to the UI loop so the running indicator can show before the network
                // calls.
                await Task.Delay(300);
                try
                {
                    var fileImageSource = (urlRadio.Source as FileImageSource);
                    if (fileImageSource != null)
                    {
                        ImageSourceName = fileImageSource.File;
                    }

                    // With both radios unselected neither flag is set, and the post skips both
                    // attachment checks.
                    if ((ImageSourceName).ToString() == "R1stHalfSelect.png")
                    {
                        urlChosen = true;
                    }

                    var fileImageSource1 = (galleryRadio.Source as FileImageSource);
                    if (fileImageSource1 != null)
                    {
                        ImageSourceName = fileImageSource1.File;
                    }

                    if ((ImageSourceName).ToString() == "R1stHalfSelect.png")
                    {
                        galleryChosen = true;
                    }

                    // Ids are looked up only when every required field is filled; otherwise the
                    // validation chain below reports the gap.
                    if (classPicker.SelectedIndex != -1 && divisionPicker.SelectedIndex != -1 && redioPicker.SelectedIndex != -1 && assignmentEntry.Text != null && assignmentEntry.Text != "")
                    {
                        standardsName = classPicker.Items[classPicker.SelectedIndex];
                        standard_id = nameToId[standardsName];

                        divisionName = divisionPicker.Items[divisionPicker.SelectedIndex];
                        division_id = divisionNameToId[divisionName];
                        mediaAccess = redioPicker.Items[redioPicker.SelectedIndex];
                    }

                    // The checks run in this order, and the first one that fails shows its alert
                    // and nothing is sent.
                    if (!(CrossConnectivity.Current.IsConnected))
                    {
                        await DisplayAlert("Assignment", "Please check your Network", "OK");
                    }
                    else if (!(classPicker.SelectedIndex != -1 && divisionPicker.SelectedIndex != -1 && redioPicker.SelectedIndex != -1 && assignmentEntry.Text != null && assignmentEntry.Text != ""))
                    {
                        await DisplayAlert("Assignment", "Please fill all details", "OK");
                    }
                    else if (redioPicker.Items[redioPicker.SelectedIndex].Contains("Multiple") && string.IsNullOrEmpty(selectRows))
                    {
                        await DisplayAlert("Notification", "Please Select atleast one Student", "OK");
                    }
                    else if (galleryChosen && Constants.SelecetedImageePath.Count == 0)
                    {
                        await DisplayAlert("Notification", "Please Select Images", "OK");
                    }
                    else if (urlChosen && filepath1 == "")
                    {
                        await DisplayAlert("Notification", "Please Select Url", "OK");
                    }
                    else
                    {

                        // First call posts the text, media access choice, selected students and
                        // URL; only a reply of exactly "success" continues.
                        s = await new NetOps.NetSync().SubmitTeacherPostAssignmentFromServerWithoutImages(school_id, Convert.ToInt32(standard_id), Convert.ToInt32(division_id), assignmentEntry.Text, mediaAccess, selectRows, mobileNo, filepath1);

                        if (s == "success")
                        {
                            // A URL needs no further call because it went with the text post; only
                            // gallery images are uploaded next.
                            if ((galleryChosen && Constants.SelecetedImageePath.Count > 0) || (urlChosen && filepath1 != ""))
                            {
                                if (galleryChosen && Constants.SelecetedImageePath.Count > 0)
                                {
                                    // Each path is uploaded on its own call. The first upload that
                                    // fails stops the loop, so its result decides the message below.
                                    foreach (var scheduleData in Constants.SelecetedImageePath)
                                    {
                                    // Both platform branches make the same call with one path
                                    // each. Example: with three paths where the second upload
                                    // fails, the text and the first image are already on the
                                    // server, the third is never sent, and the failure alert
                                    // shows.
                                    switch (Device.RuntimePlatform)
                                    {
                                        case Device.iOS:
                                                s = await new NetOps.NetSync().SubmitTeacherPostAssignmentFromServer(school_id, Convert.ToInt32(standard_id), Convert.ToInt32(division_id), assignmentEntry.Text, mediaAccess, selectRows, mobileNo, scheduleData);
                                                break;
                                            case Device.Android:
                                                s = await new NetOps.NetSync().SubmitTeacherPostAssignmentFromServer(school_id, Convert.ToInt32(standard_id), Convert.ToInt32(division_id), assignmentEntry.Text, mediaAccess, selectRows, mobileNo, scheduleData);
                                                break;
                                        }
                                        if (s != "success")
                                            break;
                                    }
                                }
                            }

                            // After a text-only or URL post, s still holds the "success" from the
                            // first call.
                            if (s == "success")
                            {
                                await DisplayAlert("Assignment", "Assignment Saved Successfully ", "OK");
                                // The form resets only after full success, so a failed send keeps
                                // the entries for a retry.
                                clear();
                            }
                            else
                            {
                                await DisplayAlert("Assignment", "Unable to Save Assignment,Please try again", "OK");
                            }
                        }
                        else
                        {
                            await DisplayAlert("Assignment", "Unable to Save Assignment,Please try again", "OK");
                        }
                    }
                    // Reached after any validation alert or send outcome, releasing the re-entry
                    // guard.
                    indicator.IsRunning = false;
                    mediaAccess = null;
                }
                catch (Exception)
                {
                    // Any exception also releases the guard, so the page stays usable.
                    indicator.IsRunning = false;
                    DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
                }
            };
            sendUserName_Imgage.GestureRecognizers.Add(sendTap);

            // Children draw in the order they are added, so each picker and the editor sit above
            // their background images and the indicator sits above the form.
            absoluteLayout.Children.Add(urlRadio);
            absoluteLayout.Children.Add(urlLbl);

            absoluteLayout.Children.Add(galleryRadio);
            absoluteLayout.Children.Add(galleryLbl);
            absoluteLayout.Children.Add(archiveButton);
            absoluteLayout.Children.Add(previewButton);
            absoluteLayout.Children.Add(schoollogo);

            absoluteLayout.Children.Add(mediaURL_Imgage);
            absoluteLayout.Children.Add(scheduleMulti_Imgage);
            absoluteLayout.Children.Add(scheduleOne_Imgage);
            absoluteLayout.Children.Add(classPicker);
            absoluteLayout.Children.Add(divisionPicker);
            absoluteLayout.Children.Add(assignmentEntry);
            absoluteLayout.Children.Add(chilID_Imgage);
            absoluteLayout.Children.Add(redioPicker);
            absoluteLayout.Children.Add(sendUserName_Imgage);

            absoluteLayout.Children.Add(indicator);

            var backFromTopic = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
            };

            var backFromTopic_Tap = new TapGestureRecognizer();
            backFromTopic_Tap.Tapped += (s, e) =>
            {
                if (!indicator.IsRunning)
                {
                    // The back arrow pushes a new Dashboard modal rather than popping this page.
                    Navigation.PushModalAsync(new Dashboard("Teacher", mobileNo, school_id, 0, schoolLogo, ""));
                }
                else
                {

                    DisplayAlert("Assignment", Constants.progressMessge, "OK");
                }
            };
            backFromTopic.GestureRecognizers.Add(backFromTopic_Tap);

            absoluteLayout.Children.Add(backFromTopic);
            Content = absoluteLayout;

            // With AbsoluteLayoutFlags.All, each Rectangle is (x, y, width, height) as proportions
            // of the layout, and x places a child at x times the free width. So the send image at
            // (0.5, 0.92, 0.45, 0.1) is 45% wide and centred horizontally.
            AbsoluteLayout.SetLayoutBounds(backFromTopic, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(backFromTopic, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(previewButton, new Rectangle(0.05, 0.1, 0.3, 0.1));
            // An x of 1.01 pushes the archive label slightly past the right edge.
            AbsoluteLayout.SetLayoutBounds(archiveButton, new Rectangle(1.01, 0.1, 0.3, 0.1));
            AbsoluteLayout.SetLayoutBounds(schoollogo, new Rectangle(0.5, -0.05, 0.2, 0.2));
            AbsoluteLayout.SetLayoutBounds(classPicker, new Rectangle(0.24, 0.16, 0.99, 0.1));
            AbsoluteLayout.SetLayoutBounds(divisionPicker, new Rectangle(0.24, 0.29, 0.99, 0.1));
            // These background images share bounds with the pickers and the editor drawn over
            // them.
            AbsoluteLayout.SetLayoutBounds(scheduleMulti_Imgage, new Rectangle(0.24, 0.16, 0.99, 0.1));
            AbsoluteLayout.SetLayoutBounds(scheduleOne_Imgage, new Rectangle(0.24, 0.29, 0.99, 0.1));
            AbsoluteLayout.SetLayoutBounds(urlRadio, new Rectangle(0.04, 0.41, 0.055, 0.035));
            AbsoluteLayout.SetLayoutBounds(urlLbl, new Rectangle(0.12 , 0.427, 0.199, 0.08));
            AbsoluteLayout.SetLayoutBounds(galleryRadio, new Rectangle(0.53, 0.41, 0.055, 0.035));
            AbsoluteLayout.SetLayoutBounds(galleryLbl, new Rectangle(0.72, 0.427, 0.199, 0.08));
            AbsoluteLayout.SetLayoutBounds(mediaLbl, new Rectangle(0.25, 0.4, 0.99, 0.05));
            AbsoluteLayout.SetLayoutBounds(mediaType_Imgage, new Rectangle(0.24, 0.4, 0.99, 0.05));
            AbsoluteLayout.SetLayoutBounds(assignmentEntry, new Rectangle(0.24, 0.57, 0.99, 0.2));
            AbsoluteLayout.SetLayoutBounds(mediaURL_Imgage, new Rectangle(0.24, 0.57, 0.99, 0.22));
            AbsoluteLayout.SetLayoutBounds(chilID_Imgage, new Rectangle(0.24, 0.75, 0.99, 0.1));
            AbsoluteLayout.SetLayoutBounds(redioPicker, new Rectangle(0.24, 0.75, 0.99, 0.1));
            AbsoluteLayout.SetLayoutBounds(sendUserName_Imgage, new Rectangle(0.5, 0.92, 0.45, 0.1));


            AbsoluteLayout.SetLayoutFlags(urlRadio, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(urlLbl, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(galleryRadio, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(galleryLbl, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(archiveButton, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(previewButton, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(schoollogo, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(classPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(divisionPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(scheduleMulti_Imgage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(scheduleOne_Imgage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBg, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imgBg, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(assignmentEntry, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(mediaURL_Imgage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(chilID_Imgage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(redioPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(mediaLbl, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(mediaType_Imgage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(sendUserName_Imgage, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);
            // Centred, and 30% of the page in each direction.
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, 0.3, 0.3));

                  
            // Receives image batches sent with the App as sender. Bytes and paths are added to the
            // shared lists only while flag is 0, and flag is then set to 1, so only the first
            // batch after a radio tap is kept.
            MessagingCenter.Subscribe<App, List<ImageDataContainer>>(this, "ImagesSelected", (s, imagesData) =>
            {
                try
                {
                    foreach (ImageDataContainer imageData in imagesData)
                    {
                        Image img = new Image();
                        img.Source = ImageSource.FromStream(() => new MemoryStream(imageData.imgbytearray));
                        if (Constants.flag == 0)
                        {
                            Constants._images.Add(imageData.imgbytearray);
                            Constants.SelecetedImageePath.Add(imageData.imgpath);
                        }
                    }
                    Constants.flag = 1;
                }
                catch (Exception)
                {
                    DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
                }
            });
		}

		/// <summary>
		/// Copies the stream from its current position to its end into a new byte array; the input
		/// is not disposed here.
		/// </summary>
		public static byte[] ReadFully(Stream input)
		{
			using (var ms = new MemoryStream())
			{
				input.CopyTo(ms);
				return ms.ToArray();
			}
		}

        /// <summary>
        /// Resets the form after a successful send: fields, pickers and both radios go back to
        /// unselected, and the shared image lists are emptied.
        /// </summary>
        public void clear()
        {
            // Replaced with a new list here, and that list is cleared again at the end.
            Constants._images = new List<byte[]>();
            selectRows = "";
            type = "";
            filepath1 = "";
            filepath = "";
            url = "";

            assignmentEntry.Text = null;
            // Setting -1 can fire each picker's handler, and each does nothing on -1 apart from
            // the division handler reading the index.
            classPicker.SelectedIndex = -1;
            divisionPicker.SelectedIndex = -1;
            redioPicker.SelectedIndex = -1;

            // Reading the names here does not affect the radios; both are reset to unselected just
            // below.
            var fileImageSource = (galleryRadio.Source as FileImageSource);
            if (fileImageSource != null)
            {
                ImageSourceName = fileImageSource.File;
            }

            galleryRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));


            var fileImageSource1 = (urlRadio.Source as FileImageSource);
            if (fileImageSource1 != null)
            {
                ImageSourceName = fileImageSource1.File;
            }

            urlRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

            Constants.SelecetedImageePath.Clear();
            Constants._images.Clear();
        }

		/// <summary>
		/// Rebuilds the division list for the chosen class; for example, a class mapped to id 12
		/// lists only records whose standard_id is "12". On -1 the old list is kept.
		/// </summary>
		void classPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (classPicker.SelectedIndex != -1)
			{
                divisionPicker.Items.Clear();
                divisionNameToId.Clear();
                var standards = classPicker.Items[classPicker.SelectedIndex];
				// Throws KeyNotFoundException if the name is missing from nameToId.
				Int16 std = nameToId[standards];



				foreach (var item in dynJsonDiv)
				{
					string divisionName = item.division;
					string division_Id = item.division_id;
					if (item.standard_id == std.ToString())
					{
						divisionPicker.Items.Add(divisionName);
						divisionNameToId.Add(divisionName, Convert.ToInt16(division_Id));
					}

				}
			}
		}

		/// <summary>
		/// Tears the page down when it disappears, unless the gallery has been opened on iOS;
		/// base.OnDisappearing is called only in that branch.
		/// </summary>
		protected override void OnDisappearing()
		{
            if (gallary == "")
            {
                base.OnDisappearing();
                // Stops image batches from reaching a page whose controls are about to be set to
                // null.
                MessagingCenter.Unsubscribe<App, List<ImageDataContainer>>(this, "ImagesSelected");
                this.Content = null;
                this.classPicker = null;
                this.divisionPicker = null;
                this.redioPicker = null;
                this.assignmentEntry = null;
                this.dynJson = null;
                this.dynJsonDiv = null;
                this.galleryRadio = null;
                this.urlRadio = null;
                // Forces a garbage collection once the references are dropped.
                GC.Collect();
            }
        }


        /// <summary>
        /// Always returns true, so the system back action is consumed and this method decides what
        /// closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
		{
			// If the image preview or the URL popup is open, a back press closes a popup instead
			// of leaving the page.
			if (AssignmentImagePreview.popstatus == true || UrlList.popUpOpenFlag == true)
			{
				// A nested preview or student popup over the image preview closes first, and
				// AssignmentImagePreview.popstatus is set back to true because that popup is still
				// showing.
				if (ImagePreviewAssignment.popstatus == true || PreviewStudListPopUp.popstatus == true)
				{
					PreviewStudListPopUp.popstatus = false;
					ImagePreviewAssignment.popstatus = false;
					Navigation.PopPopupAsync();

					AssignmentImagePreview.popstatus = true;
				}
				else
				{
					UrlList.popUpOpenFlag = false;
					AssignmentImagePreview.popstatus = false;
					Navigation.PopPopupAsync();
				}
			}
			else
			{
				// With no popup open, goes to a new Dashboard unless a send is running.
				if (!indicator.IsRunning)
				{
					Navigation.PushModalAsync(new Dashboard("Teacher", mobileNo, school_id, 0, schoolLogo, ""));
				}
				else
				{

					DisplayAlert("Assignment", Constants.progressMessge, "OK");
				}
			}
			return true;
		}

		/// <summary>
		/// The division choice is read from divisionPicker directly when sending and when opening
		/// the student list, so this handler changes no state.
		/// </summary>
		void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			var division = divisionPicker.SelectedIndex ;
					 
		}

		/// <summary>
		/// Opens the student list popup when "Multiple Student" is chosen after a class and
		/// division; "Select All" only clears the shared student selection.
		/// </summary>
		void redioPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (redioPicker.SelectedIndex != -1)
			{
				if (!indicator.IsRunning)
				{
				
					if (divisionPicker.SelectedIndex == -1 || classPicker.SelectedIndex == -1)
					{
						DisplayAlert("Assignment", "Please select Standard and Division", "OK");
					}
					else
					{
						if (redioPicker.SelectedIndex != -1)
						{
							if (type == "")
							{
								// Any earlier student selection is dropped whenever the choice
								// changes.
								StudListPopUp.selectRows = "";
								
								if (redioPicker.Items[redioPicker.SelectedIndex] == "Multiple Student")
								{
									var standards = classPicker.Items[classPicker.SelectedIndex];
                                    Int16 std = nameToId[standards];

                                    var Divisions = divisionPicker.Items[divisionPicker.SelectedIndex];
                                    Int16 div = divisionNameToId[Divisions];

                                    var fileImageSource = (urlRadio.Source as FileImageSource);
                                    if (fileImageSource != null)
                                    {
                                        ImageSourceName = fileImageSource.File;
                                    }

                                    string mediaaccess = string.Empty;
                                    // The media label is "Camera" for the Url radio and "Gallery"
                                    // for the gallery radio; gallery is checked last, so it wins
                                    // if both show as selected.
                                    if ((ImageSourceName).ToString() == "R1stHalfSelect.png")
                                    {
                                        mediaaccess = "Camera";
                                    }


                                    var fileImageSource1 = (galleryRadio.Source as FileImageSource);
                                    if (fileImageSource1 != null)
                                    {
                                        ImageSourceName = fileImageSource1.File;
                                    }

                                    if ((ImageSourceName).ToString() == "R1stHalfSelect.png")
                                    {
                                        mediaaccess = "Gallery";
                                    }

                                    // The popup receives the class and division ids, current text,
                                    // URL and media label; the instance is kept in popuppage.
                                    Navigation.PushPopupAsync(popuppage = new StudListPopUp("Assignment", std, div, assignmentEntry.Text, mobileNo, school_id, filepath1, mediaaccess));
                                }
							}
						}
					}
				}
				else
				{

					DisplayAlert("Assignment", Constants.progressMessge, "OK");
				}
			}
		}

		/// <summary>
		/// Opens the URL list popup; being async void it cannot be awaited by callers, so failures
		/// are reported here with an alert.
		/// </summary>
		public async void OpenUrlList() { 
            try
            {
                await Navigation.PushPopupAsync(new UrlList(type, mobileNo, school_id.ToString()), true);
            }
            catch (Exception)
            {
                DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
            }
        }
	}
}
