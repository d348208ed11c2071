/*
 * Shows a page where a teacher or principal picks a class and division, sees that division's
 * students, and opens a detail popup for one student. The constructor fetches the class and
 * division rows once, fills the class picker, and subscribes to the "OpenPage" message that each
 * row's button sends with a student id. Picking a division stores the ids in static fields,
 * fetches students and builds a StudentList, which filters by those same static ids, so they must
 * be set first. When the calendar popup closes, OnAppearing reloads the list if the shared
 * TeacherAttendanceEdit.flag is 2.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    /// <summary>
    /// The type value chooses how data is fetched: exactly "Teacher" uses the mobile number, and
    /// any other value uses the email id.
    /// </summary>
    public class TransportModule : ContentPage
    {
        int school_id;
        string type = string.Empty;
        string mobileNo = string.Empty;
        string emailId = string.Empty;
        string schoolLogo=string.Empty;
        MyPicker classPicker;
        MyPicker divisionPicker;
        string standard = string.Empty;
        string standard_id = string.Empty;
        /// <summary>
        /// Holds rows with standard, standard_id, division and division_id, one row per division.
        /// It is kept for the page's life because every class pick scans it again.
        /// </summary>
        dynamic dynJsonClassDiv = null;
        /// <summary>
        /// Replaced on each division pick or reload, and set to null in OnDisappearing.
        /// </summary>
        dynamic dynJsonStudent = null;
        public Button btntodaysDate;
        /// <summary>
        /// Maps a standard name to its id. A name is added only the first time its id is seen.
        /// </summary>
        Dictionary<string, Int16> nameToId = new Dictionary<string, Int16>();
        public ListView listViewStudent;
        /// <summary>
        /// Rebuilt on every class pick, so it only holds the divisions of the selected class.
        /// </summary>
        Dictionary<string, Int16> divisionNameToId = new Dictionary<string, Int16>();

        TransportModuleDescription popup;
        /// <summary>
        /// Static and shared by every instance. StudentList reads both fields to filter rows, so
        /// they hold the last division picked on any TransportModule.
        /// </summary>
        public static int divisionId;
        public static int standardId;

        /// <summary>
        /// Constructor of TransportModule content page
        /// </summary>
        /// <param name="_type"></param>
        /// <param name="_mobileNo"></param>
        /// <param name="_school_id"></param>
        /// <param name="_schoolLogo"></param>
        public TransportModule(string _type, string _mobileNo, int _school_id, string _schoolLogo, string _emailId)
        {
            this.type = _type;
            this.emailId = _emailId;
            this.mobileNo = _mobileNo;
            this.school_id = _school_id;
            this.schoolLogo = _schoolLogo;

            nameToId.Clear();
            // The shared calendar flag may still be 2 from a day picked on another page; only this page's picks reload it.
            TeacherAttendanceEdit.flag = 0;

            // The comparison is case-sensitive. Either branch stores the holiday reply in the
            // static TeacherAttendanceTake.dynJsonHoliday.
            if (_type == "Teacher")
            {
                dynJsonClassDiv = NetOps.NetSync.FetchClassDiv(_mobileNo, _school_id.ToString());
                TeacherAttendanceTake.dynJsonHoliday = NetOps.NetSync.HolidayFetch(_mobileNo);
                BackgroundImage = "tea_bg.png";
            }
            else
            {
                dynJsonClassDiv = NetOps.NetSync.FetchprincipalClassDiv(_emailId);
                BackgroundImage = "pribg.png";
                TeacherAttendanceTake.dynJsonHoliday = NetOps.NetSync.HolidayPrincipalFetch(_emailId);
            }

            Image schoolimage = new Image { Aspect = Aspect.AspectFit };

            classPicker = new MyPicker { BackgroundColor = Color.Transparent};
            divisionPicker = new MyPicker { BackgroundColor = Color.Transparent};

            listViewStudent = new ListView
            {
                ItemsSource = null,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                RowHeight = -1
            };

            // Starts as today's date in dd-MMM-yyyy form. The OpenPage handler passes this
            // button's text on as the date.
            btntodaysDate = new Button() { BackgroundColor = Color.Transparent, Text = DateTime.Now.ToString("dd-MMM-yyyy") };

            classPicker.Title = "Select Class";
            divisionPicker.Title = "Select Division";

            schoolimage.Source =ImageSource.FromUri( new Uri((Constants.SERVER_URL??"")+schoolLogo??""));
            // Rows repeat per division, so one standard_id can appear several times. For example,
            // rows (5, "V", A) and (5, "V", B) add "V" to the picker only once.
            foreach (var member in dynJsonClassDiv)
            {
                this.standard = member.standard;
                this.standard_id = member.standard_id;

                nameToId.ContainsValue(Convert.ToInt16(standard_id));

                if (!nameToId.ContainsValue(Convert.ToInt16(standard_id)))
                {
                    classPicker.Items.Add(standard);
                    nameToId.Add(standard, Convert.ToInt16(standard_id));
                }
            }

            //Event handler of Class and division picker
            classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged;
            divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;
            btntodaysDate.Clicked += btntodaysDate_clicked;

            //Event handler of ListView
            MessagingCenter.Subscribe<UserCell, string>(this, "OpenPage", (sender, arg) =>
            {
                // If a description popup is marked open, it is popped first so the new one
                // replaces it. In both branches the string id in arg goes through Convert.ToInt32.
                if (TransportModuleDescription.popUpOpenFlag == false)
                {
                    string dateValue = btntodaysDate.Text;
                    Navigation.PushPopupAsync(new TransportModuleDescription(type, schoolLogo, dateValue, Convert.ToInt32(arg), mobileNo, school_id, emailId));
                }
                else
                {
                    TransportModuleDescription.popUpOpenFlag = false;
                    Navigation.PopPopupAsync();
                    string dateValue = btntodaysDate.Text;
                    Navigation.PushPopupAsync(new TransportModuleDescription(type, schoolLogo, dateValue, Convert.ToInt32(arg), mobileNo, school_id, emailId));
                }
            });

            Image spaceImage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };

            Image btnImage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };

            Image textGreySpaceImage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };

            Image listGreySpaceImage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };

            AbsoluteLayout absoluteMainLayout = new AbsoluteLayout();
            // All bounds are proportional, so width and height are fractions of the layout and x
            // and y place the child within the space left over. Each grey image is added before
            // the control with the same bounds, so the control is drawn above it.
            absoluteMainLayout.Children.Add(schoolimage, new Rectangle(x: 0.5, y: -0.05, width: 0.2, height: 0.2), AbsoluteLayoutFlags.All);
            absoluteMainLayout.Children.Add(btnImage, new Rectangle(x: 1, y: 0.17, width: 0.49, height: 0.095), AbsoluteLayoutFlags.All);
            absoluteMainLayout.Children.Add(textGreySpaceImage, new Rectangle(x: 0.02, y: 0.17, width: 0.46, height: 0.095), AbsoluteLayoutFlags.All);
            absoluteMainLayout.Children.Add(classPicker, new Rectangle(x: 0.02, y: 0.17, width: 0.46, height: 0.095), AbsoluteLayoutFlags.All);
            absoluteMainLayout.Children.Add(divisionPicker, new Rectangle(x: 1, y: 0.17, width: 0.49, height: 0.095), AbsoluteLayoutFlags.All);
            absoluteMainLayout.Children.Add(spaceImage, new Rectangle(x: 0.5, y: 0.3, width: 0.999, height: 0.1), AbsoluteLayoutFlags.All);
            absoluteMainLayout.Children.Add(btntodaysDate, new Rectangle(x: 0.5, y: 0.3, width: 0.999, height: 0.1), AbsoluteLayoutFlags.All);
            absoluteMainLayout.Children.Add(listGreySpaceImage, new Rectangle(x: 0.5, y: 0.83, width: 0.999, height: 0.44), AbsoluteLayoutFlags.All);
            absoluteMainLayout.Children.Add(listViewStudent, new Rectangle(x: 0.55, y: .82, width: .98, height: .34), AbsoluteLayoutFlags.All);


            var backbtnImage = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
            };

            var tapGestureRecognizerBackbtn = new TapGestureRecognizer();
            // Does the same as the non-popup path of OnBackButtonPressed. Unsubscribing stops this
            // page from answering OpenPage after it is left.
            tapGestureRecognizerBackbtn.Tapped += (s, e) =>
            {
                TeacherAttendanceEdit.flag = 0;
                MessagingCenter.Unsubscribe<UserCell, string>(this, "OpenPage");
                Navigation.PushModalAsync(new Dashboard(type, mobileNo, school_id, 0, schoolLogo, emailId));
            };
            backbtnImage.GestureRecognizers.Add(tapGestureRecognizerBackbtn);

            AbsoluteLayout.SetLayoutBounds(backbtnImage, new Rectangle(x: .01, y: .04, width: .075, height: .05));
            AbsoluteLayout.SetLayoutFlags(backbtnImage, AbsoluteLayoutFlags.All);

            absoluteMainLayout.Children.Add(backbtnImage);

            Content = absoluteMainLayout;
        }

        /// <summary>
        /// Rebuilds the division picker for the chosen class. The selected division is cleared
        /// along with the items, so a new division must be picked before the list reloads.
        /// </summary>
        void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example after the items change.
            if (classPicker.SelectedIndex != -1)
            {
                divisionPicker.Items.Clear();

                //Adding divisions of the selected class

                divisionNameToId.Clear();

                string selectedstandard = classPicker.Items[classPicker.SelectedIndex];

                int standardid = nameToId[selectedstandard];

                // The class id is also stored in the static TeacherAttendanceTake.standardId.
                TeacherAttendanceTake.standardId = standardid;

                foreach (var member in dynJsonClassDiv)
                {

                    string divisionItem = member.division;
                    string divisionId = member.division_id;

                    // Compares the row's standard_id with the id as a string. For example, id 5
                    // becomes "5", so only rows whose standard_id is "5" are added.
                    if (member.standard_id == standardid.ToString())
                    {
                        divisionPicker.Items.Add(divisionItem);
                        divisionNameToId.Add(divisionItem, Convert.ToInt16(divisionId));
                    }
                }
            }
        }

        /// <summary>
        /// Loads the students of the picked class and division. Division items only exist after a
        /// class pick, so the class picker has a selection here.
        /// </summary>
        void divisionPicker_SelectedIndexChanged(object sender , EventArgs e)
        {
            if (divisionPicker.SelectedIndex != -1)
            {
                string selectedstandard = classPicker.Items[classPicker.SelectedIndex];

                // Written to the static field before StudentList is built, because its constructor
                // filters by these static values.
                standardId = nameToId[selectedstandard];

                string indexedDivisionPicker = divisionPicker.Items[divisionPicker.SelectedIndex];
                divisionId = divisionNameToId[indexedDivisionPicker];

                if (type == "Teacher")
                {
                    // The teacher fetch uses today's date, not the date button's text. Principals
                    // fetch without any date.
                    dynJsonStudent = NetOps.NetSync.GetStudListClassWise_withDate(mobileNo, standardId, divisionId, DateTime.Now.ToString("dd-MMM-yyyy"));
                }
                else
                {
                    dynJsonStudent = NetOps.NetSync.GetPrStudListClassWise(emailId, standardId, divisionId);
                }
                var studentList = new StudentList(dynJsonStudent);
                listViewStudent.ItemsSource = studentList;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            }
        }

        /// <summary>
        /// Needs both pickers set, because the calendar reload in OnAppearing reuses the static
        /// standardId and divisionId.
        /// </summary>
        async void btntodaysDate_clicked (object sender, EventArgs e)
        {
            if (classPicker.SelectedIndex == -1 || divisionPicker.SelectedIndex == -1)
            {
                await DisplayAlert("Attendance", "Please select Standard", "Ok");
            }
            else
            {
                // Sets the flag to 1 when the calendar opens. OnAppearing only reloads when the
                // flag is 2.
                TeacherAttendanceEdit.flag = 1;
                StudentCalanderPopUp getPopup = new StudentCalanderPopUp(btntodaysDate, TeacherAttendanceEdit.flag, type, mobileNo, school_id, schoolLogo, emailId, 0);
                //Event Handler for popup close
                getPopup.Disappearing += MyOnAppearing;

                await Navigation.PushPopupAsync(getPopup);
            }
        }

        /// <summary>
        /// Hooked to the calendar popup's Disappearing event, so closing the popup runs the same
        /// reload check as the page appearing.
        /// </summary>
        void MyOnAppearing(object sender, EventArgs e)
        {
            OnAppearing();
        }

        /// <summary>
        /// Reloads the student list for the date chosen in the calendar popup.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Teachers reload by mobile number, with the date text from the calendar popup's
            // static button. Principals reload by email id.
            if (TeacherAttendanceEdit.flag == 2)
            {
                // The calendar popup's static btnSelectedDate must exist here. The principal
                // branch ignores the date.
                if (type == "Teacher")
                    dynJsonStudent = NetOps.NetSync.GetStudListClassWise_withDate(mobileNo, standardId, divisionId, StudentCalanderPopUp.btnSelectedDate.Text);
                else
                    dynJsonStudent = NetOps.NetSync.GetPrStudListClassWise(emailId, standardId, divisionId);

                var studentList = new StudentList(dynJsonStudent);
                listViewStudent.ItemsSource = studentList;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            }
        }

         /// <summary>
         /// Returning true always consumes the back press. If either popup flag is set, both flags
         /// are cleared and the top popup is closed; otherwise the page goes to the dashboard.
         /// </summary>
         protected override bool OnBackButtonPressed()
        {
            if (TransportModuleDescription.popUpOpenFlag == true || StudentCalanderPopUp.popupstatus == true)
            {
                StudentCalanderPopUp.popupstatus = false;
                TransportModuleDescription.popUpOpenFlag = false;
                Navigation.PopPopupAsync();
            }
            else
            {
                TeacherAttendanceEdit.flag = 0;
                MessagingCenter.Unsubscribe<UserCell, string>(this, "OpenPage");
                Navigation.PushModalAsync(new Dashboard(type, mobileNo, school_id, 0, schoolLogo, emailId));
            }
            return true;
        }

        /// <summary>
        /// Drops the student reply when the page disappears. The content, the pickers and the
        /// class list are kept, so the page is whole when it shows again.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Drops the student reply from the last fetch.
            dynJsonStudent = null;

            popup = null;
            GC.Collect();
        }

        /// <summary>
        /// A row with the student's name and a button. Clicking the button sends the row's student
        /// id to the page through MessagingCenter.
        /// </summary>
        public class UserCell : ViewCell {
                public UserCell() {
                    var nameLabel = new Label();
                    nameLabel.SetBinding(Label.TextProperty, new Binding("student_name"));
                    nameLabel.TextColor = Color.White;

                    var detailButton = new Button
                    {
                        Text = "Show Details1",
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        BorderColor = Color.Blue,
                        BorderRadius = 6,
                        TextColor = Color.White
                    };
                    // This binding replaces the fixed "Show Details1" text with the row's
                    // ImagePath value.
                    detailButton.SetBinding(Button.TextProperty, new Binding("ImagePath"));

                    // The "." path binds the row's Student object itself, so the click handler can
                    // read the id from CommandParameter.
                    detailButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                    detailButton.Clicked += (sender, e) => {
                        // The flag is cleared before the send. Send runs the subscriber at once,
                        // so the page sees false and pushes a new popup without popping one.
                        TransportModuleDescription.popUpOpenFlag = false;

                        var btn = (Button)sender;
                        var selectedStudent = btn.CommandParameter as Student;
                        MessagingCenter.Send(this, "OpenPage", selectedStudent.Student_id);
                    };

                    var horizontalLayout = new StackLayout { BackgroundColor = Color.Transparent };
                    horizontalLayout.Orientation = StackOrientation.Horizontal;
                    horizontalLayout.HorizontalOptions = LayoutOptions.Fill;
                    nameLabel.FontSize = 14;

                    horizontalLayout.Children.Add(nameLabel);
                    horizontalLayout.Children.Add(detailButton);
                    View = horizontalLayout;
                }
            }

            /// <summary>
            /// Item type of the student list. Bindings use the lowercase property names student_id
            /// and student_name, plus ImagePath and CheckImage.
            /// </summary>
            public class Student : INotifyPropertyChanged
            {
                public string Student_id;
                public string Student_name;
                public string imagePath;
                public string checkImage;
                public event PropertyChangedEventHandler PropertyChanged;

                /// <summary>
                /// Whatever the parameter names say, the first argument becomes the id, the second
                /// the name, the third the image path and the fourth the check image.
                /// </summary>
                public Student(string _fName, string _ProfilePic, string _ImagePath, string _CheckImage){
                    this.Student_id = _fName;
                    this.Student_name = _ProfilePic;
                    this.imagePath = _ImagePath;
                    this.checkImage = _CheckImage;
                }

                /// <summary>
                /// Each setter stores the value and raises PropertyChanged with a name equal to its
                /// binding path, so a bound cell updates.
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

                /// <summary>
                /// Does nothing when no handler is attached.
                /// </summary>
                public void OnPropertyChanged([CallerMemberName] string propertyName = null)
                {
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                    }
                }

                /// <summary>
                /// Stores the value and raises the change only when it differs. For example,
                /// setting "A" over "A" returns false with no event, while setting "B" over "A"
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
            }

        /// <summary>
        /// Built from a student reply. It keeps only rows for the page's static class and division.
        /// </summary>
        public class StudentList : ObservableCollection<Student>
        {
            public StudentList(dynamic json)
            {
                foreach (var member in json)
                {
                    string division = member.division_id;
                    string standard = member.standard_id;
                    // Ids arrive as strings and are converted to int before comparing. With
                    // standardId 5 and divisionId 12, a row with "5" and "12" is kept, while "5"
                    // and "13" is skipped.
                    if (TransportModule.standardId == Convert.ToInt32(standard) && TransportModule.divisionId == Convert.ToInt32(division))
                    {
                        Add(new Student(member.student_id, member.student_name, member.ImagePath, member.CheckImage));
                    }
                }
            }
        }
    }
}
