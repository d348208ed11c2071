/*
 * Shows a parent one student's attendance. The constructor fetches the student's month list and
 * holidays, fills a month picker, lists today's attendance status and lays every view out
 * proportionally in one AbsoluteLayout. Picking a month reloads the list from the student's
 * details. Each row's button sends "OpenPage" through MessagingCenter to the openPage action,
 * which opens a StudAttenShowPop for that student and the chosen month. Tapping the date button
 * opens StudentCalanderPopUp; when it closes, OnAppearing runs again and reloads the day's status
 * if TeacherAttendanceEdit.flag is 2. State is shared with other pages through static fields:
 * monthcount here, the holiday list and standard id on TeacherAttendanceTake, the edit flag, and
 * the popups' open flags.
 */
using SelleBex.NetOps;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentAttendance : ContentPage
    {
        private string mobileNo = string.Empty;
        private string date = string.Empty;
        private string status ="";
        private string MonthYear =string.Empty;
        /// <summary>
        /// Static, so whichever page last changed its picker sets the value every reader sees; it
        /// holds 1 to 12 from the picked month's abbreviation.
        /// </summary>
        public static int monthcount;
        private string schoolLogo = string.Empty;
        /// <summary>
        /// The same school id as school_id2, kept as text; openPage converts it back to int for the
        /// popup.
        /// </summary>
        private string school_id = string.Empty;
        private int studentId;
        private int school_id2;
        private dynamic dynJsonMonthYear;
        private dynamic dynJsonStudAttendence;
        private Calendar calendar;
        /// <summary>
        /// Its text is the selected date in dd-MMM-yyyy form and is the date the status fetches
        /// send; the calendar popup is handed the button itself.
        /// </summary>
        public Button btntodaysDate;
        private int jsonmonthcount;
        public ListView listViewStudent;
        private dynamic dynJsonStudent;
        private StudAttenShowPop popup;
        private MyPicker monthPicker;
        private Action<UserCell, string> openPage;

        public StudentAttendance(string _mobileNo, int _studentId, int _school_id, string _schoolLogo)
        {
            studentId = _studentId;
            this.mobileNo = _mobileNo;
            // The school id is also kept as an int in school_id2, which is what the calendar popup
            // receives.
            school_id = _school_id.ToString();
            school_id2 = _school_id;
            this.schoolLogo = _schoolLogo;

            this.BackgroundImage = "bgblack.png";
            var schoolLogoImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo))
            };

            var label = new Label { Text = "Attendance", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            // Format is a two-digit day, a month abbreviation and a four-digit year, rendered in
            // the current culture; this starts the page on today's status.
            btntodaysDate = new Button { Text = DateTime.Now.ToString("dd-MMM-yyyy"), BackgroundColor = Color.Transparent };

            btntodaysDate.Clicked += btntodaysDate_clicked;

            // Each returned row carries a MonthYear string that becomes one picker item.
            dynJsonMonthYear = NetSync.StudenttempleteMonthFetch(_studentId, _school_id);
            TeacherAttendanceTake.dynJsonHoliday = null;
            TeacherAttendanceTake.dynJsonHoliday = NetSync.StudentHolidayFetch(_studentId);

            if (TeacherAttendanceTake.dynJsonHoliday != null)
            {

                // Only the first holiday's std_ids is kept, because the loop breaks after one row;
                // an empty list leaves standardId as it was.
                foreach (var holiday in TeacherAttendanceTake.dynJsonHoliday)
                {
                    TeacherAttendanceTake.standardId = holiday.std_ids;
                    break;
                }

            }



            monthPicker = new MyPicker();
            monthPicker.BackgroundColor = Color.Transparent;
            monthPicker.Title = "Select Month";
            if (dynJsonMonthYear != null)
            {
                foreach (var monthRow in dynJsonMonthYear)
                {
                    // The field is overwritten on every row, so after the loop it holds the last
                    // row's value; null or empty values are not added to the picker.
                    MonthYear = monthRow.MonthYear;
                    if (!string.IsNullOrEmpty(MonthYear))
                    {
                        monthPicker.Items.Add(MonthYear);
                    }

                }

            }

            // Each row's button sends "OpenPage" with a student id; the attendance popup opens
            // only when no such popup is already flagged open and a month is chosen, else it
            // prompts for a month. OnAppearing subscribes it against this page whenever the page
            // shows.
            openPage = async (sender, arg) =>
            {
                if (!StudAttenShowPop.popUpOpenFlag && monthPicker.SelectedIndex != -1)
                {
                    string month = monthPicker.Items[monthPicker.SelectedIndex];
                    popup = new StudAttenShowPop(Convert.ToInt32(arg), monthPicker.Items[monthPicker.SelectedIndex], "Parent", mobileNo, Convert.ToInt32(school_id), schoolLogo);
                    await Navigation.PushPopupAsync(popup);
                }
                else if (StudAttenShowPop.popUpOpenFlag)
                {

                }
                else
                {
                    await DisplayAlert("Attendance", "Please select a Month ", "Ok");
                }

            };

            monthPicker.SelectedIndexChanged += (sender, args) =>
             {
                 if (monthPicker.SelectedIndex != -1)
                 {
                     string month = monthPicker.Items[monthPicker.SelectedIndex];

                     // An item such as "Mar" followed by a space and the year splits into "Mar"
                     // and the year, and the chain below turns "Mar" into 3.
                     var splitted_date = month.Split(new char[] { ' ' });
                     // The match is exact and case-sensitive; a first word outside Jan through Dec
                     // leaves monthcount at its previous value.
                     if (splitted_date[0] == "Jan")
                     {
                         monthcount = 1;
                     }
                     else if (splitted_date[0] == "Feb")
                     {
                         monthcount = 2;
                     }
                     else if (splitted_date[0] == "Mar")
                     {
                         monthcount = 3;
                     }
                     else if (splitted_date[0] == "Apr")
                     {
                         monthcount = 4;
                     }
                     else if (splitted_date[0] == "May")
                     {
                         monthcount = 5;
                     }
                     else if (splitted_date[0] == "Jun")
                     {
                         monthcount = 6;
                     }
                     else if (splitted_date[0] == "Jul")
                     {
                         monthcount = 7;
                     }
                     else if (splitted_date[0] == "Aug")
                     {
                         monthcount = 8;
                     }
                     else if (splitted_date[0] == "Sep")
                     {
                         monthcount = 9;
                     }
                     else if (splitted_date[0] == "Oct")
                     {
                         monthcount = 10;
                     }
                     else if (splitted_date[0] == "Nov")
                     {
                         monthcount = 11;
                     }
                     else if (splitted_date[0] == "Dec")
                     {
                         monthcount = 12;
                     }
                 }

                 // This reload runs on any index change, including a reset to -1, and asks for the
                 // student's details by id alone. The handler reads the listViewStudent field only
                 // when it fires, after the field has been assigned further down.
                 dynJsonStudent = NetSync.GetStudDetails(studentId);
                 StudListPopUp.StudentList monthStudentList = new StudListPopUp.StudentList(dynJsonStudent);
                 listViewStudent.ItemsSource = monthStudentList;
                 listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
             };
            // The opening list shows the status for the date on the button, which is today's date
            // at this point.
            dynJsonStudent = null;
            dynJsonStudAttendence = NetSync.StudentAttendanceStatus(btntodaysDate.Text, studentId);
            StudListPopUp.StudentList studentList = new StudListPopUp.StudentList(dynJsonStudAttendence);

            // Created after the picker handler above, which refers to this field rather than to a
            // value captured at that moment.
            listViewStudent = new ListView
            {
                ItemsSource = null,
                BackgroundColor = Color.Transparent

            };
            listViewStudent.ItemsSource = studentList;
            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));


            var imageCenterLine = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };
            var imageFirstLine = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };

            var imageSecondLine = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };

            AbsoluteLayout absLayout = new AbsoluteLayout();

            // With AbsoluteLayoutFlags.All, all four values are proportional. For example, 0.5 and
            // 0.2 centre the logo at a fifth of the page's width, and the y of -0.05 pushes it
            // partly above the top.
            absLayout.Children.Add(schoolLogoImage, new Rectangle(0.5, -0.05, 0.2, 0.2), AbsoluteLayoutFlags.All);
            // The image and the button share one rectangle; the image is added first, so it is
            // drawn beneath the button as its backdrop.
            absLayout.Children.Add(imageFirstLine, new Rectangle(0.02, 0.30, 0.46, 0.095), AbsoluteLayoutFlags.All);

            absLayout.Children.Add(btntodaysDate, new Rectangle(0.02, 0.30, 0.46, 0.095), AbsoluteLayoutFlags.All);
            absLayout.Children.Add(label, new Rectangle(0.5, 0.093, 0.8, 0.2), AbsoluteLayoutFlags.All);
            // Same pairing as above: this image sits under the month picker, which shares its
            // rectangle.
            absLayout.Children.Add(imageSecondLine, new Rectangle(1, 0.30, 0.49, 0.095), AbsoluteLayoutFlags.All);
            absLayout.Children.Add(monthPicker, new Rectangle(1, 0.30, 0.49, 0.095), AbsoluteLayoutFlags.All);
            // This image is added just before the list, so it is drawn as a tall backdrop behind
            // the rows.
            absLayout.Children.Add(imageCenterLine, new Rectangle(0.5, 0.83, 0.999, 0.44), AbsoluteLayoutFlags.All);
            absLayout.Children.Add(listViewStudent, new Rectangle(0.55, 0.82, 0.99, 0.34), AbsoluteLayoutFlags.All);

            listViewStudent.HasUnevenRows = true;

            listViewStudent.VerticalOptions = LayoutOptions.FillAndExpand;

            var addData = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
            };
            var tapGestureRecognizerAdd = new TapGestureRecognizer();

            tapGestureRecognizerAdd.Tapped += (s, e) =>
            {

                // Back pops this page, back to the Dashboard that opened it.
                this.Navigation.PopModalAsync();
            };
            addData.GestureRecognizers.Add(tapGestureRecognizerAdd);

            // addData is added below with Children.Add(view), which takes its bounds and flags
            // from these attached properties.
            AbsoluteLayout.SetLayoutBounds(addData, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(addData, AbsoluteLayoutFlags.All);
            // Children.Add above already set these flags to All; setting them again changes
            // nothing.
            AbsoluteLayout.SetLayoutFlags(schoolLogoImage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imageFirstLine, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(btntodaysDate, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imageSecondLine, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(imageSecondLine, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(monthPicker, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutFlags(listViewStudent, AbsoluteLayoutFlags.All);

            absLayout.Children.Add(addData);

            Content = absLayout;
        }

        private async void btntodaysDate_clicked(object sender, EventArgs e)
        {
            // The flag is set to 1 before the calendar opens, so OnAppearing reloads the list only
            // if it reads 2 by the time it runs.
            TeacherAttendanceEdit.flag = 1;
            var calanderPopUp = new StudentCalanderPopUp(btntodaysDate, TeacherAttendanceEdit.flag, "Parent", mobileNo, school_id2, schoolLogo, "", studentId);
            // This hooks the page's refresh to the popup's Disappearing event, so OnAppearing runs
            // when the calendar closes.
            calanderPopUp.Disappearing += MyOnAppearing;
            await Navigation.PushPopupAsync(calanderPopUp);
        }

        void MyOnAppearing(object sender, System.EventArgs e)
        {
           // Runs the page's own OnAppearing logic (resubscribe and a conditional reload) when
           // called from the popup's Disappearing event.
           OnAppearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Unsubscribing first keeps one registration, since OnAppearing also runs after every
            // calendar popup. Otherwise each extra subscription would make one row click run
            // openPage again.
            MessagingCenter.Unsubscribe<UserCell, string>(this, "OpenPage");
            MessagingCenter.Subscribe(this, "OpenPage", openPage);
            if(TeacherAttendanceEdit.flag == 2){

                // The reload uses the button's current text, the same button that was handed to
                // the calendar popup.
                dynJsonStudent = NetSync.StudentAttendanceStatus(btntodaysDate.Text, studentId);
                StudListPopUp.StudentList studentList = new StudListPopUp.StudentList(dynJsonStudent);
                listViewStudent.ItemsSource = studentList;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            }
        }

        /// <summary>
        /// Returning true always consumes the hardware back press. An open attendance or calendar
        /// popup is closed first, and both flags are reset; otherwise the page is popped back to
        /// the dashboard that opened it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            if (StudAttenShowPop.popUpOpenFlag || StudentCalanderPopUp.popupstatus)
            {
                StudentCalanderPopUp.popupstatus = false;
                StudAttenShowPop.popUpOpenFlag = false;
                Navigation.PopPopupAsync(true);

            }
            else
            {
                Navigation.PopModalAsync();
            }



            return true;

        }

        /// <summary>
        /// Row template: the name bound to student_name fills the left of two equal star columns,
        /// and a button whose text comes from ImagePath fills the right.
        /// </summary>
        public class UserCell : ViewCell
        {
            public UserCell()
            {

                var Name = new Label()
                {
                    TextColor = Color.White,
                };


                Name.SetBinding(Label.TextProperty, "student_name");



                var buttonShow = new Button
                {
                    Text = "Show Details1",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BorderColor = Color.Blue,
                    BorderRadius = 6,
                    TextColor = Color.White
                };

                // This binding replaces the button's initial text once the row gets its item.
                buttonShow.SetBinding(Button.TextProperty, "ImagePath");
                // "." binds the whole row item, so the click handler can read the id of the row
                // that was tapped.
                buttonShow.SetBinding(Button.CommandParameterProperty, ".");

                buttonShow.Clicked += (sender, e ) =>

                {
                    var button = ((Button) sender).CommandParameter as StudListPopUp.Student;

                    // The cell is the sender, so the subscription that StudentAttendance makes for
                    // UserCell senders receives the row's Student_id as the argument.
                    MessagingCenter.Send(this, "OpenPage", button.Student_id);

                };


                View = new Grid()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = {
                        new ColumnDefinition{ Width= new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width= new GridLength(1,GridUnitType.Star)}
                    },

                    RowDefinitions = {
                        new RowDefinition{Height=GridLength.Auto}
                    },
                    Children =
                    {
                       {Name,0,0 },
                        { buttonShow,1,0}
                    }
                };
            }

        }


        /// <summary>
        /// Leaving the page drops its replies, and the page stops answering "OpenPage", which the
        /// rows of a later attendance page send. The content and the views are kept, so the page
        /// is whole, and answers its rows again, when it shows again.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<UserCell, string>(this, "OpenPage");
            this.dynJsonMonthYear = null;
            this.dynJsonStudAttendence = null;
            this.dynJsonStudent = null;
            GC.Collect();
        }
    }
}

/// <summary>
/// On a binding-context change, selects the first item whose text equals the picker's Title. A
/// Title such as "Select Month" that matches no item leaves SelectedIndex unchanged; a match that
/// changes it raises SelectedIndexChanged.
/// </summary>
public class MyPicker : Picker
{
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (var item in Items)
        {
            if (item.Equals(Title))
            {
                SelectedIndex = Items.IndexOf(item);
                break;
            }
        }
    }
}
