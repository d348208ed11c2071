/*
 * Lets the user correct attendance that was already recorded for one lecture. The user picks a
 * class, then a specialization or, with "No Specialization", a division, then a subject, hour,
 * minute and date. showstudents asks the server whether attendance exists for that lecture and, if
 * it does, loads the students into a ListView of UserCell rows built from Student objects. Row
 * taps and the all-tick images write student ids into static present and absent lists, while the
 * static Staus and tick flags decide how each newly built cell looks. UpdateAtten sends the
 * 1st-half lists along with the ids that showstudents stored, and the update tap then resets the
 * pickers, flags and lists. The pickers are chained: a class choice refills specializations and
 * divisions, and a specialization choice refills subjects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollegeTeacherAttendanceEdit : ContentPage
    {
        /// <summary>
        /// Row model for one student. The values live in public fields, and the properties that
        /// wrap them raise PropertyChanged with the name passed in each setter, so a cell binding
        /// only refreshes when that name matches its path.
        /// </summary>
        public class Student :INotifyPropertyChanged
        {
           /// <summary>
           /// The constructor writes these fields directly, so no change notification fires while a
           /// row is being built; only later assignments through the properties notify.
           /// </summary>
           public string Student_id;
            public string Student_name;
            public string imagePath;
            public string checkImage;
            public string status;
            public string status1;
            public string status2;
            public string Id;
            /// <summary>
            /// student_id and student_name are the lowercase property names the cells bind to;
            /// nameLabel reads student_name, which returns the Student_name field.
            /// </summary>
            public string student_id
            {
                get { return Student_id; }
                set { Student_id = value;
                    OnPropertyChanged("student_id");
                }
            }
            public string student_name
            {
                get { return Student_name; }
                set { Student_name = value;
                    OnPropertyChanged("student_name");
                }
            }
          public string id
            {
                get { return Id; }
                set { Id = value;
                    OnPropertyChanged("id");
                }
            }
            public string ImagePath
            {
                get { return imagePath; }
                set
                {
                    imagePath = value;
                    OnPropertyChanged("ImagePath");
                }
            }
            public string CheckImage
            {
                get { return checkImage; }
                set
                {
                    checkImage = value;
                    OnPropertyChanged("CheckImage");
                }
            }
            public string Status
            {
                get { return status; }
                set
                {
                    status = value;
                    OnPropertyChanged("status");
                }
            }

            public string Status1
            {
                get { return status1; }
                set {
                    status1 = value;
                    OnPropertyChanged("Status1");
                }
            }
            public string Status2
            {
                get { return status2; }
                set {
                    status2 = value;
                    OnPropertyChanged("Status2");
                }
            }


            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills propertyName with the calling member's name when no argument
            /// is given, but the setters above all pass a name explicitly. When nothing has
            /// subscribed, PropertyChanged is null and nothing is raised.
            /// </summary>
            public  void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberNameAttribute]string propertyName = null)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }


            /// <summary>
            /// Assigns and notifies only when the value differs under
            /// EqualityComparer&lt;T&gt;.Default. For example, setting "A" over "A" returns false
            /// and raises nothing, while setting "P" over "A" stores it, raises the event and
            /// returns true.
            /// </summary>
            protected bool SetField<T>(ref T field, T value, string propertyName)
            {
              
                    if (EqualityComparer<T>.Default.Equals(field, value))
                        return false;
                    field = value;
                    OnPropertyChanged(propertyName);
                    return true;
                

            }
            /// <summary>
            /// Arguments map by position: the first goes to Student_id, the second to Student_name
            /// and the last to Id. StudentList passes them in the order of the JSON members it
            /// reads.
            /// </summary>
            public Student( string _fName,string _ProfilePic, string _ImagePath,string _CheckImage,string _Status,string _Status1,string _Statu2,string _Id)
            {
                Student_id = _fName;
                Student_name = _ProfilePic;
                imagePath = _ImagePath;
                checkImage =_CheckImage;
                status1 = _Status1;
                status2 = _Statu2;
                Id = _Id;
            }
          
        }
        /// <summary>
        /// Reads the static Staus and the two "all tick" flags only at construction. Replacing
        /// listViewStudent.ItemTemplate is therefore what makes existing rows pick up a new half
        /// selection or tick state.
        /// </summary>
        public class UserCell : ViewCell
        {
            /// <summary>
            /// DataTemplate(typeof(UserCell)) calls this parameterless constructor once per row.
            /// The row's Student becomes the BindingContext only afterwards, so the bindings set up
            /// here fill in once it arrives, while the Staus and tick checks run immediately
            /// against the static values.
            /// </summary>
            public UserCell()
            {
                // The lists are reset each time a cell is built. They are static, so every row
                // shares the same instances.
                StudentFristHalflist = new List<string>();
                StudentSecondHalflist = new List<string>();

                var nameLabel = new Label();
                // The binding path is the property name student_name, not the Student_name field.
                nameLabel.SetBinding(Label.TextProperty, new Binding("student_name"));
                nameLabel.TextColor = Color.White;

                // The button starts out reading "X 1st". The Text binding and the tick-flag checks
                // below may replace that text.
                var btnFirstHalf = new Button { Text = "X 1st", BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.EndAndExpand, BorderColor = Color.Blue, BorderRadius = 6, TextColor = Color.White };
                btnFirstHalf.BackgroundColor = Color.Transparent;
                // Replace finds nothing to swap in "Status1", so the button text binds to the
                // row's Status1 value.
                btnFirstHalf.SetBinding(Button.TextProperty, new Binding("Status1".Replace("?? 1st", "✔\uFE0F 1st")));
                // Binding "." hands the row's Student object itself to CommandParameter, which the
                // click handler reads back.
                btnFirstHalf.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // Toggles one student between present ("P") and absent ("A"). The id is kept in at
                // most one of the two 1st-half lists, and never twice in either.
                btnFirstHalf.Clicked += (sender, e) =>
                {
                    var button = (Button)sender;
                    // The id is stored as the raw Student_id text. It is not passed through int
                    // the way the all-tick handlers convert it.
                    var selected = button.CommandParameter as Student;
                    // Any text other than "P", including the initial "X 1st" or "", is treated as
                    // absent, so the first tap marks the student present.
                    if (button.Text == "P")
                    {
                        if (StudentFristHalflistPresent.Contains(selected.Student_id))
                        {
                            StudentFristHalflistPresent.Remove(selected.Student_id);
                        }
                        if (!StudentFristHalflistAbsent.Contains(selected.Student_id))
                        {
                            StudentFristHalflistAbsent.Add(selected.Student_id);
                        }
                        // The new text is the only record of this row's 1st-half state: the next
                        // tap reads it back from button.Text to choose a branch.
                        button.Text = "A";
                    }
                    else
                    {
                        if (StudentFristHalflistAbsent.Contains(selected.Student_id))
                        {
                            StudentFristHalflistAbsent.Remove(selected.Student_id);
                        }
                        if (!StudentFristHalflistPresent.Contains(selected.Student_id))
                        {
                            StudentFristHalflistPresent.Add(selected.Student_id);
                        }
                        button.Text = "P";
                    }
                };

                // Built and wired like the 1st-half button, with "X 2nd" as its starting text and
                // Status2 as its bound value.
                var btnSecondHalf = new Button { Text = "X 2nd", BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.EndAndExpand, BorderColor = Color.Blue, BorderRadius = 6, TextColor = Color.White };
                btnSecondHalf.SetBinding(Button.TextProperty, new Binding("Status2".Replace("?? 2nd", "✔\uFE0F 2nd")));
                btnSecondHalf.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // Same rule as the 1st-half button, applied to the 2nd-half lists.
                btnSecondHalf.Clicked += (sender, e) =>
                {
                    var button = (Button)sender;
                    var selected = button.CommandParameter as Student;
                    if (button.Text == "P")
                    {
                        if (StudentSecondHalflistPresent.Contains(selected.Student_id))
                        {
                            StudentSecondHalflistPresent.Remove(selected.Student_id);
                        }
                        if (!StudentSecondHalflistAbsent.Contains(selected.Student_id))
                        {
                            StudentSecondHalflistAbsent.Add(selected.Student_id);
                        }
                        button.Text = "A";
                    }
                    else
                    {
                        if (StudentSecondHalflistAbsent.Contains(selected.Student_id))
                        {
                            StudentSecondHalflistAbsent.Remove(selected.Student_id);
                        }
                        if (!StudentSecondHalflistPresent.Contains(selected.Student_id))
                        {
                            StudentSecondHalflistPresent.Add(selected.Student_id);
                        }
                        button.Text = "P";
                    }
                };

                // Staus is null until a half is picked. In that case neither branch runs and both
                // buttons keep their default visibility.
                if (Staus == "1st Half")
                {
                    btnSecondHalf.IsVisible = false;
                }
                else if (Staus == "2nd Half")
                {
                    btnFirstHalf.IsVisible = false;
                }
                else if (Staus == "Both")
                {
                    btnFirstHalf.IsVisible = true;
                    btnSecondHalf.IsVisible = true;
                }

                // The tick flags override the bound text. With "All  Tick1" the button reads "P",
                // so the first tap turns it to "A". With "All  UnTick1" it is blank, and a tap on
                // a blank button marks the student present.
                if (StausAllFristHalTick == "All  Tick1")
                {
                    btnFirstHalf.Text = "P";
                }
                if (StausAllSecondHalTick == "All  Tick2")
                {
                    btnSecondHalf.Text = "P";
                }
                if (StausAllFristHalTick == "All  UnTick1")
                {
                    btnFirstHalf.Text = "";
                }
                if (StausAllSecondHalTick == "All  UnTick2")
                {
                    btnSecondHalf.Text = "";
                }
                // These combined checks repeat what the single checks above already set. They only
                // matter if the single checks are reordered.
                if (StausAllFristHalTick == "All  Tick1" && StausAllSecondHalTick == "All  Tick2")
                {
                    btnFirstHalf.Text = "P";
                    btnSecondHalf.Text = "P";
                }
                if (StausAllFristHalTick == "All  UnTick1" && StausAllSecondHalTick == "All  UnTick2")
                {
                    btnFirstHalf.Text = "";
                    btnSecondHalf.Text = "";
                }

                // Two star columns of equal weight split the row width in half.
                var cellGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };
                cellGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // The name goes in column 0 and the 1st-half button in column 1 of the single
                // auto-height row.
                cellGrid.Children.Add(nameLabel, 0, 0);
                cellGrid.Children.Add(btnFirstHalf, 1, 0);
                View = cellGrid;
            }
        }
        /// <summary>
        /// Builds rows from the dynamic student JSON. Each child must expose every member read
        /// here, or the dynamic binder throws at runtime.
        /// </summary>
        public class StudentList : ObservableCollection<Student>
        {
            /// <summary>
            /// Enumerates the dynamic JSON array and adds one Student per element, in the order the
            /// server returns them. An empty array gives an empty collection, and a null json
            /// throws as soon as foreach starts.
            /// </summary>
            public StudentList(dynamic json)
            {
                foreach (dynamic child in json)
                {
                    // Members are read by exact name: child.student_id fills Student_id and
                    // child.id fills Id.
                    Add(new Student(child.student_id, child.student_name, child.ImagePath,child.CheckImage, child.Status, child.Status1,child.Status2, child.id));
                }
            }
        }
        public string standard;
        public ObservableCollection<Student> student { get; set; }
        /// <summary>
        /// Scratch value reused by the all-tick handlers while they convert each student_id.
        /// </summary>
        int studentId = new int();
        /// <summary>
        /// Holds the last image file name read by any tap handler. All the handlers share it, so
        /// each one overwrites it before comparing.
        /// </summary>
        string ImageSourceName=string.Empty;
         /// <summary>
         /// Set to 1 before the student list loads or the calendar opens, and handed to
         /// CalanderPopUp.
         /// </summary>
         public static int flag=new int();
        /// <summary>
        /// Each map turns a picker's display text into the numeric id sent to the server. A picker
        /// and its map are filled in the same loop, so their entries line up; the one exception is
        /// "No Specialization", which has no map entry.
        /// </summary>
        Dictionary<string, short> nameToId = new Dictionary<string, short>();
        Dictionary<string, short> divisionNameToId = new Dictionary<string, short>();
        Dictionary<string, short> specializationNameToId = new Dictionary<string, short>();
        Dictionary<string, short> subjectNameToId = new Dictionary<string, short>();
        /// <summary>
        /// Class and division ids last resolved by showstudents or btntodaysDate_clicked;
        /// UpdateAtten sends them.
        /// </summary>
        public int divisionId = new int(), standardId = new int();
        private string date = string.Empty, MonthYear = string.Empty, standard_id = string.Empty, status = string.Empty;

        /// <summary>
        /// Static ids and time parts stored by showstudents and read back by UpdateAtten. hourvalue
        /// and minutevalue hold the dictionary values, e.g. "14" and ":30", not the picker text.
        /// </summary>
        public static int specId;
        public static int subId;
        public static int schoolid;
        public static string hourvalue;
        public static string minutevalue;
        private string mobileNo = string.Empty, schoolLogo = string.Empty;

        /// <summary>
        /// Takes "1st Half", "2nd Half" or "Both". UserCell reads it when a cell is built.
        /// </summary>
        public static string Staus;
        /// <summary>
        /// Takes "", "All  Tick1" or "All  UnTick1", with two spaces, and is compared verbatim in
        /// UserCell. The 2nd-half flag below uses the matching "...2" values.
        /// </summary>
        public static string StausAllFristHalTick;
        public static string selectedDate;
        public static string StausAllSecondHalTick;
        /// <summary>
        /// The present and absent lists are static and shared with every UserCell. They hold the
        /// marks for the lecture currently listed and are sent by UpdateAtten.
        /// </summary>
        public static List<string> StudentFristHalflistPresent;
        public static List<string> StudentFristHalflistAbsent;
        public static List<string> StudentSecondHalflistPresent;
        public static List<string> StudentSecondHalflistAbsent;
        /// <summary>
        /// These two lists never receive ids on this page. UserCell creates them, and
        /// OnDisappearing sets them to null.
        /// </summary>
        public static List<string> StudentFristHalflist;
        public static List<string> StudentSecondHalflist;

        Dictionary<string, string> hourpair = new Dictionary<string, string>();
        Dictionary<string, string> minutepair = new Dictionary<string, string>();
        /// <summary>
        /// Public field that the tap handlers built in the constructor reset and refill.
        /// OnDisappearing sets it to null.
        /// </summary>
        public ListView listViewStudent;
        private CalanderPopUp popuppage;
        private MyPicker classPicker, SpecializationPicker, SubjectPicker, divisionPicker ,TimehourPicker,TimeminutePicker;
        private Entry todaysDate;
        /// <summary>
        /// Static, so UpdateAtten reaches it through the class name and CalanderPopUp receives the
        /// same instance.
        /// </summary>
        public static Button btntodaysDate;
        /// <summary>
        /// Dynamic JSON returned by NetOps. Only showstudents sets dynJsonStudent, and the all-tick
        /// handlers walk it to fill the present lists.
        /// </summary>
        private dynamic dynJsonStudent, dynJsonClass, dynJsonSpecialization, dynJsonSubject, dynJsonDiv;
        private int school_id = new int();
        public ActivityIndicator indicator = new ActivityIndicator { Color = Color.White };
        private Image imgTakeAttendance, imgUpdateAttendance, borderListview;
        /// <summary>
        /// Scratch fields written by the picker-filling loops. After a loop each one holds the last
        /// element read.
        /// </summary>
        public string specialization, specialization_id, subject, subject_id;
        private Label lblAll1stHalf;
        private Image borderdivisionPicker;

        /// <summary>
        /// Builds the whole page and runs the class, division and holiday fetches before returning.
        /// Creating a page resets the tick flags and the four present and absent lists, which are
        /// static and so shared with any earlier instance.
        /// </summary>
        public CollegeTeacherAttendanceEdit(string _mobileNo, int _school_id, string _schoolLogo)
        {
            StausAllSecondHalTick = "";
            StausAllFristHalTick = "";
            StudentFristHalflistAbsent = new List<string>();
            StudentFristHalflistPresent = new List<string>();
            StudentSecondHalflistAbsent = new List<string>();
            StudentSecondHalflistPresent = new List<string>();
            schoolLogo = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _school_id;
            // school_id and the static schoolid carry the same value. The specialization and
            // subject fetches use the static one.
            schoolid = _school_id;
            BackgroundImage = "tea_bg.png";

            var logoImg = new Image { Aspect = Aspect.AspectFit };
            // The logo URI is the server URL plus the given logo path. A path that does not form a
            // valid URI throws UriFormatException here.
            logoImg.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));
            // Classes, divisions and holidays are fetched synchronously while the page is built.
            dynJsonClass = NetOps.NetSync.FetchClasses(_mobileNo, _school_id.ToString());
            classPicker = new MyPicker { BackgroundColor = Color.Transparent };
            classPicker.Title = "Select Class";

            foreach (var p in dynJsonClass)
            {
                // standard_id goes through Convert.ToInt16, so "12" is stored as 12, and an id
                // above 32767 throws OverflowException.
                standard = p.standard;
                standard_id = p.standard_id;
                classPicker.Items.Add(standard);
                // A class name returned twice makes Dictionary.Add throw.
                nameToId.Add(standard, Convert.ToInt16(standard_id));
            }

            classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged;
            dynJsonDiv = NetOps.NetSync.FetchDivision(_mobileNo, _school_id.ToString());
            divisionPicker = new MyPicker { BackgroundColor = Color.Transparent };
            divisionPicker.Title = "Select Division";
            divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;
            SpecializationPicker = new MyPicker { BackgroundColor = Color.Transparent };
            SpecializationPicker.Title = "Select Specialization";
            SpecializationPicker.SelectedIndexChanged += SpecializationPicker_SelectedIndexChanged;

            SubjectPicker = new MyPicker { BackgroundColor = Color.Transparent };
            SubjectPicker.Title = "Select Subject";
            btntodaysDate = new Button { BackgroundColor = Color.Transparent };
            // The button starts with today's date in "dd-MMM-yyyy" form, with the month
            // abbreviation taken from the current culture.
            btntodaysDate.Text = DateTime.Now.ToString("dd-MMM-yyyy");
            btntodaysDate.Clicked += btntodaysDate_clicked;

            // Hour keys and values are "0" to "23" with no leading zero, so 9 o'clock is "9", not
            // "09".
            for (int i = 0; i < 24; i++)
            {
                hourpair.Add("" + i, "" + i);

            }

            TimehourPicker = new MyPicker { BackgroundColor = Color.Transparent };
            TimehourPicker.Title = "Select Hour";

            foreach (var p in hourpair.Keys)
            {
                TimehourPicker.Items.Add(p);
            }

            // Minute keys are "00" to "59" for display. Their values carry a leading colon, e.g.
            // "05" maps to ":05", so hour + minute forms the time text directly.
            for (int i = 0; i < 60; i++)
            {
                if (i < 10)
                {
                    minutepair.Add("0" + i, ":0" + i);
                }
                else
                {
                    minutepair.Add("" + i, ":" + i);
                }

            }
            TimeminutePicker = new MyPicker { BackgroundColor = Color.Transparent };
            TimeminutePicker.Title = "Select Minutes";

            foreach (var p in minutepair.Keys)
            {
                TimeminutePicker.Items.Add(p);

            }
            Button btnAttendance = new Button { Text = "Update Attendance", BackgroundColor = Color.Transparent, TextColor = Color.Black };
            btnAttendance.Clicked += buttonTakeAttendance_clicked;

            // The holiday list is stored on CollegeTeacherAttendanceTake, where the shared
            // calendar popup can read it.
            CollegeTeacherAttendanceTake.dynJsonHoliday = NetOps.NetSync.HolidayFetch(_mobileNo);

            /************border image******/
        Image borderImage = new Image { Aspect = Aspect.AspectFill };
        // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. Only
        // the Windows Phone value uses the Images/ folder.
        borderImage.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));

            Image btnAttendance11 = new Image { Aspect = Aspect.AspectFill };
            btnAttendance11.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));
            Image btnHolidayEdit1 = new Image { Aspect = Aspect.AspectFill };
            btnHolidayEdit1.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));
            Image fristHalfSelectRadio = new Image { Aspect = Aspect.AspectFill };
        fristHalfSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfSelect.png"));
            Image btn1stHalfEdit = new Image { Aspect = Aspect.AspectFill };
            btn1stHalfEdit.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("friststhalf.png"), Xamarin.Forms.ImageSource.FromFile("friststhalf.png"), Xamarin.Forms.ImageSource.FromFile("Images/friststhalf.png"));
            Image secondHalfSelectRadio = new Image { Aspect = Aspect.AspectFill };
        secondHalfSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
            Image btn2ndHalfEdit = new Image { Aspect = Aspect.AspectFill };
            btn2ndHalfEdit.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Secondndhalf.png"), Xamarin.Forms.ImageSource.FromFile("Secondndhalf.png"), Xamarin.Forms.ImageSource.FromFile("Images/Secondndhalf.png"));
            Image bothSelectRadio = new Image { Aspect = Aspect.AspectFill };
            bothSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfSelect.png"));
            Image botthHalfEdit = new Image { Aspect = Aspect.AspectFill };
            botthHalfEdit.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("both.png"), Xamarin.Forms.ImageSource.FromFile("both.png"), Xamarin.Forms.ImageSource.FromFile("Images/both.png"));
            Image allTick1 = new Image { Aspect = Aspect.AspectFill };
            // allTick1 starts as Untick.png. The all-tick handlers read this file name to decide
            // whether a tap ticks or unticks.
            allTick1.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Images/Untick.png"));

            Image allTick2 = new Image { Aspect = Aspect.AspectFill };
        allTick2.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Images/tick.png"));

            borderListview = new Image { Aspect = Aspect.AspectFill };
            borderListview.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));

            Image allTick11 = new Image { Aspect = Aspect.AspectFill };
        allTick11.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Images/Untick.png"));

            imgUpdateAttendance = new Image();
            imgUpdateAttendance.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("update.png"), Xamarin.Forms.ImageSource.FromFile("update.png"), Xamarin.Forms.ImageSource.FromFile("Images/update.png"));

            Image imgTakeAttendance1 = new Image();
            imgTakeAttendance1.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("button_show.png"), Xamarin.Forms.ImageSource.FromFile("button_show.png"), Xamarin.Forms.ImageSource.FromFile("button_show.png"));

            Image border1 = new Image { Aspect = Aspect.AspectFill };
            border1.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));

            Image borderdivisionPicker = new Image { Aspect = Aspect.AspectFill };
            borderdivisionPicker.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));

            Image border2 = new Image { Aspect = Aspect.AspectFill };
            border2.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));

            Image border3 = new Image { Aspect = Aspect.AspectFill };
            border3.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));

            Image border4 = new Image { Aspect = Aspect.AspectFill };
            border4.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));

            Image border5 = new Image { Aspect = Aspect.AspectFill };
            border5.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("rec.png"), Xamarin.Forms.ImageSource.FromFile("Images/rec.png"));


            // lblAll1stHalf is a field because showstudents, the update tap, the back image and
            // the picker handlers toggle its visibility. The other labels stay local to the
            // constructor.
            lblAll1stHalf = new Label { FontSize = 14, TextColor = Color.White, Text = "All 1st Half" };
            Label lblAll1stHalf1 = new Label { FontSize = 14, TextColor = Color.White, Text = "All 1st Half" };
            Label lblAll2ndHalf = new Label { FontSize = 14, TextColor = Color.White, Text = "All 2nd Half" };
            Label lbl1stHalf = new Label { FontSize = 14, TextColor = Color.White, Text = "1st Half" };
            Label lbl2ndHalf = new Label { FontSize = 14, TextColor = Color.White, Text = "2nd Half" };
            Label lblBoth = new Label { FontSize = 14, TextColor = Color.White, Text = "Both" };



            /**Select Radio**/
            var   select1stHalfTap = new TapGestureRecognizer();
            select1stHalfTap.Tapped += delegate
            {
                // The source is read back as a FileImageSource to learn which file is shown, and
                // that file name is the only record of the radio's state.
                Xamarin.Forms.FileImageSource source = fristHalfSelectRadio.Source as Xamarin.Forms.FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }
                // The three radio images are swapped only when this radio shows the unselected
                // file. The visibility changes, Staus and the template refresh below run on every
                // tap.
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfSelect.png"));
                    secondHalfSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                    bothSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                }


                // Only the 1st-half all-tick image and its label are shown. The 2nd-half pair is
                // hidden.
                allTick1.IsVisible = true;
                lblAll1stHalf.IsVisible = true;
                allTick2.IsVisible = false;
                lblAll2ndHalf.IsVisible = false;
                lblAll1stHalf.Text = "All 1st Half";
                Staus = "1st Half";

                // Rebuilding the template is what makes the rows read the new Staus value.
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            var select2ndHalfTap = new TapGestureRecognizer();
            select2ndHalfTap.Tapped += delegate
            {
                Xamarin.Forms.FileImageSource source2nd = secondHalfSelectRadio.Source as Xamarin.Forms.FileImageSource;

                if (source2nd != null)
                {
                    ImageSourceName = source2nd.File;
                }
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                    secondHalfSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfSelect.png"));
                    bothSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                }


                Staus = "2nd Half";

                // Both 1st-half tick images and their labels are hidden, so the 2nd-half tick
                // control is the only one left shown.
                allTick1.IsVisible = false;
                lblAll1stHalf.IsVisible = false;
                allTick11.IsVisible = false;
                lblAll1stHalf1.IsVisible = false;
                allTick2.IsVisible = true;
                lblAll2ndHalf.IsVisible = true;
                lblAll2ndHalf.Text = "All 2nd Half";


                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            var selectBothTap = new TapGestureRecognizer();
            selectBothTap.Tapped += delegate
            {
                Xamarin.Forms.FileImageSource source = bothSelectRadio.Source as Xamarin.Forms.FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                    secondHalfSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfUnSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                    bothSelectRadio.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("R1stHalfSelect.png"), Xamarin.Forms.ImageSource.FromFile("R1stHalfSelect.png"), Xamarin.Forms.ImageSource.FromFile("Images/R1stHalfSelect.png"));
                }

                Staus = "Both";
                // Both tick images are hidden while both labels stay visible. A hidden image
                // receives no taps, so the all-tick handlers cannot run through these images after
                // choosing Both.
                allTick1.IsVisible = false;
                lblAll1stHalf.IsVisible = true;
                allTick2.IsVisible = false;
                lblAll2ndHalf.IsVisible = true;

                lblAll2ndHalf.Text = "All 2nd Half";
                lblAll1stHalf.Text = "All 1st Half";
                allTick11.IsVisible = false;
                lblAll1stHalf1.IsVisible = false;
                // Choosing "Both" sets both tick flags, so newly built rows start as "P" for both
                // halves.
                StausAllFristHalTick = "All  Tick1";
                StausAllSecondHalTick = "All  Tick2";

                // The flags only change how the rows are drawn. This tap adds no ids to the
                // present lists; only the all-tick taps and the row taps fill them.
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };
            /*Tick All**/
            var TapAll1stTick = new TapGestureRecognizer();
            // allTick11 shares this recognizer, but the state is always read from allTick1's
            // image, and both images are switched together.
            TapAll1stTick.Tapped += delegate
            {
                Xamarin.Forms.FileImageSource source = allTick1.Source as Xamarin.Forms.FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }
                // The tick state is read from the image file name, so the images and the status
                // strings must be changed together.
                if (ImageSourceName.ToString() == "Untick.png")
                {
                    allTick1.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("tick.png"), Xamarin.Forms.ImageSource.FromFile("tick.png"), Xamarin.Forms.ImageSource.FromFile("Images/tick.png"));
                    allTick11.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("tick.png"), Xamarin.Forms.ImageSource.FromFile("tick.png"), Xamarin.Forms.ImageSource.FromFile("Images/tick.png"));
                    StausAllFristHalTick ="All  Tick1";
                // When no student list has been loaded yet, only the images and the flag change.
                if (dynJsonStudent !=null)
                    {
                        foreach (var student in dynJsonStudent)
                        {
                            // Going through int turns an id such as "007" into "7". It throws
                            // FormatException on non-numeric ids, and the present lists then hold
                            // this normalized form.
                            studentId = Convert.ToInt32(student.student_id);

                            // Ids are appended with no duplicate check, and the 1st-half absent
                            // list is left as it is.
                            StudentFristHalflistPresent.Add(studentId.ToString());


                        }

                    }
                }
                else
                {
                    allTick1.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Images/Untick.png"));
                    allTick11.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Images/Untick.png"));
                    StausAllFristHalTick = "All  UnTick1";
                    if (dynJsonStudent !=null)
                    {
                        foreach (var student in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(student.student_id);

                            // Remove drops only the first matching entry, so the untick pass takes
                            // out one copy of each id.
                            StudentFristHalflistPresent.Remove(studentId.ToString());


                        }



                    }

                }
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            var TapAll2ndTick = new TapGestureRecognizer();
            // Works like the 1st-half handler, but only for allTick2 and the 2nd-half present
            // list.
            TapAll2ndTick.Tapped += delegate
            {
                Xamarin.Forms.FileImageSource source = allTick2.Source as Xamarin.Forms.FileImageSource;

                if (source != null)
                {
                    ImageSourceName = source.File;
                }
                if (ImageSourceName.ToString() == "Untick.png")
                {
                    allTick2.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("tick.png"), Xamarin.Forms.ImageSource.FromFile("tick.png"), Xamarin.Forms.ImageSource.FromFile("Images/tick.png"));
                    StausAllSecondHalTick = "All  Tick2";
                    if (dynJsonStudent != null)
                    {
                        foreach (var student in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(student.student_id);

                            StudentSecondHalflistPresent.Add(studentId.ToString());


                        }

                    }

                }
                else
                {
                    allTick2.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Images/Untick.png"));
                    StausAllSecondHalTick = "All  UnTick2";

                    if (dynJsonStudent != null)
                    {
                        foreach (var student in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(student.student_id);

                            StudentSecondHalflistPresent.Remove(studentId.ToString());


                        }

                    }

                }
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            // Attached to imgUpdateAttendance, which becomes visible only after showstudents loads
            // rows.
            var selectUpdate = new TapGestureRecognizer();
            // The 300 ms delay yields so the indicator can start before UpdateAtten runs.
            selectUpdate.Tapped += async delegate
            {
                indicator.IsRunning = true;
                await Task.Delay(300);

                // UpdateAtten is not awaited, so the reset below runs while the request and its
                // alert may still be pending. The lists were already captured when the call
                // started.
                UpdateAtten();
                // Setting SelectedIndex to -1 raises each picker's SelectedIndexChanged. The class
                // and specialization handlers return at once for -1, and the division handler does
                // nothing.
                classPicker.SelectedIndex = -1;
                divisionPicker.SelectedIndex = -1;
                listViewStudent.ItemsSource = null;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                SpecializationPicker.SelectedIndex = -1;
                SubjectPicker.SelectedIndex = -1;
                TimehourPicker.SelectedIndex = -1;
                TimeminutePicker.SelectedIndex = -1;
                listViewStudent.IsVisible = false;
                borderListview.IsVisible = false;
                lblAll1stHalf.IsVisible = false;
                imgUpdateAttendance.IsVisible = false;
                borderdivisionPicker.IsVisible = false;

                // With the flags set to "", newly built cells match none of the tick checks, so
                // their buttons keep the bound or default text.
                StausAllSecondHalTick = "";
                StausAllFristHalTick = "";
                // New list instances are created rather than cleared, because the pending update
                // may still hold the old ones.
                StudentFristHalflistPresent = new List<string>();
                StudentFristHalflistAbsent = new List<string>();
                StudentSecondHalflistPresent = new List<string>();
                StudentSecondHalflistAbsent = new List<string>();
                // The tick images are flipped back to Untick.png so that the next all-tick tap
                // starts by ticking.
                Xamarin.Forms.FileImageSource source1 = allTick1.Source as Xamarin.Forms.FileImageSource;

                if (source1 != null)
                {
                    ImageSourceName = source1.File;
                }
                // ImageSourceName still holds the last file read if a source is not a
                // FileImageSource. The check then uses the earlier name.
                if (ImageSourceName.ToString() == "tick.png")
                {
                    allTick1.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Images/Untick.png"));

                }
                Xamarin.Forms.FileImageSource source2 = allTick2.Source as Xamarin.Forms.FileImageSource;

                if (source2 != null)
                {
                    ImageSourceName = source2.File;
                }
                if (ImageSourceName.ToString() == "tick.png")
                {
                    allTick2.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Untick.png"), Xamarin.Forms.ImageSource.FromFile("Images/Untick.png"));
                }
            };

            var showStudentsTap = new TapGestureRecognizer();
            showStudentsTap.Tapped += (s, e) =>
            {
                // showstudents checks the pickers itself and shows an alert if any selection is
                // missing.
                showstudents();
            };

            // Created here, after the tap handlers that use it. Those handlers only run once the
            // constructor has finished, so the field is set by the time they need it.
            listViewStudent = new ListView { ItemsSource = null, BackgroundColor = Color.Transparent };



            #region Generate Grid
            // AbsoluteLayoutFlags.All makes every rectangle proportional. X and Y place the child
            // within the free space, so x 0.02 sits near the left, x 0.5 centres it and x 1 aligns
            // its right edge with the layout's. A width of 0.46 is 46% of the layout width.
            var grid = new AbsoluteLayout();

           
            grid.Children.Add(logoImg, new Rectangle(0.5, -0.05, 0.2, 0.2), AbsoluteLayoutFlags.All);

            // Each border image is added just before the picker with the same bounds. Later
            // children draw on top, so the border sits underneath its picker.
            grid.Children.Add(border1, new Rectangle(0.02, 0.17, 0.46, 0.095), AbsoluteLayoutFlags.All);
            grid.Children.Add(borderdivisionPicker, new Rectangle(1, 0.17, 0.49, 0.095), AbsoluteLayoutFlags.All);

            grid.Children.Add(classPicker, new Rectangle(0.02, 0.17, 0.46, 0.095), AbsoluteLayoutFlags.All);
            grid.Children.Add(divisionPicker, new Rectangle(1, 0.17, 0.49, 0.095), AbsoluteLayoutFlags.All);

            grid.Children.Add(border2, new Rectangle(0.02, 0.30, 0.46, 0.095), AbsoluteLayoutFlags.All);

            grid.Children.Add(SpecializationPicker, new Rectangle(0.02, 0.30, 0.46, 0.095), AbsoluteLayoutFlags.All);
            grid.Children.Add(border3, new Rectangle(1, 0.30, 0.49, 0.095), AbsoluteLayoutFlags.All);

            grid.Children.Add(SubjectPicker, new Rectangle(1, 0.30, 0.49, 0.095), AbsoluteLayoutFlags.All);
            grid.Children.Add(border4, new Rectangle(0.02, 0.43, 0.46, 0.095), AbsoluteLayoutFlags.All);
            grid.Children.Add(border5, new Rectangle(1, 0.43, 0.49, 0.095), AbsoluteLayoutFlags.All);

            grid.Children.Add(TimehourPicker, new Rectangle(0.02, 0.43, 0.46, 0.095), AbsoluteLayoutFlags.All);
            grid.Children.Add(TimeminutePicker, new Rectangle(1, 0.43, 0.49, 0.095), AbsoluteLayoutFlags.All);

            // imgTakeAttendance1 acts as the show-students button. The date button shares
            // btnHolidayEdit1's bounds and draws over it.
            grid.Children.Add(imgTakeAttendance1, new Rectangle(0.5, 0.75, 0.25, 0.1), AbsoluteLayoutFlags.All);
            grid.Children.Add(btnHolidayEdit1, new Rectangle(0.5, 0.56, 0.999, 0.1), AbsoluteLayoutFlags.All);
            grid.Children.Add(btntodaysDate, new Rectangle(0.5, 0.56, 0.999, 0.1), AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(lblAll1stHalf, new Rectangle(0.61, 0.1, 0.199, 0.08));
            AbsoluteLayout.SetLayoutFlags(lblAll1stHalf, AbsoluteLayoutFlags.All);

            grid.Children.Add(imgUpdateAttendance, new Rectangle(0.5, 0.99, 0.25, 0.1), AbsoluteLayoutFlags.All);
            // The list and its border overlap the picker rows when visible. They start hidden, and
            // showstudents shows them.
            grid.Children.Add(borderListview, new Rectangle(0.5, 0.39, 0.999, 0.73), AbsoluteLayoutFlags.All);
            grid.Children.Add(listViewStudent, new Rectangle(0.55, 0.38, 0.98, 0.71), AbsoluteLayoutFlags.All);

         
            // The indicator is added after the list, so it draws above it.
            grid.Children.Add(indicator, new Rectangle(0.5, 0.5, 0.3, 0.3), AbsoluteLayoutFlags.All);
            listViewStudent.HasUnevenRows = true;
            listViewStudent.VerticalOptions = LayoutOptions.FillAndExpand;
            listViewStudent.BackgroundColor = Color.Black;

            imgUpdateAttendance.IsVisible = false; borderListview.IsVisible = false; lblAll1stHalf.IsVisible = false;
            listViewStudent.IsVisible = false;
            // Divisions stay disabled until "No Specialization" is chosen.
            divisionPicker.IsEnabled = false;
            #endregion

            var backBtnImage = new Image { Aspect = Aspect.AspectFill };
            backBtnImage.Source = Device.OnPlatform(Xamarin.Forms.ImageSource.FromFile("backbtn.png"), Xamarin.Forms.ImageSource.FromFile("backbtn.png"), Xamarin.Forms.ImageSource.FromFile("Images/backbtn.png"));

            var backBtnGesturer = new TapGestureRecognizer();

            backBtnGesturer.Tapped += (sender, args) =>
            {
                // The first back press only closes the student list. A second press leaves the
                // page.
                if (listViewStudent.IsVisible == true)
                {
                    listViewStudent.IsVisible = false; borderListview.IsVisible = false;
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                    lblAll1stHalf.IsVisible = false; imgUpdateAttendance.IsVisible = false;
                }
                else
                {
                    // PushModalAsync is not awaited. A new dashboard page is pushed on top of this
                    // one rather than this page being popped.
                    Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
                }
            };

            imgUpdateAttendance.GestureRecognizers.Add(selectUpdate);
            backBtnImage.GestureRecognizers.Add(backBtnGesturer);
            // Each radio image and its matching half-label image share the same recognizer
            // instance.
            fristHalfSelectRadio.GestureRecognizers.Add(select1stHalfTap);
            btn1stHalfEdit.GestureRecognizers.Add(select1stHalfTap);
            secondHalfSelectRadio.GestureRecognizers.Add(select2ndHalfTap);
            btn2ndHalfEdit.GestureRecognizers.Add(select2ndHalfTap);
            allTick1.IsVisible = false;
            allTick2.IsVisible = false;
            bothSelectRadio.GestureRecognizers.Add(selectBothTap);
            botthHalfEdit.GestureRecognizers.Add(selectBothTap);
            allTick1.GestureRecognizers.Add(TapAll1stTick);
            allTick11.GestureRecognizers.Add(TapAll1stTick);
            allTick2.GestureRecognizers.Add(TapAll2ndTick);
            allTick11.IsVisible = false;
            lblAll1stHalf1.IsVisible = false;
            imgTakeAttendance1.GestureRecognizers.Add(showStudentsTap);
            // Added last, so the back image draws above every other child.
            grid.Children.Add(backBtnImage, new Rectangle(0.01, 0.04, 0.075, 0.05), AbsoluteLayoutFlags.All);
            Content = grid;
        }

        /// <summary>
        /// Click handler of btnAttendance. UpdateAtten is async void, so it runs only up to its
        /// first await and then returns; the resets below run while its request may still be in
        /// flight.
        /// </summary>
        void buttonTakeAttendance_clicked(object sender, EventArgs e)
        {
            UpdateAtten();
            classPicker.SelectedIndex = -1;
            divisionPicker.SelectedIndex = -1;
            SpecializationPicker.SelectedIndex = -1;
            SubjectPicker.SelectedIndex = -1;
            TimehourPicker.SelectedIndex = -1;
            TimeminutePicker.SelectedIndex = -1;
            listViewStudent.IsVisible = false;
            borderListview.IsVisible = false;
            lblAll1stHalf.IsVisible = false;
            imgUpdateAttendance.IsVisible = false;
            borderdivisionPicker.IsVisible = false;
            listViewStudent.ItemsSource = null;
            // Marks for the chosen lecture are submitted in one of two ways. With "No
            // Specialization", the division id is sent and the specialization slot carries
            // "NoSpec". Otherwise the division slot carries "NoDiv" and the specialization id is
            // sent. Only the 1st-half present and absent lists are sent.
            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));


        }

        /// <summary>
        /// Relies on showstudents having stored standardId, subId, hourvalue and minutevalue, so a
        /// correction is always sent for the lecture last listed. It throws if SpecializationPicker
        /// has no selection.
        /// </summary>
        public async void UpdateAtten()
        {
            indicator.IsRunning = true;
            // StudentFristHalflist is assigned in the UserCell constructor, so it is non-null once
            // at least one row has been built on this page.
            if (StudentFristHalflist == null)
            {
                await DisplayAlert("Attendance", "Please Select Student to save the Attendance", "OK");
            }
            else
            {
                // The specialization text is read before any await, so a caller that resets the
                // picker right after this method returns does not change which path is taken.
                string specialization = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
                string Atime = "";
                // The path is chosen from the current picker text, but the ids sent are the static
                // and instance values that showstudents stored.
                if (specialization == "No Specialization")
                {
                    // Atime joins the unpadded hour with the colon-prefixed minute, e.g. hour "9"
                    // and minute "05" give "9:05".
                    Atime = hourvalue + minutevalue;
                    string resultAM = "";

                    // The argument lists are evaluated before the first await, so the present and
                    // absent lists are read before a caller resets them. The ids are comma-joined,
                    // e.g. ["12","15"] becomes "12,15"; an empty list becomes "".
                    resultAM = await NetOps.NetSync.updateAttendanceCollege(CollegeTeacherAttendanceEdit.btntodaysDate.Text, string.Join(",", CollegeTeacherAttendanceEdit.StudentFristHalflistPresent.ToArray()), string.Join(",", CollegeTeacherAttendanceEdit.StudentFristHalflistAbsent.ToArray()), school_id, standardId, divisionId.ToString(), mobileNo, "NoSpec", subId.ToString(), Atime);

                    // Only the exact reply "success" counts as saved; any other text, including a
                    // differently cased one, shows the failure alert.
                    if (resultAM == "success")
                    {

                        await DisplayAlert("Attendance", "Attendance Edited Successfully", "OK");

                    }
                    else
                    {
                        await DisplayAlert("Attendance", "Unable to Save Student Attendance,Please try again", "OK");
                    }

                    Atime = null;
                }
                else
                {
                    Atime = hourvalue + minutevalue;
                    string resultAM = "";
                    // specId here is the static field set by showstudents, not the local specId in
                    // SpecializationPicker_SelectedIndexChanged.
                    resultAM = await NetOps.NetSync.updateAttendanceCollege(btntodaysDate.Text, string.Join(",", CollegeTeacherAttendanceEdit.StudentFristHalflistPresent.ToArray()), string.Join(",", CollegeTeacherAttendanceEdit.StudentFristHalflistAbsent.ToArray()), school_id, standardId, "NoDiv", mobileNo,Convert.ToString(specId), subId.ToString(), Atime);

                    if (resultAM == "success")
                    {

                        await DisplayAlert("Attendance", "Attendance Edited Successfully", "OK");

                    }
                    else
                    {
                        await DisplayAlert("Attendance", "Unable to Save Student Attendance,Please try again", "OK");
                    }

                    Atime = null;


                }

                // Reached only after the user dismisses the alert, because every DisplayAlert here
                // is awaited.
                indicator.IsRunning = false;
            }
        }

        /// <summary>
        /// Checks the pickers, asks the server whether attendance exists for the chosen date,
        /// class, division or specialization, subject and time, and loads the students only if it
        /// does. It is async void, so the tap that calls it does not wait for it.
        /// </summary>
        public async void showstudents()
        {
            // Hour and minute are required along with class, specialization and subject. The
            // division is checked below, only when no specialization is chosen.
            if (classPicker.SelectedIndex != -1 && SpecializationPicker.SelectedIndex != -1 && SubjectPicker.SelectedIndex != -1 && TimehourPicker.SelectedIndex != -1 && TimeminutePicker.SelectedIndex != -1)
            {
                string selectedSpecialization = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
                if (selectedSpecialization == "No Specialization")
                {
                    if (divisionPicker.SelectedIndex == -1)
                    {
                        await DisplayAlert("Select", "Please make a selection", "OK");
                    }
                    else
                    {
                        string selectedClass = classPicker.Items[classPicker.SelectedIndex];
                        // The name-to-id dictionaries throw KeyNotFoundException if the picker
                        // text is not a key. This stays consistent only because each picker and
                        // its dictionary are filled together.
                        standardId = nameToId[selectedClass];
                        string selectedSubject = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                        subId = subjectNameToId[selectedSubject];
                        string hour = TimehourPicker.Items[TimehourPicker.SelectedIndex];
                        hourvalue = hourpair[hour];
                        string minute = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                        minutevalue = minutepair[minute];
                        // Worked example: hour "14" maps to "14" and minute "30" maps to ":30", so
                        // Atime is "14:30". The same parts are kept in the statics for
                        // UpdateAtten.
                        string Atime = hourvalue + minutevalue;
                        string div = divisionPicker.Items[divisionPicker.SelectedIndex];
                        divisionId = divisionNameToId[div];

                        // This check is awaited, whereas the student list fetch below is a plain
                        // call that returns the dynamic JSON directly.
                        var resultAM11 = await NetOps.NetSync.checkAtteAllreadycollege(btntodaysDate.Text, standardId, divisionId.ToString(), "NoSpec", subId.ToString(), Atime);

                        // A reply containing "OK" means no attendance exists for that lecture, so
                        // there is nothing to edit and the list is cleared.
                        if (resultAM11.Contains("OK"))
                        {
                            await DisplayAlert("", "Attendance not taken for the selected date", "OK");
                            listViewStudent.ItemsSource = null;
                            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                        }
                        else
                        {
                            // flag is the same static value that is passed to the calendar popup.
                            flag = 1;
                            // The student list is fetched with the same date, class, division,
                            // subject and time that the update later sends.
                            StudentFristHalflistPresent = new List<string>();
                            StudentFristHalflistAbsent = new List<string>();
                            StudentSecondHalflistPresent = new List<string>();
                            StudentSecondHalflistAbsent = new List<string>();
                            dynJsonStudent = NetOps.NetSync.GetStudListCollege(btntodaysDate.Text, standardId, divisionId.ToString(), "NoSpec", subId.ToString(), Atime);
                            // ItemsSource is set before the template is replaced, so the rebuilt
                            // cells are made for the new rows and read the current Staus and tick
                            // flags.
                            listViewStudent.ItemsSource = new StudentList(dynJsonStudent);
                            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

                            // Showing the list also reveals the update image that leads to
                            // UpdateAtten.
                            listViewStudent.IsVisible = true;
                            imgUpdateAttendance.IsVisible = true;
                            borderListview.IsVisible = true;
                            lblAll1stHalf.IsVisible = true;
                        }

                        Atime = null;
                    }
                }
                else
                {
                    string selectedClass = classPicker.Items[classPicker.SelectedIndex];
                    standardId = nameToId[selectedClass];
                    string selectedSubject = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                    subId = subjectNameToId[selectedSubject];
                    string hour = TimehourPicker.Items[TimehourPicker.SelectedIndex];
                    hourvalue = hourpair[hour];
                    string minute = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                    minutevalue = minutepair[minute];
                    string Atime = hourvalue + minutevalue;
                    // This sets the static specId, so UpdateAtten later sends the same value.
                    specId = specializationNameToId[selectedSpecialization];

                    var resultAM11 = await NetOps.NetSync.checkAtteAllreadycollege(btntodaysDate.Text, standardId, "NoDiv", specId.ToString(), subId.ToString(), Atime);

                    if (resultAM11.Contains("OK"))
                    {
                        await DisplayAlert("", "Attendance not taken for the selected date", "OK");
                        listViewStudent.ItemsSource = null;
                        listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                    }
                    else
                    {
                        flag = 1;
                        // The specialization path uses GetStudListCollegeBySpecialization with "NoDiv" in place
                        // of a division id.
                        StudentFristHalflistPresent = new List<string>();
                        StudentFristHalflistAbsent = new List<string>();
                        StudentSecondHalflistPresent = new List<string>();
                        StudentSecondHalflistAbsent = new List<string>();
                        dynJsonStudent = NetOps.NetSync.GetStudListCollegeBySpecialization(btntodaysDate.Text, standardId, "NoDiv", specId.ToString(), subId.ToString(), Atime);
                        listViewStudent.ItemsSource = new StudentList(dynJsonStudent);
                        listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

                        listViewStudent.IsVisible = true;
                        imgUpdateAttendance.IsVisible = true;
                        borderListview.IsVisible = true;
                        lblAll1stHalf.IsVisible = true;
                    }

                    Atime = null;
                }
            }
            else
            {
                // Any missing class, specialization, subject, hour or minute falls through to this
                // alert.
                await DisplayAlert("Select", "Please make a selection", "OK");
            }
        }

        /// <summary>
        /// Runs on every class change, including the -1 set by the reset code, which it ignores. It
        /// refetches specializations for the chosen class, refills the division picker from the
        /// divisions loaded in the constructor, then hides and empties the student list.
        /// </summary>
        void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (classPicker.SelectedIndex != -1)
            {
                // Dependent pickers and their maps are cleared before refilling. Dictionary.Add
                // throws on a repeated key, so a server list with duplicate names throws here too.
                divisionPicker.Items.Clear();
                divisionNameToId.Clear();
                SpecializationPicker.Items.Clear();
                specializationNameToId.Clear();
                string t = classPicker.Items[classPicker.SelectedIndex];
                // s is the class id widened from short to int, e.g. 12, and is sent to the fetches
                // as the text "12".
                int s = (nameToId[t]);
                // "No Specialization" is always item 0. Other code compares against this exact
                // text to choose the division path.
                SpecializationPicker.Items.Add("No Specialization");
                dynJsonSpecialization = NetOps.NetSync.FetchSpecialization(s.ToString(), schoolid.ToString());
                foreach (var p in dynJsonSpecialization)
                {

                    specialization = p.Specialization_name;
                    specialization_id = p.Specialization_id;
                    SpecializationPicker.Items.Add(specialization);
                    // Convert.ToInt16 throws OverflowException for ids above 32767 and
                    // FormatException for non-numeric text.
                    specializationNameToId.Add(specialization, Convert.ToInt16(specialization_id));

                }

                // The chosen class id is also stored on CollegeTeacherAttendanceTake so that
                // page's shared state matches this selection.
                CollegeTeacherAttendanceTake.standardId = s;

                string div, divid;

                foreach (var p in dynJsonDiv)
                {
                    div = p.division;
                    divid = p.division_id;
                    // Divisions are fetched once for the school and filtered here. The ids are
                    // compared as strings, so "05" does not match 5.
                    if (p.standard_id == s.ToString())
                    {
                        divisionPicker.Items.Add(div);
                        divisionNameToId.Add(div, Convert.ToInt16(divid));

                    }



                }
                // Resetting the division selection raises divisionPicker_SelectedIndexChanged,
                // which has no effect.
                divisionPicker.SelectedIndex = -1;
                listViewStudent.ItemsSource = null;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                listViewStudent.IsVisible = false; borderListview.IsVisible = false;
                lblAll1stHalf.IsVisible = false; imgUpdateAttendance.IsVisible = false;

            }

        }

        /// <summary>
        /// Refills the subject picker for the chosen class and specialization, and enables the
        /// division picker only for "No Specialization". An index of -1 is ignored.
        /// </summary>
        void SpecializationPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SpecializationPicker.SelectedIndex != -1)
            {
                SubjectPicker.Items.Clear();
                subjectNameToId.Clear();
                // Assumes a class is selected. With no class selected, SelectedIndex is -1 and the
                // indexer throws.
                string t = classPicker.Items[classPicker.SelectedIndex];
                int s = (nameToId[t]);
                string specializationName = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
                if (specializationName == "No Specialization")
                {
                    // The subject fetch sends "NoSpec" in place of a specialization id.
                    dynJsonSubject = NetOps.NetSync.FetchSubject(s.ToString(), "NoSpec", schoolid.ToString());
                    foreach (var p in dynJsonSubject)

                    {
                        subject = p.Short_form;
                        subject_id = p.Subject_id;
                        // Repeated short forms are made unique by adding the id: two subjects
                        // named "OS" with ids 7 and 9 appear as "OS" and "OS (9)". If the suffixed
                        // text is also already a key, Dictionary.Add throws.
                        if (subjectNameToId.ContainsKey(subject))
                            subject = subject + " (" + subject_id + ")";
                        SubjectPicker.Items.Add(subject);
                        subjectNameToId.Add(subject, Convert.ToInt16(subject_id));

                    }
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                    // A division can only be chosen with "No Specialization"; a specialization
                    // replaces the division in every request.
                    divisionPicker.IsEnabled = true;

                }
                else
                {
                    // This local specId shadows the static field, so the static value is set only
                    // by showstudents.
                    int specId = specializationNameToId[specializationName];
                    dynJsonSubject = NetOps.NetSync.FetchSubject(s.ToString(), specId.ToString(), schoolid.ToString());
                    foreach (var p in dynJsonSubject)
                    {
                        subject = p.Short_form;
                        subject_id = p.Subject_id;
                        if (subjectNameToId.ContainsKey(subject))
                            subject = subject + " (" + subject_id + ")";
                        SubjectPicker.Items.Add(subject);
                        subjectNameToId.Add(subject, Convert.ToInt16(subject_id));
                    }
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                    // The division selection is left as it is; the specialization path never reads
                    // it.
                    divisionPicker.IsEnabled = false;
                }

            }



        }




        /// <summary>
        /// Only reads the selected index. The division id is looked up later, when showstudents
        /// runs.
        /// </summary>
        async void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            int d = divisionPicker.SelectedIndex;
        }
        async void btntodaysDate_clicked(object sender, EventArgs e)
        {


            // The calendar opens only after every other field is set. With "No Specialization" a
            // division is also required.
            if (classPicker.SelectedIndex != -1 && SpecializationPicker.SelectedIndex != -1 && SubjectPicker.SelectedIndex != -1 && TimehourPicker.SelectedIndex != -1 && TimeminutePicker.SelectedIndex != -1)
            {

                // The class id is resolved and copied to CollegeTeacherAttendanceTake before the
                // popup opens, whichever path follows.
                string standard = classPicker.Items[classPicker.SelectedIndex];
                standardId = nameToId[standard];
                CollegeTeacherAttendanceTake.standardId = standardId;
                if (SpecializationPicker.Items[SpecializationPicker.SelectedIndex] == "No Specialization")
                {

                    if (divisionPicker.SelectedIndex == -1)
                    {
                        await DisplayAlert("Select", "Please make a selection", "OK");
                    }
                    else
                    {


                        flag = 1;
                        // The popup receives btntodaysDate and may change its text. That text is
                        // the date sent with every request.
                        CalanderPopUp popuppage = new CalanderPopUp(btntodaysDate, flag, mobileNo, school_id, schoolLogo, "Edit");
                        // When the popup closes, its Disappearing event runs MyOnAppearing.
                        popuppage.Disappearing += this.MyOnAppearing;
                        // Opens the popup with animation through the Rg.Plugins.Popup navigation
                        // extension.
                        await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, popuppage, true);
                    }

                }
                else
                {
                    flag = 1;
                    CalanderPopUp popuppage = new CalanderPopUp(btntodaysDate, flag, mobileNo, school_id, schoolLogo, "Edit");
                    popuppage.Disappearing += this.MyOnAppearing;
                    await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, popuppage, true);


                }


            }
            else
            {
                // This alert appears when any of the five pickers is unset, not only the class.
                await DisplayAlert("Attendance", "Please select Standard", "Ok");
            }
        }

        /// <summary>
        /// Calls Page.OnAppearing through base, so this class's override is not what runs here. The
        /// override only calls base anyway.
        /// </summary>
        void MyOnAppearing(object sender, EventArgs e)
        {



            base.OnAppearing();

        }
        /// <summary>
        /// Only forwards to the base; there is no awaited work despite the async modifier.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {

            // When the calendar popup is open, back closes only the popup.
            if (CalanderPopUp.popupstatus)
            {
                CalanderPopUp.popupstatus = false;
                // PopPopupAsync is started without awaiting, so true is returned before the popup
                // has closed.
                Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Navigation, true);
            }
            else
            {

                // As with the back image, a new dashboard page is pushed modally rather than this
                // page being popped.
                Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
            }
            // Returning true stops the platform's default back handling in both branches.
            return true;
        }
        /// <summary>
        /// Releases the content, pickers and the static lists, so the page cannot be shown again
        /// after this. A new instance has to be created.
        /// </summary>
        protected override void OnDisappearing()
        {
            // The base call runs first. The rest drops references held by the page and the static
            // fields, then forces a collection with GC.Collect.
            base.OnDisappearing();
            this.Content = null;
            classPicker =null;
            divisionPicker = null;
            dynJsonDiv = null;
            // The lists are static, so any UserCell handler that fires after this point would find
            // them null.
            StudentFristHalflistPresent = null;
            StudentFristHalflistAbsent = null;
            StudentSecondHalflistPresent = null;
            StudentSecondHalflistAbsent = null;
            StudentFristHalflist = null;
            StudentSecondHalflist = null;
           listViewStudent = null;
            popuppage = null;
            todaysDate = null;
            // btntodaysDate is static, so any code that reaches the button through the class name
            // finds null after this.
            btntodaysDate = null;
            dynJsonStudent = null;
            dynJsonClass = null;
            GC.Collect();
        }


    }
}
