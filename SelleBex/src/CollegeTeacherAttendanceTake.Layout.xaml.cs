/*
 * Builds an attendance-taking page entirely in code. The constructor fetches the classes, fills
 * pickers for class, division, specialization, subject, hour and minute, and places them with a
 * date button, a show image, a save image and a student list in an AbsoluteLayout using
 * proportional bounds. Three image "radio buttons" (1st half, 2nd half, both) set Staus and choose
 * which "all" tick toggle and label are visible. The tick toggles add every student id in
 * dynJsonStudent to a half's present list, or remove them from it. The tap handlers share state
 * through fields: ImageSourceName holds the last image file read, and four string lists hold
 * student ids per half. Each radio and tick handler assigns a fresh UserCell template so the rows
 * rebuild from those lists. Taps on the show and save images forward to btnShowStudents_Clicked
 * and viewtakeAttendance, and the back image either hides the list or, when it is already hidden,
 * opens TeacherSubDashBoard.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Net.Http.Headers;
using Xamarin.Forms;

using Xamarin.Forms;
using SelleBex.NetOps;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Plugin.Settings;

namespace SelleBex
{
    public partial class CollegeTeacherAttendanceTake : ContentPage
    {


        /// <summary>
        /// Kept so the back handler can pass the same mobile number to TeacherSubDashBoard.
        /// </summary>
        string mobileNo = string.Empty;
        /// <summary>
        /// File name read from the FileImageSource of the most recently tapped radio or tick image;
        /// each tap handler compares it with an unselected or unticked file name to pick its
        /// branch. If a tapped image's source is not a FileImageSource, the value left by the
        /// previous tap is compared instead.
        /// </summary>
        string ImageSourceName = string.Empty;
        string date = string.Empty;
        string MonthYear = string.Empty;
        /// <summary>
        /// Receives each class's standard_id in turn while the class loop runs, so after the loop
        /// it holds the last class's id as a string.
        /// </summary>
        string standard_id = string.Empty;
        string status = string.Empty;
        /// <summary>
        /// Relative path that is appended to Constants.SERVER_URL for the logo image and passed
        /// back unchanged when navigating to TeacherSubDashBoard.
        /// </summary>
        string schoolLogo = string.Empty;
        /// <summary>
        /// Maps each class display name to its id as a short. Dictionary.Add throws
        /// ArgumentException if two classes share a name, and Convert.ToInt16 throws for ids above
        /// 32767 or ids that are not numeric text.
        /// </summary>
        Dictionary<string, short> nameToId = new Dictionary<string, short>();
        /// <summary>
        /// Division, specialization and subject maps share nameToId's name-to-short shape; they
        /// start empty when the page is built.
        /// </summary>
        Dictionary<string, short> divisionNameToId = new Dictionary<string, short>();
        Dictionary<string, short> specializationNameToId = new Dictionary<string, short>();
        Dictionary<string, short> subjectNameToId = new Dictionary<string, short>();

        /// <summary>
        /// Both the keys and the values are "0" through "23"; only the keys are shown in
        /// TimehourPicker.
        /// </summary>
        Dictionary<string, string> hourpair = new Dictionary<string, string>();
        /// <summary>
        /// Keys are two-digit minutes and values are the same minutes with a leading colon, for
        /// example i = 5 gives key "05" and value ":05", and i = 42 gives "42" and ":42".
        /// </summary>
        Dictionary<string, string> minutepair = new Dictionary<string, string>();


        /// <summary>
        /// _school_id is stored in both school_id and schoolid. The fetch calls run inside this
        /// constructor, so building the page waits on whatever they return before Content is set at
        /// the end.
        /// </summary>
        public CollegeTeacherAttendanceTake(string _mobileNo, int _school_id, string _schoolLogo)
        {
            // White spinner. It is made visible further down and placed near the bottom of the
            // layout.
            indicator = new ActivityIndicator
            {
                Color = Color.White,

            };
            // Both tick status strings start empty and are later set to "All  Tick1" and "All
            // Tick2". These values contain two spaces, so any comparison against them must match
            // exactly.
            StausAllSecondHalTick = "";
            StausAllFristHalTick = "";



            mobileNo = _mobileNo;

            school_id = _school_id;
            schoolid = _school_id;
            schoolLogo = _schoolLogo;

            // The four id lists must exist before any tap handler runs, because every handler
            // reads or changes them. Ids are stored as strings from
            // Convert.ToInt32(student_id).ToString(), so "007" and "7" both end up as "7".
            StudentFristHalfPresent = new List<string>();
            StudentFristHalfAbsent = new List<string>();
            StudentSecondHalfPresent = new List<string>();
            StudentSecondHalfAbsent = new List<string>();



            this.BackgroundImage = "tea_bg.png";

            // The URI is built by plain concatenation; new Uri throws UriFormatException if
            // SERVER_URL plus the logo path does not form an absolute URI.
            Image imgSchool = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + schoolLogo)),

            };

            // The class result is enumerated straight away through its dynamic members standard
            // and standard_id, so a missing member throws a RuntimeBinderException while the page
            // is being built.
            dynJsonClass = NetSync.FetchClasses(_mobileNo, _school_id.ToString());
            dynJsonHoliday = NetSync.HolidayFetch(_mobileNo);

            classPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent
            };
            classPicker.Title = "Select Class";
            // Picker item order follows the fetch order, so a picker index and the matching
            // nameToId entry refer to the same class. The standard and standard_id fields are
            // overwritten on each pass.
            foreach (var item in dynJsonClass)
            {

                standard = item.standard;
                standard_id = item.standard_id;

                classPicker.Items.Add(standard);
                nameToId.Add(standard, Convert.ToInt16(standard_id));
            }


            // Attached after the items are added. The handler runs only when the user changes the
            // selection, not while the list is filled.
            classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged;

            // Divisions are fetched here, but divisionPicker gets no items in this constructor and
            // starts disabled further down.
            dynJsonDiv = NetSync.FetchDivision(_mobileNo, _school_id.ToString());




            divisionPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent
            };
            divisionPicker.Title = "Select Division";
            // Division and specialization selections have handlers; SubjectPicker gets none in
            // this constructor.
            divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;

            SpecializationPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent
            };
            SpecializationPicker.Title = "Select Specialization";
            SpecializationPicker.SelectedIndexChanged += SpecializationPicker_SelectedIndexChanged;
            SubjectPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent
            };
            SubjectPicker.Title = "Select Subject";

            // Shows the current local date as a two-digit day, an abbreviated month name in the
            // current culture and a four-digit year; tapping it runs Handle_Clicked.
            btntodaysDate = new Button
            {
                BackgroundColor = Color.Transparent,
                Text = DateTime.Now.ToString("dd-MMM-yyyy")
            };
            btntodaysDate.Clicked += Handle_Clicked;
            // Fills hour keys "0" to "23" without padding, unlike the minute keys.
            for (int i = 0; i < 24; i++)
            {
                hourpair.Add(i + "", i + "");
            }

            TimehourPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent

            };
            TimehourPicker.Title = "Select Hour";

            foreach (string k in hourpair.Keys)
            {
                TimehourPicker.Items.Add(k);
            }



            // Minutes below ten are padded with a zero so every minute key is two characters, for
            // example "00" to "09" and then "10" to "59".
            for (int i = 0; i < 60; i++)
            {
                if (i < 10)
                {
                    minutepair.Add("0" + i, ":0" + i);
                }
                else
                {
                    minutepair.Add(i + "", ":" + i);
                }

            }

            TimeminutePicker = new MyPicker
            {
                BackgroundColor = Color.Transparent
            };

            TimeminutePicker.Title = "Select Minutes";

            foreach (string k in minutepair.Keys)
            {
                TimeminutePicker.Items.Add(k);
            }

            Button buttonTakeAttendance = new Button
            {
                Text = "Take Attendance",
                BackgroundColor = Color.White,
                TextColor = Color.Black
            };

            buttonTakeAttendance.Clicked += buttonTakeAttendance_clicked;
            // Device.OnPlatform takes its iOS, Android and Windows Phone values in that order; the
            // third path here adds a folder prefix. The save image stays hidden until something
            // makes it visible, because it is hidden after layout.
            imgTakeAttendance = new Image
            {
                Source = Device.OnPlatform(ImageSource.FromFile("save.png"),
                              ImageSource.FromFile("save.png"),
                              ImageSource.FromFile("login01/save.png"))
            };
            Image imgbtnShow = new Image
            {
                Source = Device.OnPlatform(ImageSource.FromFile("button_show.png"),
                              ImageSource.FromFile("button_show.png"),
                              ImageSource.FromFile("button_show.png"))
            };

            Image imgborder = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            Image imgborderclass = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            Image borderSelectClass = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            // On iOS and Android the first-half and second-half radios start with the unselected
            // image and "both" starts selected. The tap handlers decide their branch by comparing
            // the file name against "R1stHalfUnSelect.png".
            Image fristHalfSelectRadio = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                              ImageSource.FromFile("R1stHalfUnSelect.png"),
                              ImageSource.FromFile("Images/R1stHalfSelect.png"))
            };

            Image fristHalfCaptionImage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("friststhalf.png"),
                              ImageSource.FromFile("friststhalf.png"),
                              ImageSource.FromFile("Images/friststhalf.png"))
            };

            Image secondHalfSelectRadio = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                              ImageSource.FromFile("R1stHalfUnSelect.png"),
                              ImageSource.FromFile("Images/R1stHalfUnSelect.png"))
            };

            Image secondHalfCaptionImage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("Secondndhalf.png"),
                              ImageSource.FromFile("Secondndhalf.png"),
                              ImageSource.FromFile("Images/Secondndhalf.png"))
            };

            Image bothSelectRadio = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"),
                              ImageSource.FromFile("R1stHalfSelect.png"),
                              ImageSource.FromFile("Images/R1stHalfSelect.png"))
            };

            Image bothCaptionImage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("both.png"),
                              ImageSource.FromFile("both.png"),
                              ImageSource.FromFile("Images/both.png"))
            };

            // allTick1, allTick2 and allTick11 all start with the unticked image. Their tap
            // handlers test for "Untick.png" to decide whether to tick or untick.
            allTick1 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"),
                              ImageSource.FromFile("Untick.png"),
                              ImageSource.FromFile("Images/Untick.png"))
            };

            allTick2 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"),
                              ImageSource.FromFile("Untick.png"),
                              ImageSource.FromFile("Images/Untick.png"))
            };

            borderListview = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            allTick11 = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"),
                              ImageSource.FromFile("Untick.png"),
                              ImageSource.FromFile("Images/Untick.png"))
            };

            borderdivisionPicker = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            Image borderSpecializationPicker = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            Image borderSubjectPicker = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            Image borderHourPicker = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            Image borderMinutePicker = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("rec.png"),
                              ImageSource.FromFile("Images/rec.png"))
            };

            lblAll1stHalf = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "Attendance",

            };

            Label lblAll1stHalf1 = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "All 1st Half",

            };
            Label lblAll2ndHalf = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "All 2nd Half"

            };

            Label fristHalfCaption = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "1st Half"

            };
            Label secondHalfCaption = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "2nd Half"

            };
            Label bothCaption = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "Both"

            };

            // First-half radio, shared by the radio image and its caption image. The three images
            // switch only when this radio still shows the unselected file; everything after that
            // block runs on every tap, even when first half is already chosen.
            TapGestureRecognizer tapFristHalfRadio = new TapGestureRecognizer();
            tapFristHalfRadio.Tapped += (object sender, EventArgs e) =>
            {
                FileImageSource fileImageSource = fristHalfSelectRadio.Source as FileImageSource;
                if (fileImageSource != null)
                {
                    ImageSourceName = fileImageSource.File;
                }

                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"),
                                      ImageSource.FromFile("R1stHalfSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfSelect.png"));

                    secondHalfSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                    bothSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfUnSelect.png"));



                }

                // Shows the first-half tick and label and hides the second-half ones, so only the
                // first-half bulk toggle is offered in this mode.
                allTick1.IsVisible = true;
                lblAll1stHalf.IsVisible = true;
                allTick2.IsVisible = false;
                lblAll2ndHalf.IsVisible = false;
                lblAll1stHalf.Text = "All 1st Half";
                Staus = "1st Half";

                // Every listed student who is in the first-half present list is taken out of the
                // second-half present list. For example, ids "3" and "7" present in both halves
                // lose their second-half entry, while an id present only in the second half keeps
                // it.
                if (dynJsonStudent != null)
                {
                    foreach (var s in dynJsonStudent)
                    {
                        studentId = Convert.ToInt32(s.student_id);
                        if (StudentFristHalfPresent.Contains(studentId.ToString()))
                        {
                            StudentSecondHalfPresent.Remove(studentId.ToString());
                        }
                    }
                }


                // Assigning a new template makes the list recreate its cells, so rows show the
                // updated present lists.
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

            };

            fristHalfSelectRadio.GestureRecognizers.Add(tapFristHalfRadio);
            fristHalfCaptionImage.GestureRecognizers.Add(tapFristHalfRadio);


            // Second-half radio, shared by the radio image and its caption image; the image switch
            // follows the same unselected-file test as the first-half radio.
            TapGestureRecognizer tapSecondHalfRadio = new TapGestureRecognizer();
            tapSecondHalfRadio.Tapped += (object sender, EventArgs e) =>
            {
                FileImageSource fileImageSource = secondHalfSelectRadio.Source as FileImageSource;
                if (fileImageSource != null)
                {
                    ImageSourceName = fileImageSource.File;
                }

                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                    secondHalfSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"),
                                      ImageSource.FromFile("R1stHalfSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfSelect.png"));

                    bothSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                }
                Staus = "2nd Half";

                if (dynJsonStudent != null)
                {
                    foreach (var s in dynJsonStudent)
                    {
                        studentId = Convert.ToInt32(s.student_id);
                        // Choosing the second half removes every listed student from the
                        // first-half present list; StudentSecondHalfPresent is left as it is.
                        if (StudentFristHalfPresent.Contains(studentId.ToString()))
                        {
                            StudentFristHalfPresent.Remove(studentId.ToString());
                        }
                    }
                }


                // Hides every first-half control and shows only the second-half tick and label.
                allTick11.IsVisible = false;
                lblAll1stHalf1.IsVisible = false;

                allTick1.IsVisible = false;
                lblAll1stHalf.IsVisible = false;

                allTick2.IsVisible = true;
                lblAll2ndHalf.IsVisible = true;
                lblAll2ndHalf.Text = "All 2nd Half";

                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

            };

            secondHalfSelectRadio.GestureRecognizers.Add(tapSecondHalfRadio);
            secondHalfCaptionImage.GestureRecognizers.Add(tapSecondHalfRadio);



            // These defaults are set after the handlers are defined; the handlers run only on
            // taps, after the constructor has finished.
            StausAllFristHalTick = "All  Tick1";
            StausAllSecondHalTick = "All  Tick2";

            allTick1.IsVisible = false;
            allTick2.IsVisible = false;

            //both select tap Event
            TapGestureRecognizer tapboth = new TapGestureRecognizer();



            // "Both" radio: after the image switch it resets both tick status strings to their
            // ticked values without changing the tick images.
            tapboth.Tapped += (object sender, EventArgs e) =>
            {
                FileImageSource fileImageSource = bothSelectRadio.Source as FileImageSource;
                if (fileImageSource != null)
                {
                    ImageSourceName = fileImageSource.File;
                }

                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfUnSelect.png"));


                    secondHalfSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("R1stHalfUnSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                    bothSelectRadio.Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"),
                                      ImageSource.FromFile("R1stHalfSelect.png"),
                                      ImageSource.FromFile("Images/R1stHalfSelect.png"));



                }

                Staus = "Both";

                StausAllFristHalTick = "All  Tick1";
                StausAllSecondHalTick = "All  Tick2";

                // In "Both" mode both half labels are shown while both tick images stay hidden,
                // and neither present list is changed.
                allTick11.IsVisible = false;
                lblAll1stHalf1.IsVisible = false;

                allTick1.IsVisible = false;
                lblAll1stHalf.IsVisible = true;

                allTick2.IsVisible = false;
                lblAll2ndHalf.IsVisible = true;
                lblAll2ndHalf.Text = "All 2nd Half";
                lblAll1stHalf.Text = "All 1st Half";

                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

            };

            bothSelectRadio.GestureRecognizers.Add(tapboth);
            bothCaptionImage.GestureRecognizers.Add(tapboth);

            //allTick tap Event

            TapGestureRecognizer tapallTick = new TapGestureRecognizer();
            // Shared by allTick1 and allTick11. Only allTick1's file name is read, and both images
            // are set together so they stay in step.
            tapallTick.Tapped += (object sender, EventArgs e) =>
            {
                FileImageSource fileImageSource = allTick1.Source as FileImageSource;
                if (fileImageSource != null)
                {
                    ImageSourceName = fileImageSource.File;
                }

                // Unticked means tick: the image changes and every listed student is added to the
                // first-half present list. Otherwise the image reverts and each student is
                // removed.
                if (ImageSourceName.ToString() == "Untick.png")
                {
                    allTick1.Source = Device.OnPlatform(ImageSource.FromFile("tick.png"),
                                      ImageSource.FromFile("tick.png"),
                                      ImageSource.FromFile("Images/tick.png"));

                    allTick11.Source = Device.OnPlatform(ImageSource.FromFile("tick.png"),
                                      ImageSource.FromFile("tick.png"),
                                      ImageSource.FromFile("Images/tick.png"));

                    StausAllFristHalTick = "All  Tick1";


                    if (dynJsonStudent != null)
                    {
                        foreach (var s in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(s.student_id);
                            // Adding is guarded, so ticking again does not leave duplicate ids.
                            // List.Remove takes out only one copy each time.
                            if (!StudentFristHalfPresent.Contains(studentId.ToString()))
                                StudentFristHalfPresent.Add(studentId.ToString());
                        }
                    }

                }
                else
                {
                    allTick1.Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"),
                                      ImageSource.FromFile("Untick.png"),
                                      ImageSource.FromFile("Images/Untick.png"));

                    allTick11.Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"),
                                      ImageSource.FromFile("Untick.png"),
                                      ImageSource.FromFile("Images/Untick.png"));

                    // Unticking removes one copy of each listed id from the first-half list.
                    StausAllFristHalTick = "All  UnTick1";


                    if (dynJsonStudent != null)
                    {
                        foreach (var s in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(s.student_id);
                            StudentFristHalfPresent.Remove(studentId.ToString());
                        }
                    }

                }
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            allTick1.GestureRecognizers.Add(tapallTick);
            allTick11.GestureRecognizers.Add(tapallTick);
            TapGestureRecognizer tapallTick2 = new TapGestureRecognizer();
            // Bulk toggle for the second half, attached only to allTick2, with the same ticked and
            // unticked branching on "Untick.png".
            tapallTick2.Tapped += (object sender, EventArgs e) =>
            {
                FileImageSource fileImageSource = allTick2.Source as FileImageSource;
                if (fileImageSource != null)
                {
                    ImageSourceName = fileImageSource.File;
                }

                if (ImageSourceName.ToString() == "Untick.png")
                {
                    allTick2.Source = Device.OnPlatform(ImageSource.FromFile("tick.png"),
                                      ImageSource.FromFile("tick.png"),
                                      ImageSource.FromFile("Images/tick.png"));
                    StausAllSecondHalTick = "All  Tick2";


                    if (dynJsonStudent != null)
                    {
                        foreach (var s in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(s.student_id);
                            // Adds each listed id to the second-half list without the Contains
                            // check used by the first-half toggle.
                            StudentSecondHalfPresent.Add(studentId.ToString());
                        }
                    }

                }
                else
                {
                    allTick2.Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"),
                                      ImageSource.FromFile("Untick.png"),
                                      ImageSource.FromFile("Images/Untick.png"));
                    StausAllSecondHalTick = "All  UnTick2";


                    if (dynJsonStudent != null)
                    {
                        foreach (var s in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(s.student_id);
                            // Unticking removes one copy of each listed id from the second-half
                            // list.
                            StudentSecondHalfPresent.Remove(studentId.ToString());
                        }
                    }
                }
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            allTick2.GestureRecognizers.Add(tapallTick2);

            //take attendance
            TapGestureRecognizer tapTakeAttendance = new TapGestureRecognizer();
            // Forwards the tap to viewtakeAttendance, with the save image as the sender.
            tapTakeAttendance.Tapped += (s, e) =>
            {
                viewtakeAttendance(s, e);
            };

            imgTakeAttendance.GestureRecognizers.Add(tapTakeAttendance);

            //show student list
            TapGestureRecognizer tapShow = new TapGestureRecognizer();
            // Forwards the tap on the show image to btnShowStudents_Clicked.
            tapShow.Tapped += (s, e) =>
            {
                btnShowStudents_Clicked(s, e);
            };

            imgbtnShow.GestureRecognizers.Add(tapShow);
            // When student data is already present, every student starts present in both halves.
            // If dynJsonStudent is null, both lists start empty.
            if (dynJsonStudent != null)
            {
                foreach (var s in dynJsonStudent)
                {
                    studentId = Convert.ToInt32(s.student_id);
                    StudentFristHalfPresent.Add(studentId.ToString());
                    StudentSecondHalfPresent.Add(studentId.ToString());
                }
            }
            // Created after the tap lambdas that use it. The lambdas read the field when they run,
            // so every tap after construction uses this instance.
            listViewStudent = new ListView();

            listViewStudent.ItemsSource = null;
            listViewStudent.BackgroundColor = Color.Transparent;


            allTick11.IsVisible = false;

            lblAll1stHalf1.IsVisible = false;
            indicator.IsVisible = true;

            // With AbsoluteLayoutFlags.All, each Rectangle is (x, y, width, height), all as
            // fractions of the layout. Width and height are parts of the layout size, and the left
            // edge is x × (layout width − element width). For classPicker at (0.02, 0.17, 0.46,
            // 0.095), the control is 46% wide and 9.5% tall, with its left edge at 0.02 × 0.54 ≈
            // 1.1% of the width.
            AbsoluteLayout layout = new AbsoluteLayout();

            AbsoluteLayout.SetLayoutBounds(imgSchool, new Rectangle(0.5, -0.05, 0.2, 0.2));
            AbsoluteLayout.SetLayoutBounds(imgborderclass, new Rectangle(0.02, 0.17, 0.46, 0.095));
            // x = 1 right-aligns the 49%-wide division column, so the two columns leave a small
            // gap between them.
            AbsoluteLayout.SetLayoutBounds(borderdivisionPicker, new Rectangle(1, 0.17, 0.49, 0.095));
            // Each picker shares its border image's rectangle; the border is added to the layout
            // first, so the picker draws on top of it.
            AbsoluteLayout.SetLayoutBounds(classPicker, new Rectangle(0.02, 0.17, 0.46, 0.095));
            AbsoluteLayout.SetLayoutBounds(divisionPicker, new Rectangle(1, 0.17, 0.49, 0.095));

            // The pickers sit in three rows at y 0.17, 0.3 and 0.43, each row holding a left (0.46
            // wide) and a right (0.49 wide) control.
            AbsoluteLayout.SetLayoutBounds(borderSpecializationPicker, new Rectangle(0.02, 0.3, 0.46, 0.095));
            AbsoluteLayout.SetLayoutBounds(SpecializationPicker, new Rectangle(0.02, 0.3, 0.46, 0.095));
            AbsoluteLayout.SetLayoutBounds(borderSubjectPicker, new Rectangle(1, 0.3, 0.49, 0.095));
            AbsoluteLayout.SetLayoutBounds(SubjectPicker, new Rectangle(1, 0.3, 0.49, 0.095));

            AbsoluteLayout.SetLayoutBounds(borderHourPicker, new Rectangle(0.02, 0.43, 0.46, 0.095));
            AbsoluteLayout.SetLayoutBounds(TimehourPicker, new Rectangle(0.02, 0.43, 0.46, 0.095));
            AbsoluteLayout.SetLayoutBounds(borderMinutePicker, new Rectangle(1, 0.43, 0.49, 0.095));
            AbsoluteLayout.SetLayoutBounds(TimeminutePicker, new Rectangle(1, 0.43, 0.49, 0.095));

            AbsoluteLayout.SetLayoutBounds(imgbtnShow, new Rectangle(0.5, 0.75, 0.25, 0.1));
            // The date button overlays the border image in the same full-width rectangle.
            AbsoluteLayout.SetLayoutBounds(imgborder, new Rectangle(0.5, 0.56, 0.999, 0.1));
            AbsoluteLayout.SetLayoutBounds(btntodaysDate, new Rectangle(0.5, 0.56, 0.999, 0.1));



            AbsoluteLayout.SetLayoutBounds(lblAll1stHalf, new Rectangle(0.61, 0.1, 0.199, 0.08));


            // The list and its border cover most of the screen and hide the form when shown; the
            // border is added just before the list so the list draws above it.
            AbsoluteLayout.SetLayoutBounds(listViewStudent, new Rectangle(0.55, 0.38, 0.98, 0.71));
            AbsoluteLayout.SetLayoutBounds(borderListview, new Rectangle(0.5, 0.39, 0.999, 0.73));
            // y = 0.99 places the save image against the bottom edge. It starts hidden.
            AbsoluteLayout.SetLayoutBounds(imgTakeAttendance, new Rectangle(0.5, 0.99, 0.25, 0.1));
            imgTakeAttendance.IsVisible = false;


            AbsoluteLayout.SetLayoutFlags(
               imgSchool, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               imgborderclass, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               borderdivisionPicker, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               classPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(
               divisionPicker, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               borderSpecializationPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(
               SpecializationPicker, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               borderSubjectPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(
               SubjectPicker, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               borderHourPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(
               TimehourPicker, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               borderMinutePicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(
               TimeminutePicker, AbsoluteLayoutFlags.All);


            AbsoluteLayout.SetLayoutFlags(
               imgbtnShow, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(
                imgborder, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(
                btntodaysDate, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               lblAll1stHalf, AbsoluteLayoutFlags.All);


            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.95, 0.3, 0.2));
            AbsoluteLayout.SetLayoutFlags(
               indicator, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               borderListview, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(
               listViewStudent, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(
               imgTakeAttendance, AbsoluteLayoutFlags.All);

            // Overrides the transparent background set just after the list was created.
            listViewStudent.BackgroundColor = Color.Black;
            listViewStudent.IsVisible = false;
            borderListview.IsVisible = false;
            lblAll1stHalf.IsVisible = false;

            // The division controls start disabled, so a division cannot be chosen when the page
            // first appears.
            divisionPicker.IsEnabled = false;
            borderdivisionPicker.IsEnabled = false;






            // Children.Add order sets drawing order: later children draw over earlier ones, which
            // is why each border comes before the control it frames.
            layout.Children.Add(imgSchool);
            layout.Children.Add(imgborderclass);
            layout.Children.Add(borderdivisionPicker);
            layout.Children.Add(classPicker);
            layout.Children.Add(divisionPicker);
            layout.Children.Add(borderSpecializationPicker);
            layout.Children.Add(SpecializationPicker);
            layout.Children.Add(borderSubjectPicker);
            layout.Children.Add(SubjectPicker);
            layout.Children.Add(borderHourPicker);
            layout.Children.Add(borderMinutePicker);
            layout.Children.Add(TimehourPicker);
            layout.Children.Add(TimeminutePicker);
            layout.Children.Add(imgbtnShow);
            layout.Children.Add(imgborder);
            layout.Children.Add(btntodaysDate);
            layout.Children.Add(imgTakeAttendance);
            layout.Children.Add(borderListview);
            layout.Children.Add(listViewStudent);

            // Added after the other controls so the spinner draws above them.
            layout.Children.Add(indicator);

            // Uneven rows let each UserCell size itself instead of using one fixed height.
            listViewStudent.HasUnevenRows = true;

            listViewStudent.VerticalOptions = LayoutOptions.FillAndExpand;

            // Back image, placed in the top-left corner and added to the layout last.
            Image backbtn = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"),
                              ImageSource.FromFile("backbtn.png"),
                              ImageSource.FromFile("Images/backbtn.png"))
            };

            TapGestureRecognizer tapback = new TapGestureRecognizer();
            // If the student list is showing, the first tap hides the list, its border, the label
            // and the save image and clears the items, returning to the selection form. A tap
            // while the list is hidden opens TeacherSubDashBoard modally with the same mobile
            // number, school id and logo; that call is not awaited.
            tapback.Tapped += (s, e) =>
            {
                if (listViewStudent.IsVisible == true)
                {
                    listViewStudent.IsVisible = false;
                    borderListview.IsVisible = false;
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                    lblAll1stHalf.IsVisible = false;
                    imgTakeAttendance.IsVisible = false;
                }
                else
                {
                    Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
                }


            };

            backbtn.GestureRecognizers.Add(tapback);

            AbsoluteLayout.SetLayoutBounds(backbtn, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(backbtn, AbsoluteLayoutFlags.All);
            layout.Children.Add(backbtn);
            // Sets the static flag on TeacherAttendanceEdit to 0 each time this page is built.
            TeacherAttendanceEdit.flag = 0;
            // Content is assigned last, so the page displays the layout only after all of its
            // children, bounds and handlers are in place.
            Content = layout;
        }
    }
}
