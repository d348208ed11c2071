/*
 * Builds a page where a teacher picks a class, a division and a date, loads that division's saved
 * attendance through NetSync, and marks each student present or absent for the first half, the
 * second half or both before sending the result back. The constructor fetches classes, divisions
 * and holidays up front and places every control in one AbsoluteLayout. Picking a class fills the
 * division picker from the cached division JSON. Picking a division asks the backend whether
 * attendance exists for the date before it loads the students. Marks are kept as student id
 * strings in four static lists, a present list and an absent list for each half, which the
 * UserCell buttons, the All-half check boxes and the Both radio all edit. UserCell reads the
 * static Staus and tick flags only when a cell is built, so every handler changes those flags
 * first and then assigns a new ItemTemplate to rebuild the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Runtime.CompilerServices;
using SelleBex.NetOps;
using Rg.Plugins.Popup.Extensions;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeacherAttendanceEdit : ContentPage
    {
        /// <summary>
        /// Scratch holder for the file name of the image a tap handler just read. Each handler
        /// overwrites it before comparing, but only when the image's Source is a FileImageSource;
        /// otherwise the value left by the previous handler is compared.
        /// </summary>
        private string ImageSourceName = string.Empty;
        /// <summary>
        /// Set inside every loop over dynJsonStudent. The id is converted to int and back to string
        /// before it is used as a key in the attendance lists.
        /// </summary>
        private int studentId;
        /// <summary>
        /// Static, so it is shared with the calendar popup, which receives it. This page assigns
        /// only 1, both when a division loads and when the calendar opens, and OnAppearing reloads
        /// the list only when it holds 2.
        /// </summary>
        public static int flag;

        /// <summary>
        /// divisionId and standardId are set together in divisionPicker_SelectedIndexChanged from
        /// the name-to-id maps. UpdateAtten and OnAppearing read them, so they always describe the
        /// last division that was picked.
        /// </summary>
        public int divisionId;
        public int standardId;
        /// <summary>
        /// Overwritten on each pass of the class loop in the constructor, so afterwards it holds
        /// the name of the last class fetched.
        /// </summary>
        public string standard;
        private string date = string.Empty;
        private string MonthYear = string.Empty;

        /// <summary>
        /// Holds "1st Half", "2nd Half" or "Both" and starts as "Both". UserCell reads it when it
        /// builds a row to decide which of the two half buttons to show.
        /// </summary>
        public static string Staus;
        /// <summary>
        /// Tick flags are "" (no bulk action), "All  Tick1"/"All  Tick2" (everyone present) or "All
        /// UnTick1"/"All  UnTick2" (everyone cleared). UserCell compares them exactly, including
        /// the double space after "All".
        /// </summary>
        public static string StausAllFristHalTick;
        public static string StausAllSecondHalTick;

        /// <summary>
        /// Scratch copy of the current class record's id string while the constructor fills
        /// nameToId.
        /// </summary>
        private string standard_id = string.Empty;
        private string status = string.Empty;
        private string mobileNo = string.Empty;
        private string schoolLogo = string.Empty;

        public static string selectedDate;

        /// <summary>
        /// Maps the class name shown in classPicker to its id. Add throws ArgumentException if two
        /// classes share a name, and Convert.ToInt16 throws OverflowException for ids above 32767.
        /// </summary>
        Dictionary<string, Int16> nameToId = new Dictionary<string, Int16>();
        /// <summary>
        /// Maps the division names of the currently selected class only. It is cleared and refilled
        /// on every class change, so a name repeated across classes does not collide.
        /// </summary>
        Dictionary<string, Int16> divisionNameToId = new Dictionary<string, Int16>();

        public ObservableCollection<Student> student { get; set; }

        /// <summary>
        /// Static present and absent id lists for the first half, shared with UserCell's click
        /// handlers. When a student is marked through a row button, that student's id sits in at
        /// most one of the two lists.
        /// </summary>
        public static List<string> StudentFristHalflistPresent;
        public static List<string> StudentFristHalflistAbsent;

        public static List<string> StudentSecondHalflistPresent;
        public static List<string> StudentSecondHalflistAbsent;

        /// <summary>
        /// Only their null state matters to this page: UserCell assigns fresh empty lists, and
        /// UpdateAtten sends the marks only when at least one of them is not null.
        /// </summary>
        public static List<string> StudentFristHalflist;
        public static List<string> StudentSecondHalflist;

        /// <summary>
        /// Assigned later in the constructor than the tap handlers that use it. Those lambdas read
        /// the field when a tap happens, not when they are defined, so it is set by then.
        /// </summary>
        public ListView listViewStudent;
        CalanderPopUp popuppage;

        MyPicker classPicker;
        MyPicker divisionPicker;

        Entry todaysDate;
        /// <summary>
        /// btntodaysDate shows the selected attendance date and opens the calendar popup to change it
        /// </summary>
        public static Button btntodaysDate;

        /// <summary>
        /// dynJsonStudent  use to fetch  list of student from Student Table 
        /// </summary>
        dynamic dynJsonStudent;

        /// <summary>
        /// dynJsonCLass  is use to fetch list of Classes from Standard Table
        /// </summary>
        dynamic dynJsonClass;
        /// <summary>
        /// dynJsonDiv  is use to fetch list of Divisions  from Division Table
        /// </summary>
        dynamic dynJsonDiv;

        // School_id use to address the School for which Attendances is Fetching and Updating
        int school_id;

        /// <summary>
        /// Added to the layout last, so it draws on top of the list. UpdateAtten starts and stops
        /// it around the save.
        /// </summary>
        public ActivityIndicator indicator;

        /// <summary>
        /// Row model for UserCell. The binding paths are student_name, Status1 and Status2, and
        /// each property setter raises PropertyChanged so a bound cell refreshes its text.
        /// </summary>
        public class Student : INotifyPropertyChanged
        {

            public string Student_id;
            public string Student_name;

            public string imagePath;
            public string checkImage;

            public string status;
            public string status1;
            public string status2;


            public string Id;

            /// <summary>
            /// The arguments are stored by position, not by their names. StudentList passes
            /// student_id first and student_name second, so _fName fills Student_id and _ProfilePic
            /// fills Student_name.
            /// </summary>
            public Student(string _fName, string _ProfilePic, string _ImagePath, string _CheckImage, string _Status, string _Status1, string _Statu2, string _Id)
            {
                Student_id = _fName;
                Student_name = _ProfilePic;
                imagePath = _ImagePath;
                checkImage = _CheckImage;
                status1 = _Status1;
                status2 = _Statu2;
                Id = _Id;
            }
            /// <summary>
            /// Wraps the public Student_id field. Writing the field directly, as the constructor
            /// does, raises no change event; only this setter notifies bindings.
            /// </summary>
            public string student_id
            {
                get
                {
                    return Student_id;
                }
                set
                {
                    Student_id = value;
                    OnPropertyChanged("student_id");
                }
            }
            public string student_name
            {
                get
                {
                    return Student_name;
                }
                set
                {
                    Student_name = value;
                    OnPropertyChanged("student_name");
                }
            }
            public string id
            {
                get
                {
                    return Id;
                }
                set
                {
                    Id = value;
                    OnPropertyChanged("id");
                }
            }
            public string ImagePath
            {
                get
                {
                    return imagePath;
                }
                set
                {
                    imagePath = value;
                    OnPropertyChanged("ImagePath");
                }
            }
            public string CheckImage
            {
                get
                {
                    return checkImage;
                }
                set
                {
                    checkImage = value;
                    OnPropertyChanged("CheckImage");
                }
            }
            public string Status
            {
                get
                {
                    return status;
                }
                set
                {
                    status = value;
                    OnPropertyChanged("status");
                }
            }

            public string Status1
            {
                get
                {
                    return status1;
                }
                set
                {
                    status1 = value;
                    OnPropertyChanged("Status1");
                }
            }

            public string Status2
            {
                get
                {
                    return status2;
                }
                set
                {
                    status2 = value;
                    OnPropertyChanged("Status2");
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the calling property's name when no name is given,
            /// although the setters here pass their names explicitly. The null check covers the
            /// case where no binding has subscribed yet.
            /// </summary>
            public void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Compares with the type's default equality comparer and returns false without raising
            /// the event when the value is unchanged. For example, setting "A" over "A" returns
            /// false, while setting "P" over "A" stores the value, notifies and returns true.
            /// </summary>
            protected bool SetField<T>(ref T field, T value, string propertyName)
            {
                if (EqualityComparer<T>.Default.Equals(field, value))
                    return false;
                field = value;
                OnPropertyChanged(propertyName);
                return true;
            }

        }

        /// <summary>
        /// Resets the static state first, because the statics outlive any page instance and
        /// UserCell reads them. Without the reset, a previous page's Staus, tick flags or marked
        /// ids would carry over into this one. The class, division and holiday fetches all run
        /// synchronously here, before any control is laid out.
        /// </summary>
        public TeacherAttendanceEdit(string _mobileNo, int _school_id, string _schoolLogo)
        {
            indicator = new ActivityIndicator { Color = Color.White };

            Staus = "Both";
            StausAllSecondHalTick = "";
            StausAllFristHalTick = "";

            StudentFristHalflistAbsent = new List<string>();
            StudentFristHalflistPresent = new List<string>();
            StudentSecondHalflistAbsent = new List<string>();
            StudentSecondHalflistPresent = new List<string>();

            schoolLogo = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _school_id;

            new List<string>();

            BackgroundImage = "tea_bg.png";

            // Loads the school logo from the server by appending the logo path to
            // Constants.SERVER_URL. The Uri constructor throws UriFormatException if the joined
            // string is not an absolute URI.
            Image image11 = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo)),
            };
            //Fetch All list of classes
            dynJsonClass = NetSync.FetchClasses(_mobileNo, _school_id.ToString());

            // The class picker is filled once, here, from dynJsonClass. Its SelectedIndex is -1
            // until the user picks a class, and it returns to -1 after each update.
            classPicker = new MyPicker { BackgroundColor = Color.Transparent };
            classPicker.Title = "Select Class";
            //convert retrieve dynamic json to key value pair 
            foreach (dynamic rs in dynJsonClass)
            {
                standard = rs.standard;
                standard_id = rs.standard_id;
                classPicker.Items.Add(standard);
                // A class id such as "10" is stored as the Int16 10. A duplicate class name makes
                // Add throw and stops the constructor.
                nameToId.Add(standard, Convert.ToInt16(standard_id));
            }

            //When a class is selected the divisions of that class are loaded
            classPicker.SelectedIndexChanged += new EventHandler(classPicker_SelectedIndexChanged);


            // Fetch All Divisions
            dynJsonDiv = NetSync.FetchDivision(_mobileNo, _school_id.ToString());


            // Starts empty; classPicker_SelectedIndexChanged fills it with the divisions whose
            // standard_id matches the chosen class.
            divisionPicker = new MyPicker { BackgroundColor = Color.Transparent };
            divisionPicker.Title = "Select Division";

            //When a division is selected the student list is loaded
            divisionPicker.SelectedIndexChanged += new EventHandler(divisionPicker_SelectedIndexChanged);

            // The button's text is the only place the chosen date is kept. It is formatted as a
            // two-digit day, abbreviated month and four-digit year joined by hyphens, and that
            // exact text is what checkAtteAllready, GetStudList and updateAttendance receive.
            btntodaysDate = new Button { BackgroundColor = Color.Transparent, Text = DateTime.Now.ToString("dd-MMM-yyyy") };
            //Display the Calanderpopup When clicked on the TodaysDate Button
            btntodaysDate.Clicked += new EventHandler(btntodaysDate_clicked);

            Button buttonTakeAttendance = new Button
            {
                Text = "Update Attendance",
                BackgroundColor = Color.Transparent,
                TextColor = Color.Black,

            };
            buttonTakeAttendance.Clicked += new EventHandler(buttonTakeAttendance_clicked);


            // Fetch Holiday Details for Taking Attendance
            TeacherAttendanceTake.dynJsonHoliday = NetSync.HolidayFetch(_mobileNo);


            // Every child is added with AbsoluteLayoutFlags.All, so each Rectangle holds x, y,
            // width and height as fractions of the layout rather than as pixels.
            AbsoluteLayout StudAtenLayut = new AbsoluteLayout { };

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order;
            // only the third uses the Images/ folder path.
            Image imagerecClas = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };
            Image imagerecYear = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };

            Image imagesubmit = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };
            Image fristHalfSelectRadio = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png")) };
            Image FristHalf = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("friststhalf.png"), ImageSource.FromFile("friststhalf.png"), ImageSource.FromFile("Images/friststhalf.png")) };

            Image secondHalfSelectRadio = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png")) };

            Image SecondHalf = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("Secondndhalf.png"), ImageSource.FromFile("Secondndhalf.png"), ImageSource.FromFile("Images/Secondndhalf.png")) };
            // The Both radio starts selected and the other two start unselected, which matches the
            // initial Staus of "Both".
            Image bothSelectRadio = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png")) };

            Image Both = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("both.png"), ImageSource.FromFile("both.png"), ImageSource.FromFile("Images/both.png")) };

            // allTick1 and allTick2 are the All 1st Half and All 2nd Half check boxes. Both start
            // hidden (see below) and appear only after a half radio is chosen.
            Image allTick1 = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Images/Untick.png")) };
            Image allTick2 = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Images/tick.png")) };



            Image imagedate = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };
            // A second All 1st Half check box with the same tap handler as allTick1, so tapping
            // either one toggles both images together.
            Image allTick11 = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Images/Untick.png")) };
            // Tapping this image saves the attendance and resets the page.
            Image imageupdate = new Image
            {

                Source = Device.OnPlatform(ImageSource.FromFile("update.png"), ImageSource.FromFile("update.png"), ImageSource.FromFile("Images/update.png"))

            };



            Image imagefristhlrec = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };
            Image imagesecondhalfrec = new Image { Aspect = Aspect.Fill, Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")) };

            Label lblAll1stHalf = new Label { FontSize = 14, TextColor = Color.White, Text = "All 1st Half" };
            Label lblAll1stHalf1 = new Label { FontSize = 14, TextColor = Color.White, Text = "All 1st Half" };
            Label lblAll2ndHalf = new Label { FontSize = 14, TextColor = Color.White, Text = "All 2nd Half" };
            Label lblFristHalf = new Label { FontSize = 14, TextColor = Color.White, Text = "1st Half" };
            Label lblSecondHalf = new Label { FontSize = 14, TextColor = Color.White, Text = "2nd Half" };

            Label lblBoth = new Label { FontSize = 14, TextColor = Color.White, Text = "Both" };


            #region EventwhenRedioButtonAndCheckBoxSelect

            // Runs for both the radio image and the 1st Half label image. The radio images are
            // swapped only when this radio was unselected, but Staus, the check-box visibility and
            // the row rebuild run on every tap.
            TapGestureRecognizer onTapGestureRecognizer = new TapGestureRecognizer();
            onTapGestureRecognizer.Tapped += (s, e) =>
            {
                //Get Image PathName Which is Click
                var source = fristHalfSelectRadio.Source as FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }

                //"R1stHalfSelect" image is a selected radio button, "R1stHalfUnSelect" an unselected one
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(
                                       ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));


                    secondHalfSelectRadio.Source = Device.OnPlatform(
                                       ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));


                    bothSelectRadio.Source = Device.OnPlatform(
                                       ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                }




                // In 1st Half mode, only the All 1st Half check box and its label are shown.
                allTick1.IsVisible = true;
                lblAll1stHalf.IsVisible = true;

                allTick2.IsVisible = false;
                lblAll2ndHalf.IsVisible = false;
                lblAll1stHalf.Text = "All 1st Half";

                // Staus must change before the template is reassigned, because each new UserCell
                // reads Staus while it is being built.
                Staus = "1st Half";
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));


            };
            fristHalfSelectRadio.GestureRecognizers.Add(onTapGestureRecognizer);
            FristHalf.GestureRecognizers.Add(onTapGestureRecognizer);


            // Mirrors the first-half handler: it selects the 2nd Half radio, shows only the All
            // 2nd Half check box, and rebuilds the rows with Staus set to "2nd Half".
            TapGestureRecognizer onTapGestureRecognizer2 = new TapGestureRecognizer();
            onTapGestureRecognizer2.Tapped += (s, e) =>
            {
                //Get Image PathName Which is Click
                var source = secondHalfSelectRadio.Source as FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }
                //when the 2nd half radio button is selected only the 2nd half check box is visible
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {

                    fristHalfSelectRadio.Source = Device.OnPlatform(
                                       ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));


                    secondHalfSelectRadio.Source = Device.OnPlatform(
                                       ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));


                    bothSelectRadio.Source = Device.OnPlatform(
                                       ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                }



                // Hides every first-half check box, allTick11 included, so that only allTick2 can
                // change marks in this mode.
                Staus = "2nd Half";
                allTick11.IsVisible = false;
                lblAll1stHalf1.IsVisible = false;

                allTick1.IsVisible = false;
                lblAll1stHalf.IsVisible = false;

                allTick2.IsVisible = true;
                lblAll2ndHalf.IsVisible = true;
                lblAll2ndHalf.Text = "All 2nd Half";
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));



            };
            secondHalfSelectRadio.GestureRecognizers.Add(onTapGestureRecognizer2);
            SecondHalf.GestureRecognizers.Add(onTapGestureRecognizer2);

            // Both check boxes start hidden because Staus starts as "Both", where only the labels
            // are shown.
            allTick1.IsVisible = false;
            allTick2.IsVisible = false;

            // Selecting Both marks everyone present in both halves at once, unlike the single-half
            // radios, which change no marks.
            TapGestureRecognizer onTapGestureRecognizer4 = new TapGestureRecognizer();

            onTapGestureRecognizer4.Tapped += (s, e) =>
            {
                //Get Image PathName Which is Click
                var source = bothSelectRadio.Source as FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }
                //when the Both radio button is selected both halves are shown and marked
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {

                    fristHalfSelectRadio.Source = Device.OnPlatform(
                                  ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));


                    secondHalfSelectRadio.Source = Device.OnPlatform(
                                       ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("R1stHalfUnSelect.png"), ImageSource.FromFile("Images/R1stHalfUnSelect.png"));


                    bothSelectRadio.Source = Device.OnPlatform(
                                       ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("R1stHalfSelect.png"), ImageSource.FromFile("Images/R1stHalfSelect.png"));




                }



                Staus = "Both";
                allTick1.IsVisible = false;

                lblAll1stHalf.IsVisible = true;

                allTick2.IsVisible = false;

                lblAll2ndHalf.IsVisible = true;
                lblAll2ndHalf.Text = "All 2nd Half";

                lblAll1stHalf.Text = "All 1st Half";
                allTick11.IsVisible = false;
                lblAll1stHalf1.IsVisible = false;
                // Choosing Both sets both tick flags, so every cell shows "P" for both halves.
                // The present lists of both halves are filled to match, and the ids leave the absent lists.
                StausAllFristHalTick = "All  Tick1";
                StausAllSecondHalTick = "All  Tick2";
                // dynJsonStudent is null until a division loads. In that case the loop is skipped,
                // but the tick flags stay set and later rows still show "P". For example, with
                // students 7 and 9 and 7 marked absent in the first half, the first-half present
                // list afterwards holds 7 and 9, and the absent list no longer holds 7.
                if (dynJsonStudent != null)
                {
                    foreach (dynamic regDetail in dynJsonStudent)
                    {
                        // Round-tripping through int puts the key in plain decimal form. A
                        // non-numeric student_id makes Convert.ToInt32 throw FormatException.
                        studentId = Convert.ToInt32(regDetail.student_id);
                        StudentFristHalflistAbsent.Remove(studentId.ToString());
                        StudentSecondHalflistAbsent.Remove(studentId.ToString());
                        // The Contains checks keep repeated Both taps from adding the same id
                        // twice.
                        if (!StudentFristHalflistPresent.Contains(studentId.ToString()))
                            StudentFristHalflistPresent.Add(studentId.ToString());
                        if (!StudentSecondHalflistPresent.Contains(studentId.ToString()))
                            StudentSecondHalflistPresent.Add(studentId.ToString());
                    }
                }
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

            };
            bothSelectRadio.GestureRecognizers.Add(onTapGestureRecognizer4);
            Both.GestureRecognizers.Add(onTapGestureRecognizer4);



            // Shared by allTick1 and allTick11. The tapped state is read from allTick1's image, so
            // the two images are always switched together.
            TapGestureRecognizer onTapGestureRecognizer5 = new TapGestureRecognizer();

            onTapGestureRecognizer5.Tapped += (s, e) =>
            {
                //Get Image PathName Which is Click
                var source = allTick1.Source as FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }
                //the "All 1st Half" check box marks every student of the division present for the first half


                if (ImageSourceName.ToString() == "Untick.png")
                {
                    // allTick1 and allTick11 are set to the same image so that a later tap on
                    // either one reads a consistent state.
                    allTick1.Source = Device.OnPlatform(ImageSource.FromFile("tick.png"), ImageSource.FromFile("tick.png"), ImageSource.FromFile("Images/tick.png"));

                    allTick11.Source = Device.OnPlatform(ImageSource.FromFile("tick.png"), ImageSource.FromFile("tick.png"), ImageSource.FromFile("Images/tick.png"));
                    // Rows built after this point show "P" in the first-half button whatever text
                    // their Student holds.
                    StausAllFristHalTick = "All  Tick1";

                    if (dynJsonStudent != null)
                    {
                        // Every loaded student moves into the first-half present list. With no
                        // division loaded, only the image and the flag change.
                        foreach (dynamic regDetail in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(regDetail.student_id);
                            TeacherAttendanceEdit.StudentFristHalflistAbsent.Remove(studentId.ToString());
                            TeacherAttendanceEdit.StudentFristHalflistPresent.Add(studentId.ToString());
                        }
                    }
                }

                else
                {
                    allTick1.Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Images/Untick.png"));

                    allTick11.Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Images/Untick.png"));
                    // "All  UnTick1" makes new rows show an empty first-half button.
                    StausAllFristHalTick = "All  UnTick1";
                    if (dynJsonStudent != null)
                    {
                        foreach (dynamic regDetail in dynJsonStudent)
                        {

                            studentId = Convert.ToInt32(regDetail.student_id);


                            // Only the present list is changed here, so after unticking, these
                            // students are in neither first-half list until a row button is
                            // pressed.
                            StudentFristHalflistPresent.Remove(studentId.ToString());
                        }
                    }
                }


                //Reload the template so the cells show the new present or absent state
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

            };
            allTick1.GestureRecognizers.Add(onTapGestureRecognizer5);

            allTick11.GestureRecognizers.Add(onTapGestureRecognizer5);



            // Attached only to allTick2. Its ticked state is read from that image's file name.
            TapGestureRecognizer onTapGestureRecognizersecond = new TapGestureRecognizer();

            onTapGestureRecognizersecond.Tapped += (s, e) =>
            {
                //Get Image PathName Which is Click
                var source = allTick2.Source as FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }

                //the "All 2nd Half" check box marks every student of the division present for the second half


                if (ImageSourceName.ToString() == "Untick.png")
                {
                    allTick2.Source = Device.OnPlatform(ImageSource.FromFile("tick.png"), ImageSource.FromFile("tick.png"), ImageSource.FromFile("Images/tick.png"));
                    // Rows built afterwards show "P" in the second-half button.
                    StausAllSecondHalTick = "All  Tick2";

                    if (dynJsonStudent != null)
                    {
                        foreach (dynamic regDetail in dynJsonStudent)
                        {

                            studentId = Convert.ToInt32(regDetail.student_id);

                            StudentSecondHalflistPresent.Add(studentId.ToString());
                        }
                    }

                    }
                else
                {
                    allTick2.Source = Device.OnPlatform(ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Images/Untick.png"));
                    // Rows built afterwards show an empty second-half button.
                    StausAllSecondHalTick = "All  UnTick2";
                    if (dynJsonStudent != null)
                    {
                        foreach (dynamic regDetail in dynJsonStudent)
                        {
                            
                            studentId = Convert.ToInt32(regDetail.student_id);


                            StudentSecondHalflistPresent.Remove(studentId.ToString());
                        }
                    }
                        
                    }

                    //Reload the template so the cells show the new present or absent state
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

            };
            allTick2.GestureRecognizers.Add(onTapGestureRecognizersecond);

            allTick11.IsVisible = false;
            lblAll1stHalf1.IsVisible = false;

            // Saves the attendance and then puts the page back to its starting state: no class, no
            // division, no rows, no bulk ticks and empty mark lists.
            TapGestureRecognizer onUpdateTapGestureRecognizer = new TapGestureRecognizer();

            onUpdateTapGestureRecognizer.Tapped += async (s, e) =>
            {
                indicator.IsRunning = true;
                // The short delay gives the UI a chance to draw the running indicator before the
                // save begins.
                await Task.Delay(300);
                // UpdateAtten is not awaited, so the reset below can run while the request is
                // still pending. The four lists are joined into strings before UpdateAtten's first
                // await, so replacing them afterwards does not change what is sent.
                UpdateAtten();
                // Setting -1 raises SelectedIndexChanged, and both picker handlers do nothing for
                // -1, so no fetch is triggered by the reset.
                classPicker.SelectedIndex = -1;
                divisionPicker.SelectedIndex = -1;
                listViewStudent.ItemsSource = null;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                // Clearing the flags means later rows show their bound Status1 and Status2 text
                // instead of a forced "P" or blank.
                StausAllSecondHalTick = "";
                StausAllFristHalTick = "";
                // New list instances are assigned rather than clearing the old ones, so the next
                // division starts with no marks.
                StudentFristHalflistPresent = new List<string>();
                StudentFristHalflistAbsent = new List<string>();

                StudentSecondHalflistPresent = new List<string>();
                StudentSecondHalflistAbsent = new List<string>();

                //after the attendance is updated the check boxes are reset
                var source = allTick1.Source as FileImageSource;
                if (source != null)
                {
                    ImageSourceName = source.File;
                }
                // Only a bare "tick.png" source name is reset; the check boxes are returned to
                // unticked so that the next tap ticks again.
                if (ImageSourceName.ToString() == "tick.png")
                {
                    allTick1.Source = Device.OnPlatform(
                                       ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Images/Untick.png"));
                }

                var source1 = allTick2.Source as FileImageSource;
                if (source1 != null)
                {
                    ImageSourceName = source1.File;
                }
                if (ImageSourceName.ToString() == "tick.png")
                {
                    allTick2.Source = Device.OnPlatform(
                                       ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Untick.png"), ImageSource.FromFile("Images/Untick.png"));
                }
            };
            imageupdate.GestureRecognizers.Add(onUpdateTapGestureRecognizer);

            #endregion

            // Created after the handlers above, which is safe because they read this field only
            // when a tap happens.
            listViewStudent = new ListView { ItemsSource = null, BackgroundColor = Color.Transparent };

            // With proportional flags, the x value places the child's leftover space. For example,
            // on a 400-unit-wide layout a 0.2-wide logo is 80 wide and sits at (400 − 80) × 0.5 =
            // 160, which centers it; a y of −0.05 lifts it slightly above the top edge.
            StudAtenLayut.Children.Add(image11, new Rectangle(0.5, -0.05, 0.2, 0.2), AbsoluteLayoutFlags.All);


            StudAtenLayut.Children.Add(imagerecClas, new Rectangle(.02, 0.17, 0.46, 0.095), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(imagerecYear, new Rectangle(1, 0.17, 0.49, 0.095), AbsoluteLayoutFlags.All);

            // The pickers share their rectangles with the rec.png images added just before them.
            // Later children draw on top, so each picker sits over its background frame.
            StudAtenLayut.Children.Add(classPicker, new Rectangle(0.02, 0.17, .46, 0.095), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(divisionPicker, new Rectangle(1, 0.17, 0.49, 0.095), AbsoluteLayoutFlags.All);


            StudAtenLayut.Children.Add(imagedate, new Rectangle(0.5, 0.3, 0.999, 0.1), AbsoluteLayoutFlags.All);
            // The date button sits over imagedate in the same rectangle, the same way the pickers
            // sit over their frames.
            StudAtenLayut.Children.Add(btntodaysDate, new Rectangle(0.5, 0.3, 0.999, 0.1), AbsoluteLayoutFlags.All);

            StudAtenLayut.Children.Add(imageupdate, new Rectangle(0.5, 0.99, .25, 0.1), AbsoluteLayoutFlags.All);

            StudAtenLayut.Children.Add(fristHalfSelectRadio, new Rectangle(.04, .42, .045, .030), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(lblFristHalf, new Rectangle(0.12, 0.44, 0.199, 0.08), AbsoluteLayoutFlags.All);

            StudAtenLayut.Children.Add(secondHalfSelectRadio, new Rectangle(0.35, 0.42, .045, .030), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(lblSecondHalf, new Rectangle(0.5, 0.44, 0.199, 0.08), AbsoluteLayoutFlags.All);

            StudAtenLayut.Children.Add(bothSelectRadio, new Rectangle(0.72, .42, .045, .030), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(lblBoth, new Rectangle(0.90, 0.44, 0.16, .08), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(allTick1, new Rectangle(.44, 0.499, .045, .041), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(lblAll1stHalf, new Rectangle(0.61, 0.517, 0.199, .08), AbsoluteLayoutFlags.All);

            StudAtenLayut.Children.Add(allTick11, new Rectangle(.73, 0.499, .045, .041), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(lblAll1stHalf1, new Rectangle(0.96, 0.517, 0.199, .08), AbsoluteLayoutFlags.All);
            // allTick2 and allTick11 share a rectangle. The handlers keep at most one of them
            // visible, so they never overlap on screen.
            StudAtenLayut.Children.Add(allTick2, new Rectangle(.73, 0.499, .045, .041), AbsoluteLayoutFlags.All);
            StudAtenLayut.Children.Add(lblAll2ndHalf, new Rectangle(0.96, 0.517, 0.199, .08), AbsoluteLayoutFlags.All);


            StudAtenLayut.Children.Add(imagesubmit, new Rectangle(0.5, 0.83, 0.999, 0.44), AbsoluteLayoutFlags.All);
            // The list is added after imagesubmit, so the rows draw over that background panel.
            StudAtenLayut.Children.Add(listViewStudent, new Rectangle(0.55, 0.82, 0.98, 0.34), AbsoluteLayoutFlags.All);

            StudAtenLayut.Children.Add(indicator, new Rectangle(0.5, 0.5, 0.3, 0.3), AbsoluteLayoutFlags.All);




            //special properties
            listViewStudent.HasUnevenRows = true;
            // Together with HasUnevenRows, this lets each row take the height of its grid.
            listViewStudent.VerticalOptions = LayoutOptions.FillAndExpand;



            Image imageBack = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
            };
            TapGestureRecognizer gest = new TapGestureRecognizer();
            gest.Tapped += (s, e) =>
            {
                // Pushes a new dashboard modally with the stored mobile number, school id and
                // logo, rather than popping this page. The task is not awaited.
                Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
            };
            imageBack.GestureRecognizers.Add(gest);


            StudAtenLayut.Children.Add(imageBack, new Rectangle(0.01, 0.04, 0.075, 0.05), AbsoluteLayoutFlags.All);

            this.Content = StudAtenLayut;

        }
        /// <summary>
        /// Does what the update image does, but without the indicator delay and without resetting
        /// the statics, so the marks and tick flags stay after the save.
        /// </summary>
        private void buttonTakeAttendance_clicked(object sender, EventArgs e)
        {
            UpdateAtten();
            classPicker.SelectedIndex = -1;
            divisionPicker.SelectedIndex = -1;
            listViewStudent.ItemsSource = null;
            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
        }


        /// <summary>
        /// Sends the date text, the four id lists joined with commas (for example "7,9"), and the
        /// school, class and division ids in a single updateAttendance call, then shows an alert
        /// for the result. Because it is async void, callers cannot await it.
        /// </summary>
        public async void UpdateAtten()
        {
            indicator.IsRunning = true;

                // Both lists are null until the first UserCell is built anywhere in the process,
                // so before any rows have been shown the prompt alert appears instead of a save.
                if (StudentFristHalflist != null || StudentSecondHalflist != null)
                {
                    //the present and absent student ids of both halves are sent to the backend
                    String Result = await NetSync.updateAttendance(btntodaysDate.Text, string.Join(",", TeacherAttendanceEdit.StudentFristHalflistPresent.ToArray()), string.Join(",", TeacherAttendanceEdit.StudentFristHalflistAbsent.ToArray()), string.Join(",", TeacherAttendanceEdit.StudentSecondHalflistPresent.ToArray()), string.Join(",", TeacherAttendanceEdit.StudentSecondHalflistAbsent.ToArray()), school_id, standardId, divisionId, mobileNo);

                    // Only the exact text "success" counts as saved. Any other reply, including
                    // one that differs only in case, shows the failure alert.
                    if (Result == "success")
                    {
                        await DisplayAlert("Attendance", "Attendance Edited Successfully", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Attendance", "Unable to Save Student Attendance,Please try again", "OK");
                    }

                }
                else
                {

                    await DisplayAlert("Attendance", "Please Select Student to save the Attendance", "OK");
                }
            // Reached after every branch, so the indicator stops whether the save succeeded,
            // failed or was never sent.
            this.indicator.IsRunning = false;
        }

        /// <summary>
        /// Rebuilds the division choices for the newly chosen class and clears any rows shown for
        /// the previous division.
        /// </summary>
        private void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A value of -1 comes from the programmatic resets after a save, and it is ignored so
            // that nothing is refetched.
            if (classPicker.SelectedIndex != -1)
            {
                //Clear the division list and fill it with the divisions of the selected class
                divisionPicker.Items.Clear();
                // Clearing the map before refilling it prevents ArgumentException from a duplicate
                // Add when the same class is chosen again.
                divisionNameToId.Clear();

                string selectedClass = classPicker.Items[classPicker.SelectedIndex];
                var stdId = nameToId[selectedClass];

                // The chosen class id is also written to TeacherAttendanceTake's static
                // standardId, so that page sees the same class.
                TeacherAttendanceTake.standardId = stdId;

                foreach (dynamic step in dynJsonDiv)
                {
                    string division = step.division;
                    string division_id = step.division_id;
                    // The dynamic comparison matches the record's standard_id against the id's
                    // string form. For example, a class id of 10 keeps only records whose
                    // standard_id is "10".
                    if (step.standard_id == stdId.ToString())
                    {
                        divisionPicker.Items.Add(division);
                        divisionNameToId.Add(division, Convert.ToInt16(division_id));
                    }

                }



                // The division choice is cleared, and that raises the division handler with -1,
                // which it ignores.
                divisionPicker.SelectedIndex = -1;


                listViewStudent.ItemsSource = null;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            }
        }

        /// <summary>
        /// Loads the rows for the chosen class, division and date, but only when the backend
        /// reports that attendance was already taken.
        /// </summary>
        private async void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {


            if (divisionPicker.SelectedIndex != -1)
            {
                // The class index is still valid here, because division choices exist only after a
                // class has been picked.
                string selectedClass = classPicker.Items[classPicker.SelectedIndex];
                standardId = nameToId[selectedClass];

                var selectedDivision = divisionPicker.Items[divisionPicker.SelectedIndex];
                divisionId = divisionNameToId[selectedDivision];

                // A reply containing "OK" means no attendance exists for that date, so there is
                // nothing to edit and the list is emptied.
                var okString = await NetSync.checkAtteAllready(btntodaysDate.Text, standardId, divisionId);

                if (okString.Contains("OK"))
                {
                    await DisplayAlert("", "Attendance not taken for the selected date", "OK");
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                }
                else
                {
                    flag = 1;
                    divisionId = divisionNameToId[selectedDivision];

                    // A synchronous fetch of the students with their saved status for the date
                    // shown on the button.
                    dynJsonStudent = NetSync.GetStudList(btntodaysDate.Text, standardId, divisionId);

                    //Convert the fetched list to students using the model
                    StudentList student = new StudentList(dynJsonStudent);
                    // Assigning the template after the ItemsSource builds fresh cells, which read
                    // the current Staus and tick flags.
                    listViewStudent.ItemsSource = student;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                }

            }
        }

        /// <summary>
        /// Opens the calendar popup to change the date, but only after a class and division are
        /// chosen, so the reload that follows has ids to use.
        /// </summary>
        async void btntodaysDate_clicked(object sender, EventArgs e)
        {
            //Class and Division must be selected before the date can be changed
            if (classPicker.SelectedIndex == -1 || divisionPicker.SelectedIndex == -1)
            {
                await DisplayAlert("Attendance", "Please select Standard", "Ok");
                return;
            }


            flag = 1;
            //Used for Displaying the Calendar
            CalanderPopUp calendarPopup = new CalanderPopUp(btntodaysDate, flag, mobileNo, school_id, schoolLogo,"Edit");

            // When the popup closes, MyOnAppearing runs OnAppearing so the reload check happens
            // without the page itself reappearing.
            calendarPopup.Disappearing += MyOnAppearing;

            // PushPopupAsync is the Rg.Plugins.Popup extension that shows the calendar above this
            // page.
            await Navigation.PushPopupAsync(calendarPopup);

        }

        /// <summary>
        /// Calls OnAppearing directly, base.OnAppearing included, each time the calendar popup
        /// disappears.
        /// </summary>
        void MyOnAppearing(object sender, EventArgs e)
        {

            OnAppearing();
        }

        /// <summary>
        /// Runs when the page appears and reloads the student list when the date was changed
        /// </summary>
        /// <returns>void</returns>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads only when flag holds 2 and a division is selected. Because this page assigns
            // only 1, the value 2 has to come from the calendar popup.
            if (flag == 2 && divisionPicker.SelectedIndex != -1)
            {
                var okString = await NetSync.checkAtteAllready(btntodaysDate.Text, standardId, divisionId);

                if (okString.Contains("OK"))
                {
                    await DisplayAlert("", "Attendance not taken for the selected date", "OK");
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                }
                else
                {
                    // Uses GetStudListStdDiv here, whereas the division handler uses GetStudList;
                    // both receive the button's date and the stored class and division ids.
                    dynJsonStudent = NetSync.GetStudListStdDiv(btntodaysDate.Text, standardId, divisionId);
                    StudentList student = new StudentList(dynJsonStudent);
                    listViewStudent.ItemsSource = student;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                }

            }

        }
        /// <summary>
        /// Returning true stops the platform from popping this page. If the calendar popup is open
        /// it is closed instead; otherwise a new dashboard is pushed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (CalanderPopUp.popupstatus == true)
            {
                CalanderPopUp.popupstatus = false;
                Navigation.PopPopupAsync();
            }
            else
            {
                Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
            }
            return true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Only what the constructor alone reads is released. The content, the pickers, the
            // list, the static lists and btntodaysDate are kept, so the page is whole when it
            // shows again.
            popuppage = null;
            todaysDate = null;
            dynJsonClass = null;
            GC.Collect();
        }
        //this user cell used to set the present and absent listview
        public class UserCell : ViewCell
        {
            /// <summary>
            /// Built for each row whenever the list realises cells under a newly assigned template.
            /// It reads the statics once, here, so later flag changes appear only in rows built
            /// afterwards.
            /// </summary>
            public UserCell()
            {
                // Each new cell replaces these two lists, which makes them non-null and lets
                // UpdateAtten proceed.
                StudentFristHalflist = new List<string>();
                StudentSecondHalflist = new List<string>();

                Label lblfullname = new Label();
                // Binds to Student.student_name, which returns the second constructor argument.
                lblfullname.SetBinding(Label.TextProperty, new Binding("student_name"));
                lblfullname.TextColor = Color.White;


                Button FirsthalfAbBtn = new Button
                {
                    Text = "X 1st",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BorderColor = Color.Blue,
                    BorderRadius = 6,
                    TextColor = Color.White,
                };
                FirsthalfAbBtn.BackgroundColor = Color.Transparent;
                // The button's initial text comes from the row's Status1 value; the bulk tick
                // flags below can overwrite it.
                FirsthalfAbBtn.SetBinding(Button.TextProperty, new Binding("Status1".Replace("?? 1st", "✔️ 1st")));
                // The whole Student is passed as the command parameter, so the click handler can
                // find the row's id.
                FirsthalfAbBtn.SetBinding(Button.CommandParameterProperty, new Binding("."));

                // Toggles on the text shown. "P" moves the id from present to absent and shows
                // "A"; any other text, whether "A", blank or the bound status, moves the id to
                // present and shows "P".
                FirsthalfAbBtn.Clicked += (sender, e) =>
                {
                    //Toggles the student between the present and absent lists of the first half
                    var btn = (Button)sender;

                    // The cast gives null if the command parameter is not a Student, and the id
                    // lookups below would then throw NullReferenceException.
                    var student = btn.CommandParameter as Student;

                    if (btn.Text == "P")
                    {

                        if (StudentFristHalflistPresent.Contains(student.Student_id))
                        {
                            StudentFristHalflistPresent.Remove(student.Student_id);
                        }
                        if (!StudentFristHalflistAbsent.Contains(student.Student_id))
                        {
                            StudentFristHalflistAbsent.Add(student.Student_id);
                        }
                        btn.Text = "A";
                    }

                    else
                    {
                        if (StudentFristHalflistAbsent.Contains(student.Student_id))
                        {
                            StudentFristHalflistAbsent.Remove(student.Student_id);
                        }
                        if (!StudentFristHalflistPresent.Contains(student.Student_id))
                        {
                            StudentFristHalflistPresent.Add(student.Student_id);
                        }
                        btn.Text = "P";


                    }






                };
                Button secondHalfAbBtn = new Button
                {
                    Text = "X 2nd",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BorderColor = Color.Blue,
                    BorderRadius = 6,
                    TextColor = Color.White,
                };
                // Same setup as the first-half button, but its text comes from the row's Status2
                // value.
                secondHalfAbBtn.SetBinding(Button.TextProperty, new Binding("Status2".Replace("?? 2nd", "✔️ 2nd")));
                secondHalfAbBtn.SetBinding(Button.CommandParameterProperty, new Binding("."));

                // Same toggle for the second half: "P" becomes "A" and moves the id to the
                // second-half absent list, and any other text becomes "P" and moves the id to the
                // present list.
                secondHalfAbBtn.Clicked += (sender, e) =>
                {
                    var btn1 = (Button)sender;

                    var student1 = btn1.CommandParameter as Student;


                    if (btn1.Text == "P")
                    {

                        if (StudentSecondHalflistPresent.Contains(student1.Student_id))
                        {
                            StudentSecondHalflistPresent.Remove(student1.Student_id);
                        }
                        if (!StudentSecondHalflistAbsent.Contains(student1.Student_id))
                        {
                            StudentSecondHalflistAbsent.Add(student1.Student_id);
                        }
                        btn1.Text = "A";
                    }

                    else
                    {
                        if (StudentSecondHalflistAbsent.Contains(student1.Student_id))
                        {
                            StudentSecondHalflistAbsent.Remove(student1.Student_id);
                        }
                        if (!StudentSecondHalflistPresent.Contains(student1.Student_id))
                        {
                            StudentSecondHalflistPresent.Add(student1.Student_id);
                        }
                        btn1.Text = "P";


                    }


                };

                //Show the buttons of the selected half only, or both
                if (Staus == "1st Half")
                {
                    // In 1st Half mode the second-half button is hidden, and the reverse in 2nd
                    // Half mode. Staus "Both", or any other value, leaves both buttons visible.
                    secondHalfAbBtn.IsVisible = false;
                }
                else if (Staus == "2nd Half")
                {
                    FirsthalfAbBtn.IsVisible = false;
                }
                else if (Staus == "Both")
                {
                    FirsthalfAbBtn.IsVisible = true;
                    secondHalfAbBtn.IsVisible = true;
                }

                // Each half's flag is applied on its own. For example, Tick1 with UnTick2 shows
                // "P" and a blank, while empty flags leave the bound texts.
                if (StausAllFristHalTick == "All  Tick1")
                {
                    FirsthalfAbBtn.Text = "P";

                }
                if (StausAllSecondHalTick == "All  Tick2")
                {
                    secondHalfAbBtn.Text = "P";

                }
                if (StausAllFristHalTick == "All  UnTick1")
                {
                    FirsthalfAbBtn.Text = "";

                }
                if (StausAllSecondHalTick == "All  UnTick2")
                {
                    secondHalfAbBtn.Text = "";

                }
                // These combined checks repeat what the two single checks above have already set,
                // so they change no outcome.
                if (StausAllFristHalTick == "All  Tick1" && StausAllSecondHalTick == "All  Tick2")
                {
                    FirsthalfAbBtn.Text = "P";
                    secondHalfAbBtn.Text = "P";
                }
                if(StausAllFristHalTick == "All  UnTick1" && StausAllSecondHalTick == "All  UnTick2")
                {
                    FirsthalfAbBtn.Text = "";
                    secondHalfAbBtn.Text = "";
                }

                // Three equal star columns hold the student name, the first-half button and the
                // second-half button, in a single row that sizes to its content.
                Grid grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = {
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					},
                    RowDefinitions = {
						new RowDefinition{Height = new GridLength(2, GridUnitType.Auto)}
					}
                };





                // The column indices 0, 1 and 2 match the three star columns, in that order.
                grid.Children.Add(lblfullname, 0, 0);
                grid.Children.Add(FirsthalfAbBtn, 1, 0);
                grid.Children.Add(secondHalfAbBtn, 2, 0);
                // Define the view cell's internal view.
                this.View = grid;

            }
        }
        /// <summary>
        /// Turns the fetched JSON into Student rows, reading each record's fields by name. A null
        /// json makes the foreach throw NullReferenceException.
        /// </summary>
        public class StudentList : ObservableCollection<Student>
        {
            public StudentList(dynamic json)
            {
                foreach (dynamic rs in json)
                {
                    this.Add(new Student(rs.student_id, rs.student_name,
                        rs.ImagePath,
                        rs.CheckImage
                        , rs.Status, rs.Status1, rs.Status2, rs.id));
                }
            }
        }
    }
}
