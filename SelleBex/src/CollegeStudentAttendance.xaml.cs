/*
 * Builds a college student's attendance screen where a month picker and a subject picker together
 * choose which attendance records to fetch through NetSync and show in a list. The constructor
 * fetches the month, subject and holiday data up front, fills both pickers, builds the layout and
 * wires every handler. The month handler sets the static monthcount and the subject handler sets
 * the static SubId, and each fetch reads both statics, so records load only once both pickers have
 * a selection. A MessagingCenter "OpenPage" message from UserCell runs the same fetch for another
 * student id. Back navigation either closes an open popup or pushes the dashboard, and leaving the
 * page drops its view and data references.
 */
using SelleBex.NetOps;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollegeStudentAttendance : ContentPage
    {
        /// <summary>
        /// Row template that puts a name label in the left half and a button in the right half;
        /// clicking the button sends the row's student id to the page's "OpenPage" subscription.
        /// </summary>
        public class UserCell : ViewCell
        {

            public UserCell()
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("student_name"));
                label.TextColor = Color.White;

                var button = new Button
                {
                    Text = "Show Details1",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BorderColor = Color.Blue,
                    BorderRadius = 6,
                    TextColor = Color.White,
                };
                // The button text comes from the bound item's ImagePath value, which takes over
                // from the text set in the initializer.
                button.SetBinding(Button.TextProperty, new Binding("ImagePath"));
                // Binding to "." hands the whole row item to CommandParameter, so the Clicked
                // handler can read its id without looking up the list.
                button.SetBinding(Button.CommandParameterProperty, new Binding("."));

                button.Clicked += (sender, e) =>
                {
                    // The row item comes back through CommandParameter and is cast to
                    // StudListPopUp.Student to reach its Student_id.
                    StudListPopUp.Student custCurrent = ((Button)sender).CommandParameter as StudListPopUp.Student;

                    // The cell itself is the sender, which matches the page's Subscribe<UserCell,
                    // string> registration, so the page receives the id as a string.
                    MessagingCenter.Send(this, "OpenPage", custCurrent.Student_id);
                    return;
                };
                // Two star columns of weight 1 split the row width in half, and the single Auto
                // row takes the height of its tallest child.
                View = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                            {
                                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                    RowDefinitions = 
                            {
                                 new RowDefinition {Height = GridLength.Auto},
                            },
                    Children = 
                            {
                                { label, 0, 0 },
                                { button, 1, 0 }
                            }
                };
            }
        }

        /// <summary>
        /// Row template for one attendance record, showing its date, time and Status in three
        /// columns of equal width.
        /// </summary>
        public class UserCell1 : ViewCell
        {

            public UserCell1()
            {
                var labelDate = new Label();
                // These binding paths name the lower-case properties of itemsnew (date, time) and
                // its Status property, which are the members that raise PropertyChanged.
                labelDate.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("date"));
                labelDate.TextColor = Color.White;


                var labeltime = new Label();
                labeltime.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("time"));
                labeltime.TextColor = Color.White;


                var subject = new Label();
                subject.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("Status"));
                subject.TextColor = Color.White;

                var button = new Button
                {
                    Text = "",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BorderColor = Color.Blue,
                    TextColor = Color.White,
                };

                button.SetBinding(Button.CommandParameterProperty, new Binding("."));

                button.Clicked += (sender, e) =>
                {
                    return;
                };


                var button1 = new Button
                {
                    Text = "",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BorderColor = Color.Blue,
                    TextColor = Color.White,
                };

                button1.SetBinding(Button.CommandParameterProperty, new Binding("."));

                button1.Clicked += (sender, e) =>
                {
                    return;
                };


                // Three star columns of weight 1 each take a third of the row width, in the order
                // date, time, Status.
                View = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                            {
                                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                            },
                    RowDefinitions = 
                            {
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                            },
                    Children = 
                            {
                             { labelDate, 0, 0 },
                             { labeltime, 1, 0 },
                             { subject, 2, 0 }   ,
                            }
                };
            }
        }


       

        /// <summary>
        /// Turns a dynamic JSON array into an observable list with one itemsnew per element, in
        /// array order; the argument must be a non-null enumerable because the constructor iterates
        /// it directly.
        /// </summary>
        public class ItemClass : System.Collections.ObjectModel.ObservableCollection<itemsnew>
        {
            public ItemClass(dynamic json)
            {
                foreach (dynamic data in json)
                {
                    // The arguments go to the constructor by position as monthcount, sub, time,
                    // date and Status, and each JSON value is bound to a string parameter at
                    // runtime.
                    Add(new itemsnew((data.monthcount), (data.sub), (data.time), (data.date), (data.Status)));
                }
            }
        }

        /// <summary>
        /// Holds one attendance record as five strings. The public fields store the values, and the
        /// properties wrap them so that each setter raises PropertyChanged under the property's own
        /// name.
        /// </summary>
        public class itemsnew : INotifyPropertyChanged
        {
            public string Monthcount;
            public string Sub;
            public string Time;
            public string Date;
            public string status;
            /// <summary>
            /// The constructor writes the fields directly, so building an item raises no
            /// PropertyChanged events.
            /// </summary>
            public itemsnew(string _monthcount, string _sub, string _time, string _date, string _Status)
            {
                this.Monthcount = _monthcount;
                this.Sub = _sub;
                this.Time = _time;
                this.Date = _date;
                this.status = _Status;
            }
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Setting this property raises PropertyChanged with the name "monthcount", supplied by
            /// CallerMemberName.
            /// </summary>
            public string monthcount
            {
                set
                {
                    Monthcount = value;
                    OnPropertyChanged();
                }
                get
                {
                    return Monthcount;
                }
            }

            public string sub
            {
                set
                {
                    Sub = value;
                    OnPropertyChanged();
                }
                get
                {
                    return Sub;
                }
            }

            public string time
            {
                set
                {
                    Time = value;
                    OnPropertyChanged();
                }
                get
                {
                    return Time;
                }
            }

            public string date
            {
                set
                {
                    Date = value;
                    OnPropertyChanged();
                }
                get
                {
                    return Date;
                }
            }

            public string Status
            {
                set
                {
                    status = value;
                    OnPropertyChanged();
                }
                get
                {
                    return status;
                }
            }

            /// <summary>
            /// CallerMemberName fills in the calling property's name. For example, setting date
            /// raises "date", which is the same path UserCell1 binds to, so a bound label
            /// refreshes.
            /// </summary>
            public void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // When no handler is attached the event is null, and the raise is skipped.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        /// <summary>
        /// The month number from 1 to 12, set by the month picker handler. It is static, so every
        /// instance shares it, and every attendance fetch sends it as a string.
        /// </summary>
        public static int monthcount;
        private string mobileNo = string.Empty;
        /// <summary>
        /// The subject id looked up from subjectNameToId when a subject is picked; it is static and
        /// sent as a string by every fetch.
        /// </summary>
        public static int SubId;
        private string date = string.Empty;
        /// <summary>
        /// MonthYear, SubjectName and Subject_Id are scratch values for the constructor's loops and
        /// keep only the last element each loop read.
        /// </summary>
        private string status = "", MonthYear = string.Empty, schoolLogo = string.Empty, school_id = string.Empty, SubjectName = string.Empty, Subject_Id = string.Empty;
        int studentId, school_id2;
        dynamic dynJsonMonthYear, dynJsonSubject, dynJsonStudAttendence;

        XamForms.Controls.Calendar calendar = null;
        public Button btntodaysDate;

        int jsonmonthcount;
        public ListView listViewStudent, listViewStudentAtte;
        dynamic dynJsonStudent, dynJsonStudentAtt;
        StudAttenShowPop popup;
        Image borderListviewAtte;


        /// <summary>
        /// Maps each label shown in the subject picker to its numeric id. Labels must stay unique
        /// because Dictionary.Add throws on a repeated key.
        /// </summary>
        Dictionary<string, short> subjectNameToId = new Dictionary<string, short>();


        MyPicker monthPicker, subjectPicker;
        public CollegeStudentAttendance(string _mobileNo, int _studentId, int _school_id, string _schoolLogo)
        {
            school_id2 = _school_id;
            mobileNo = _mobileNo;
            schoolLogo = _schoolLogo;
            studentId = _studentId;
            // The school id is also kept as a string, and OnBackButtonPressed converts it back to
            // an int for the dashboard.
            school_id = _school_id.ToString();
            this.BackgroundImage = "bgblack.png";

            var iconSchool = new Image { Aspect = Aspect.AspectFit };
            // The logo address is formed by appending the stored logo path to
            // Constants.SERVER_URL.
            iconSchool.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));

            Label labelTitle = new Label { Text = "Attendance", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };

            // The button starts out showing today's date as a two-digit day, the abbreviated month
            // name and the four-digit year, joined by hyphens.
            btntodaysDate = new Button { BackgroundColor = Color.Transparent, Text = DateTime.Now.ToString("dd-MMM-yyyy") };
            btntodaysDate.Clicked += async (object sender, EventArgs e) =>
            {
                // The shared flag is set to 1 before the popup is built, and the popup receives it
                // as a constructor argument.
                TeacherAttendanceEdit.flag = 1;
                StudentCalanderPopUp popup = new StudentCalanderPopUp(btntodaysDate, TeacherAttendanceEdit.flag, "Parent", mobileNo, school_id2, schoolLogo, "", studentId);
                // When the calendar popup disappears, MyOnAppearing runs, so the page goes through
                // OnAppearing again.
                popup.Disappearing += this.MyOnAppearing;
                await Navigation.PushPopupAsync(popup, true);
            };

            // These fetches run synchronously in the constructor, before any picker exists, so the
            // data is ready when the pickers are filled below.
            dynJsonMonthYear = NetSync.StudenttempleteMonthFetch(_studentId, _school_id);

            dynJsonSubject = NetSync.StudentSubjectFetchCollege(_studentId, _school_id);

            TeacherAttendanceTake.dynJsonHoliday = null;
            // The holiday data is stored on TeacherAttendanceTake's static field, where other
            // pages can read it.
            TeacherAttendanceTake.dynJsonHoliday = NetSync.StudentHolidayFetch(studentId);

            // Std id finding funcationality
            if (TeacherAttendanceTake.dynJsonHoliday != null)
            {
                // Only the first element's std_ids is kept, because the loop breaks after one
                // pass; an empty result leaves standardId at its previous value.
                foreach (var data in TeacherAttendanceTake.dynJsonHoliday)
                {
                    TeacherAttendanceTake.standardId = (data.std_ids);
                    break;
                }
            }

            monthPicker = new MyPicker { BackgroundColor = Color.Transparent };
            monthPicker.Title = "Select Month";

            subjectPicker = new MyPicker { BackgroundColor = Color.Transparent };
            subjectPicker.Title = "Select Subject";

            if (dynJsonMonthYear != null)
            {
                foreach (var data in dynJsonMonthYear)
                {
                    // The month handler splits each entry on a space and uses the first part as a
                    // month abbreviation and the second as the year, so entries are expected to
                    // look like a three-letter month, a space, then the year.
                    MonthYear = data.MonthYear;
                    if (!string.IsNullOrEmpty(MonthYear))
                        monthPicker.Items.Add(MonthYear);
                }
            }

            if (dynJsonSubject != null)
            {
                foreach (var data in dynJsonSubject)
                {
                    SubjectName = data.Short_form;
                    Subject_Id = data.Subject_id;
                    // A repeated short form gets its id appended. For example, two subjects with
                    // short form "PHY" and ids 7 and 9 appear as "PHY" and "PHY (9)", and both
                    // keys stay distinct.
                    if (subjectNameToId.ContainsKey(SubjectName))
                        SubjectName = SubjectName + " (" + Subject_Id + ")";
                    subjectPicker.Items.Add(SubjectName);
                    // Convert.ToInt16 needs a numeric id within the short range up to 32767, or it
                    // throws.
                    subjectNameToId.Add(SubjectName, Convert.ToInt16(Subject_Id));
                }
            }

            monthPicker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                // SelectedIndex is -1 when nothing is selected, and then the handler does nothing.
                if (monthPicker.SelectedIndex != -1)
                {
                    string monthyear = monthPicker.Items[monthPicker.SelectedIndex];
                    // For example, "Sep 2021" splits into "Sep" and "2021". "Sep" sets monthcount
                    // to 9, and "2021" is sent as the year argument.
                    string[] monthy = monthyear.Split(' ');
                    string month = monthy[0];
                    // An abbreviation outside these twelve cases leaves monthcount at its previous
                    // value.
                    switch (month)
                    {
                        case "Jan":
                            monthcount = 1;
                            break;
                        case "Feb":
                            monthcount = 2;
                            break;
                        case "Mar":
                            monthcount = 3;
                            break;
                        case "Apr":
                            monthcount = 4;
                            break;
                        case "May":
                            monthcount = 5;
                            break;
                        case "Jun":
                            monthcount = 6;
                            break;
                        case "Jul":
                            monthcount = 7;
                            break;
                        case "Aug":
                            monthcount = 8;
                            break;
                        case "Sep":
                            monthcount = 9;
                            break;
                        case "Oct":
                            monthcount = 10;
                            break;
                        case "Nov":
                            monthcount = 11;
                            break;
                        case "Dec":
                            monthcount = 12;
                            break;
                    }
                    // monthcount is already stored by this point, so choosing the month first
                    // still lets the subject handler fetch with it later.
                    if (subjectPicker.SelectedIndex == -1)
                    {
                        this.DisplayAlert("Attendance", "Please select a Subject ", "Ok");
                        return;
                    }
                    // The fetch arguments are the page's student, the month number, the year text
                    // and the selected subject id.
                    dynJsonStudentAtt = NetSync.StudentAttendanceFetchCollege(studentId, monthcount.ToString(), monthy[1], SubId.ToString());
                    var JsonStudentAttSource = new ItemClass(dynJsonStudentAtt);
                    // Each fetch replaces ItemsSource with a fresh collection. Both lists share
                    // the same bounds, so the attendance list is shown and the student list
                    // hidden.
                    listViewStudentAtte.ItemsSource = JsonStudentAttSource;
                    listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                    listViewStudentAtte.IsVisible = true;
                    listViewStudent.IsVisible = false;
                }
            };


            // The string sent with "OpenPage" is a student id. The fetch below uses it in place of
            // the page's own studentId, with the same month, year and subject rules.
            MessagingCenter.Subscribe<UserCell, string>(this, "OpenPage", async (sender, arg) =>
            {
                // Nothing happens while StudAttenShowPop reports its popup as open.
                if (StudAttenShowPop.popUpOpenFlag)
                    return;
                if (monthPicker.SelectedIndex == -1)
                {
                    await this.DisplayAlert("Attendance", "Please select a Month ", "Ok");
                    return;
                }
                if (subjectPicker.SelectedIndex == -1)
                {
                    await this.DisplayAlert("Attendance", "Please select a Subject ", "Ok");
                    return;
                }
                string monthyear = monthPicker.Items[monthPicker.SelectedIndex];
                string[] monthy = monthyear.Split(' ');
                // Convert.ToInt32 turns the id sent in the message back into a number for the
                // fetch.
                dynJsonStudentAtt = NetSync.StudentAttendanceFetchCollege(Convert.ToInt32(arg), monthcount.ToString(), monthy[1], SubId.ToString());
                var JsonStudentAttSource = new ItemClass(dynJsonStudentAtt);
                listViewStudentAtte.ItemsSource = JsonStudentAttSource;
                listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                listViewStudentAtte.IsVisible = true;
                listViewStudent.IsVisible = false;
            });


            subjectPicker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                if (subjectPicker.SelectedIndex != -1)
                {
                    // The selected picker label is the dictionary key built in the constructor.
                    string selectItem = subjectPicker.Items[subjectPicker.SelectedIndex];
                    // The key is the subject's short form shown in the picker. A repeated short
                    // form is shown with its subject id in brackets, so each key stays distinct.
                    SubId = subjectNameToId[selectItem];

                    // The fetch runs only when a month is also chosen; otherwise the month handler
                    // fetches once a month is picked.
                    if (monthPicker.SelectedIndex != -1)
                    {
                        string monthyear = monthPicker.Items[monthPicker.SelectedIndex];
                        string[] monthy = monthyear.Split(' ');
                        dynJsonStudentAtt = NetSync.StudentAttendanceFetchCollege(studentId, monthcount.ToString(), monthy[1], SubId.ToString());
                        var JsonStudentAttSource = new ItemClass(dynJsonStudentAtt);
                        listViewStudentAtte.ItemsSource = JsonStudentAttSource;
                        listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                        listViewStudentAtte.IsVisible = true;
                        listViewStudent.IsVisible = false;
                    }
                }

            };


            dynJsonStudent = null;

            // Both lists start empty and hidden, and one of them becomes visible only after a
            // fetch.
            listViewStudent = new ListView { ItemsSource = null, BackgroundColor = Color.Transparent };
            listViewStudent.ItemsSource = null;
            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));


            listViewStudentAtte = new ListView { ItemsSource = null, BackgroundColor = Color.Transparent };
            listViewStudentAtte.ItemsSource = null;
            listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));

            // Device.OnPlatform takes values in iOS, Android, Windows Phone order, and only the
            // third uses an Images/ folder path.
            var borderMonth = new Image { Aspect = Aspect.Fill }; borderMonth.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));
            var borderCal = new Image { Aspect = Aspect.Fill }; borderCal.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));
            var borderSubject = new Image { Aspect = Aspect.Fill }; borderSubject.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));
            var borderListview = new Image { Aspect = Aspect.Fill }; borderListview.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));
            borderListviewAtte = new Image { Aspect = Aspect.Fill }; borderListviewAtte.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"));

            // With AbsoluteLayoutFlags.All, each Rectangle gives x, y, width and height as
            // fractions of the layout. An x or y of 0 aligns to the left or top edge, and 1 aligns
            // to the right or bottom edge.
            AbsoluteLayout layout = new AbsoluteLayout();

            AbsoluteLayout.SetLayoutBounds(labelTitle, new Rectangle(0.5, 0.093, .8, .2));

            // A y of -0.05 places the logo partly above the top edge.
            AbsoluteLayout.SetLayoutBounds(iconSchool, new Rectangle(0.5, -0.05, .2, .2));

            // Each border image shares its control's bounds, so it draws as a frame behind that
            // control.
            AbsoluteLayout.SetLayoutBounds(borderMonth, new Rectangle(0.02, 0.37, .46, .095));
            AbsoluteLayout.SetLayoutBounds(btntodaysDate, new Rectangle(0.02, 0.37, .46, .095));

            // An x of 1 with width .49 puts the month picker flush right, on the same row (y .25)
            // as the subject picker on the left.
            AbsoluteLayout.SetLayoutBounds(borderCal, new Rectangle(1, 0.25, .49, .095));
            AbsoluteLayout.SetLayoutBounds(monthPicker, new Rectangle(1, 0.25, .49, .095));

            AbsoluteLayout.SetLayoutBounds(borderSubject, new Rectangle(0.02, 0.25, .46, .095));
            AbsoluteLayout.SetLayoutBounds(subjectPicker, new Rectangle(0.02, 0.25, .46, .095));

            // Both lists take the same area, and their IsVisible values decide which one shows.
            AbsoluteLayout.SetLayoutBounds(listViewStudent, new Rectangle(0.55, 0.82, .99, .34));
            AbsoluteLayout.SetLayoutBounds(listViewStudentAtte, new Rectangle(0.55, 0.82, .99, .34));

            AbsoluteLayout.SetLayoutBounds(borderListview, new Rectangle(0.5, 0.83, .999, .44));


            AbsoluteLayout.SetLayoutFlags(iconSchool, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(labelTitle, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(btntodaysDate, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(borderListview, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(borderCal, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(borderMonth, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(monthPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(borderSubject, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(subjectPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(listViewStudent, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(listViewStudentAtte, AbsoluteLayoutFlags.All);

            // Children draw in the order they are added, so each border image goes in before the
            // control it frames and stays underneath it.
            layout.Children.Add(iconSchool);
            layout.Children.Add(labelTitle);
            layout.Children.Add(borderMonth);
            layout.Children.Add(btntodaysDate);
            layout.Children.Add(borderCal);
            layout.Children.Add(borderSubject);
            layout.Children.Add(monthPicker);
            layout.Children.Add(subjectPicker);
            layout.Children.Add(borderListview);
            layout.Children.Add(listViewStudent);
            layout.Children.Add(listViewStudentAtte);

            // HasUnevenRows lets each attendance row take its own height from the Auto row in
            // UserCell1.
            listViewStudentAtte.HasUnevenRows = true;
            listViewStudentAtte.VerticalOptions = LayoutOptions.FillAndExpand;
            listViewStudentAtte.IsVisible = false;


            listViewStudent.IsVisible = false;
            listViewStudent.HasUnevenRows = true;
            listViewStudent.VerticalOptions = LayoutOptions.FillAndExpand;


            var backButton = new Image { Aspect = Aspect.Fill }; backButton.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"));
            var backTapped = new TapGestureRecognizer();

            backTapped.Tapped += (s, e) =>
            {
                // Tapping the back image pushes a new Dashboard modally with the stored
                // identifiers, rather than popping this page.
                Navigation.PushModalAsync(new Dashboard("Parent", mobileNo, _school_id, _studentId, _schoolLogo, ""));
            };

            backButton.GestureRecognizers.Add(backTapped);
            AbsoluteLayout.SetLayoutBounds(backButton, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(backButton, AbsoluteLayoutFlags.All);
            layout.Children.Add(backButton);
            Content = layout;
        }

        /// <summary>
        /// Adapts OnAppearing to an event handler signature so it can be attached to the popup's
        /// Disappearing event.
        /// </summary>
        private void MyOnAppearing(object sender, EventArgs e)
        {
            this.OnAppearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // If either popup flag is set, both flags are cleared and the top popup is popped;
            // otherwise the dashboard is pushed modally.
            if (StudAttenShowPop.popUpOpenFlag == true || StudentCalanderPopUp.popupstatus == true)
            {
                StudentCalanderPopUp.popupstatus = false;
                StudAttenShowPop.popUpOpenFlag = false;
                Navigation.PopPopupAsync(true);
            }
            else
            {
                Navigation.PushModalAsync(new Dashboard("Parent", mobileNo, Convert.ToInt32(school_id), studentId, schoolLogo, ""));
            }
            // Returning true tells Xamarin.Forms the press was handled, so the platform's default
            // back navigation does not run.
            return true;
        }

        /// <summary>
        /// Clears the page content and drops references to the pickers, lists and fetched data when
        /// the page leaves the screen, then requests a garbage collection.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.Content = null;
            dynJsonMonthYear = null;
            dynJsonStudAttendence = null;
            calendar = null;
            btntodaysDate = null;
            listViewStudent = null;
            listViewStudentAtte = null;
            dynJsonStudent = null;
            monthPicker = null;
            subjectPicker = null;
            System.GC.Collect();
        }
    }
}
