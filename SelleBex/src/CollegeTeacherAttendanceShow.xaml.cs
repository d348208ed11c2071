/*
 * Builds a page in code on which a teacher picks class, specialization, subject, division, time,
 * date and month, then views attendance as lists. The constructor fetches classes and divisions
 * once. A class pick fills the specialization, division and month pickers. A specialization pick
 * fills the subjects and decides whether a division is needed. The Show image runs showstudents,
 * which either lists the class's students for a picked month or looks up attendance at the picked
 * date and time. Each student row sends "OpenPage", and the handler subscribed in OnAppearing
 * loads that student's records into a second list laid over the first.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Linq;
using SelleBex;
using SelleBex.NetOps;
using System.Globalization;

using PCLStorage;
using Plugin.Permissions.Abstractions;

using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;

using Plugin.Settings.Abstractions;
using Plugin.Connectivity.Abstractions;
using XamForms.Controls;


namespace SelleBex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollegeTeacherAttendanceShow : ContentPage
	{
		/// <summary>
		/// Sent with the class fetch, the holiday fetch and the student-list fetch, and handed on
		/// to the dashboard and the calendar popup.
		/// </summary>
		private string mobileNo = string.Empty;
		private string schoolLogo = string.Empty;
		/// <summary>
		/// Static, so their values outlive this page and are shared by every instance. showstudents
		/// and the date button set standardId. showstudents sets subId, divisionId and specId, and
		/// the "OpenPage" handler reads subId. schoolid copies the school id for the specialization
		/// and subject fetches.
		/// </summary>
		public static int divisionId, standardId, specId, subId, schoolid;
		private int school_id;

		/// <summary>
		/// Each picker holds display strings only. The ids behind the class, division,
		/// specialization and subject pickers are looked up in the name-to-id dictionaries below by
		/// the selected text.
		/// </summary>
		private MyPicker classPicker, divisionPicker, SpecializationPicker, SubjectPicker;
		private MyPicker TimehourPicker, TimeminutePicker;
		/// <summary>
		/// Set only in the time branch of showstudents, from hourpair and minutepair. Joined, they
		/// make the time string sent to the attendance check.
		/// </summary>
		public static string hourvalue, minutevalue;

		/// <summary>
		/// Replies from NetSync are read as dynamic objects, so each field name such as standard or
		/// MonthYear is resolved at run time, not checked when the code is built.
		/// </summary>
		private dynamic dynJsonStudent,dynJsonStudentAtt,dynJsonMonthYear;
		private dynamic dynJsonClass;
		public static object dynJsonStudAttendence = null;

		/// <summary>
		/// Both lists get the same bounds. The attendance list is added after the student list, so
		/// when both are visible it covers the student list.
		/// </summary>
		public Xamarin.Forms.ListView listViewStudent,listViewStudentAtte;
		private StudAttenShowPop popup;
        public Xamarin.Forms.Button btntodaysDate;
		private Entry todaysDate;
		private dynamic dynJsonDiv,dynJsonSpecialization, dynJsonSubject;
		public static string date=string.Empty,status="";
		/// <summary>
		/// showstudents sets monthcount to 1 through 12 from the picked month's abbreviation, and
		/// the value stays after the call.
		/// </summary>
		public static int monthcount = 0,jsonmonthcount=0;
		MyPicker monthPicker;
		/// <summary>
		/// Built in the constructor, then subscribed and unsubscribed by OnAppearing and
		/// OnDisappearing, so it can be attached again each time the page shows.
		/// </summary>
		private Action<UserCell, string> openPage;

		string MonthYear = string.Empty;
		string standard = string.Empty;
		string standard_id = string.Empty;
		/// <summary>
		/// Filled once in the constructor from the class reply. Add throws on a repeated class
		/// name, and Convert.ToInt16 throws on an id outside the short range.
		/// </summary>
		private Dictionary<string, short> nameToId = new Dictionary<string, short>();

		/// <summary>
		/// Cleared and refilled on every class pick with only the divisions whose standard_id
		/// matches the picked class.
		/// </summary>
		private Dictionary<string, short> divisionNameToId = new System.Collections.Generic.Dictionary<string,short>();

		/// <summary>
		/// Holds only real specializations. The "No Specialization" item added to the picker has no
		/// entry here, which is why both handlers test for that text before any lookup.
		/// </summary>
		private Dictionary<string, short> specializationNameToId = new System.Collections.Generic.Dictionary<string, short>();

		/// <summary>
		/// Keys are subject short forms, with the subject id appended in brackets when a short form
		/// repeats, so every key is distinct.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, short> subjectNameToId = new System.Collections.Generic.Dictionary<string,short>();
		public string specialization,specialization_id;
		public string subject,subject_id;

		/// <summary>
		/// hourpair maps "0" to "23" to themselves. minutepair maps "00" to "59" to ":00" to ":59".
		/// An hour of "9" and a minute of "05" give the time "9:05".
		/// </summary>
		Dictionary<string, string> hourpair = new Dictionary<string, string>();
		Dictionary<string, string> minutepair = new Dictionary<string, string>();
		/// <summary>
		/// Each border image sits under its list at slightly larger bounds and is shown and hidden
		/// together with it.
		/// </summary>
		private Image borderListview,borderListviewAtte;
		private Label lblAll1stHalf;
		private Image borderdivisionPicker;
		public static CalanderPopUp popuppage;

		/// <summary>
		/// Static. showstudents moves its StartDate to the first day of the picked month on each
		/// month-based show.
		/// </summary>
		public static XamForms.Controls.Calendar calendar;


		/// <summary>
		/// All construction work is done by CollegeTeacherAttendanceShow1, and the constructor adds
		/// nothing of its own.
		/// </summary>
		public CollegeTeacherAttendanceShow(string _mobileNo,int _school_id,string _schoolLogo)
		{
			CollegeTeacherAttendanceShow1(_mobileNo, _school_id, _schoolLogo);
		}

		/// <summary>
		/// Stores the arguments, fetches classes, divisions and holidays, builds every control,
		/// positions them on one AbsoluteLayout and sets it as the page content. Each reply is
		/// enumerated straight away, so a failed or empty fetch shows here as empty or unusable
		/// pickers.
		/// </summary>
		public void CollegeTeacherAttendanceShow1(string _mobileNo, int _school_id, string _schoolLogo)
		{
			this.mobileNo = _mobileNo;
			school_id = _school_id;
			schoolid = _school_id;
			schoolLogo = _schoolLogo;

            this.BackgroundImage = "tea_bg.png";
            var logo = new Image { Aspect = Aspect.AspectFit};
            
            // The logo address is the server root joined directly to the logo path string, with no
            // separator added.
            logo.Source = ImageSource.FromUri(new System.Uri(Constants.SERVER_URL + _schoolLogo));

            //class
            dynJsonClass = NetSync.FetchClasses(_mobileNo, _school_id.ToString());
            classPicker = new MyPicker()
            {
                BackgroundColor = Color.Transparent
            };

            classPicker.Title = "Select Class";

            // Classes appear in reply order, and the picked text is the key used for lookups, so
            // display names must be unique.
            foreach (var item in dynJsonClass)
            {
                standard = item.standard;
                standard_id = item.standard_id;
                {
                    classPicker.Items.Add(standard);
                    nameToId.Add(standard, System.Convert.ToInt16(standard_id));
                }
            }
            classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged;

            //Divion
            dynJsonDiv = NetSync.FetchDivision(_mobileNo, _school_id.ToString());
            divisionPicker = new MyPicker()
            {
                BackgroundColor = Color.Transparent
            };
            divisionPicker.Title = "Select Division";
            divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;
            //Specialization
            SpecializationPicker = new MyPicker()
            {
                BackgroundColor = Color.Transparent
            };
            SpecializationPicker.Title = "Select Specialization";
            SpecializationPicker.SelectedIndexChanged += SpecializationPicker_SelectedIndexChanged;
            //Subject
            SubjectPicker = new MyPicker()
            {
                BackgroundColor = Color.Transparent
            };
            SubjectPicker.Title = "Select Subject";
            // Hour keys are unpadded, so "0" to "23" appear in order and the value stored equals
            // the key.
            for (int i = 0; i < 24; i++)
            {
                hourpair.Add(i + "", i + "");
               
            }
            TimehourPicker = new MyPicker()
            {
                BackgroundColor = Color.Transparent
            };
            TimehourPicker.Title = "Select Hour";
            foreach (var item in hourpair.Keys)
            {
                TimehourPicker.Items.Add(item);
            }
            // Minutes below 10 get a leading zero in both key and value. For example, 5 becomes
            // key "05" and value ":05", while 42 becomes key "42" and value ":42".
            for (int i = 0; i < 60; i++)
            {
                if (i < 10)
                {
                    minutepair.Add("0" + i, ":0" + i);
                }
                else
                {
                    minutepair.Add(i+"", ":" + i);
                }

            }
            TimeminutePicker = new MyPicker()
            {
                BackgroundColor = Color.Transparent
            };
            TimeminutePicker.Title = "Select Minutes";
            foreach (var item in minutepair.Keys)
            {
                TimeminutePicker.Items.Add(item);
            }

            // The button's text is the date sent to every showstudents fetch and check. It is
            // formatted with the current culture's month abbreviations, so the string sent varies
            // with the device language.
            btntodaysDate = new Button()
            {
                BackgroundColor = Color.Transparent,
                Text = DateTime.Now.ToString("dd-MMM-yyyy")
            };
            btntodaysDate.Clicked += btntodaysDate_clicked;

            todaysDate = new Entry()
            {
                Text = DateTime.Now.ToString("dd-MMM-yyyy")
            };
            //Month
            monthPicker = new MyPicker()
            {
                BackgroundColor = Color.Transparent
            };

            monthPicker.Title = "Select Month";
            monthPicker.SelectedIndexChanged += monthPicker_SelectedIndexChanged;


            //------------------------------------------------------Calendar--------------------------


            calendar = new XamForms.Controls.Calendar()
            {
                MinDate = DateTime.Now.AddMonths(-12),
                MultiSelectDates = true,
                DisableAllDates = false,
                WeekdaysShow = true,
                ShowNumberOfWeek = true,
                ShowNumOfMonths = 1,
                EnableTitleMonthYearView = true,
                SelectedDate = DateTime.Now,
                WeekdaysTextColor = Color.Teal,
                StartDate = System.Convert.ToDateTime("04/01/2017"),
                StartDay = DayOfWeek.Sunday,
                SelectedTextColor = Color.Fuchsia
            };
            calendar.DateClicked += (sender, e) => { };

            // The holiday reply is stored on CollegeTeacherAttendanceTake's static field, not on
            // this page.
            CollegeTeacherAttendanceTake.dynJsonHoliday = NetSync.HolidayFetch(_mobileNo);

            // The student list starts with no source and hidden. showstudents gives it rows and
            // makes it visible.
            dynJsonStudent = null;
            listViewStudent = new Xamarin.Forms.ListView()
            {
                BackgroundColor = Color.Transparent,
                ItemsSource = dynJsonStudent,
                ItemTemplate = new DataTemplate(typeof(UserCell)),
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.FromHex("C8C7CC"),
                HasUnevenRows = true,
                RowHeight = -1
            };

            // dynJsonStudentAtt has not been assigned yet, so this list also starts empty. The
            // "OpenPage" handler fills it.
            listViewStudentAtte = new Xamarin.Forms.ListView()
            {
                BackgroundColor = Color.Transparent,
                ItemsSource = dynJsonStudentAtt,
                ItemTemplate = new DataTemplate(typeof(UserCell)),
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.FromHex("C8C7CC"),
                HasUnevenRows = true,
                RowHeight = -1
            };

            // Each row button in UserCell sends "OpenPage" with its Student_id. This handler loads
            // that student's records for the chosen month and subject into the second list, which
            // is laid over the first. OnAppearing subscribes it against this page whenever the
            // page shows, and OnDisappearing removes it.
            openPage = (sender, arg) =>
            {
                // A set popUpOpenFlag makes the handler ignore the message. UserCell clears the
                // flag just before sending, so a row tap normally gets through.
                if (!(StudAttenShowPop.popUpOpenFlag))
                {
                    // The month pick is required because both the month number and the year for
                    // the fetch are taken from its text.
                    if (monthPicker.SelectedIndex != -1)
                    {
                        string monthpick = monthPicker.Items[monthPicker.SelectedIndex];
                        // The pick is split on a space into the abbreviation and the year. A pick
                        // with no space leaves montharray[1] missing, and indexing it throws.
                        string[] montharray = monthpick.Split(' ');
                        // The month and the year both come from the current pick, e.g. "Mar
                        // 2018" sends 3 and 2018.
                        dynJsonStudentAtt = NetSync.StudentAttendanceFetchCollege(Convert.ToInt32(arg), DateTime.ParseExact(montharray[0], "MMM", CultureInfo.InvariantCulture).Month.ToString(), montharray[1], subId.ToString());
                        // ItemClass turns each record into an itemsnew whose date, time and Status
                        // properties match UserCell1's bindings.
                        var StudAttList = new ItemClass(dynJsonStudentAtt);
                        listViewStudentAtte.ItemsSource = StudAttList;
                        // The template is switched to UserCell1 because these rows show date, time
                        // and status columns, not a name and a button.
                        listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                        // Showing the attendance list and its border covers the student list. The
                        // back image hides this top list first.
                        listViewStudentAtte.IsVisible = true;
                        borderListviewAtte.IsVisible = true;
                    }
                    else
                    {
                        DisplayAlert("Attendance", "Please select a Month ", "Ok");
                    }
                   
                }
            };

            Image showbtn = new Image
            {
                Source = Device.OnPlatform(ImageSource.FromFile("button_show.png"),
                                           ImageSource.FromFile("button_show.png"),
                                           ImageSource.FromFile("button_show.png"))
            };
            TapGestureRecognizer gesture_show = new TapGestureRecognizer();
            // The handler calls showstudents without awaiting it, so alerts and fetches inside it
            // run after the tap returns.
            gesture_show.Tapped += (s, e) =>
            {
                showstudents();
            };
            showbtn.GestureRecognizers.Add(gesture_show);
         

            var image_todaysDate = new Image
            {
                Aspect = Aspect.Fill
            };

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order.
            // Only the third looks in an Images folder, and each image below follows the same
            // pattern.
            image_todaysDate.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform

            borderListview = new Image
            {
                Aspect = Aspect.Fill
            };

            borderListview.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform
            borderListviewAtte = new Image
            {
                Aspect = Aspect.Fill
            };

            borderListviewAtte.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform

            var image_Class = new Image
            {
                Aspect = Aspect.Fill
            };

            image_Class.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform

            borderdivisionPicker = new Image
            {
                Aspect = Aspect.Fill
            };

            borderdivisionPicker.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform

            var image_Month = new Image
            {
                Aspect = Aspect.Fill
            };

            image_Month.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform

            var image_Specialization = new Image
            {
                Aspect = Aspect.Fill
            };

            image_Specialization.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform
            var image_Subject = new Image
            {
                Aspect = Aspect.Fill
            };

            image_Subject.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform
            var image_Time = new Image
            {
                Aspect = Aspect.Fill
            };

            image_Time.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform
            var image_Time2 = new Image
            {
                Aspect = Aspect.Fill
            };

            image_Time2.Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("rec.png"),
                                           ImageSource.FromFile("Images/rec.png"));//switchcase of each platform


            // Every child is given AbsoluteLayoutFlags.All, so x, y, width and height are all
            // proportions of the layout. An x of 1 puts a child's right edge at the layout's right
            // edge, and an x of 0.02 puts the left-hand column near the left edge.
            var absLayout = new AbsoluteLayout();

            // A negative proportional y moves the logo partly above the top edge.
            AbsoluteLayout.SetLayoutBounds(logo, new Rectangle(0.5, -0.05, 0.2, 0.2));
            // Each picker shares exact bounds with a rec.png image, which acts as its frame. Rows
            // sit at y 0.17, 0.30, 0.43 and 0.56, so they step by 0.13 of the height.
            AbsoluteLayout.SetLayoutBounds(image_Class, new Rectangle(0.02, 0.17, 0.46, .095));
            AbsoluteLayout.SetLayoutBounds(borderdivisionPicker, new Rectangle(1, 0.17, 0.49, .095));
            AbsoluteLayout.SetLayoutBounds(image_Specialization, new Rectangle(0.02, 0.30, 0.46, .095));
            AbsoluteLayout.SetLayoutBounds(image_Subject, new Rectangle(1, 0.30, 0.49, .095));
            AbsoluteLayout.SetLayoutBounds(image_Time, new Rectangle(0.02, 0.43, 0.46, .095));
            AbsoluteLayout.SetLayoutBounds(image_Time2, new Rectangle(1, 0.43, 0.49, .095));
            AbsoluteLayout.SetLayoutBounds(image_todaysDate, new Rectangle(0.02, 0.56, .46, .095));
            AbsoluteLayout.SetLayoutBounds(image_Month, new Rectangle(1, 0.56, 0.49, .095));
            AbsoluteLayout.SetLayoutBounds(classPicker, new Rectangle(0.02, 0.17, 0.46, .095));
            AbsoluteLayout.SetLayoutBounds(divisionPicker, new Rectangle(1, 0.17, 0.49, .095));
            AbsoluteLayout.SetLayoutBounds(SpecializationPicker, new Rectangle(0.02, 0.30, 0.46, .095));
            AbsoluteLayout.SetLayoutBounds(SubjectPicker, new Rectangle(1, 0.30, 0.49, .095));
            AbsoluteLayout.SetLayoutBounds(TimehourPicker, new Rectangle(0.02, 0.43, 0.46, .095));
            AbsoluteLayout.SetLayoutBounds(TimeminutePicker, new Rectangle(1, 0.43, 0.49, .095));
            AbsoluteLayout.SetLayoutBounds(btntodaysDate, new Rectangle(0.02, 0.56, 0.46, .095));
            AbsoluteLayout.SetLayoutBounds(monthPicker, new Rectangle(1, 0.56, 0.49, .095));
            // The lists and their borders span almost the full width and 0.73 of the height, so
            // when visible they cover the picker rows.
            AbsoluteLayout.SetLayoutBounds(borderListview, new Rectangle(0.5, 0.39, 0.999, 0.73));

            AbsoluteLayout.SetLayoutBounds(borderListviewAtte, new Rectangle(0.5, 0.39, 0.999, 0.73));
            AbsoluteLayout.SetLayoutBounds(listViewStudent, new Rectangle(0.55, 0.38, 0.98, 0.71));
            AbsoluteLayout.SetLayoutBounds(listViewStudentAtte, new Rectangle(0.55, 0.38, 0.98, 0.71));

            AbsoluteLayout.SetLayoutBounds(showbtn, new Rectangle(0.5, 0.75, 0.25, 0.1));


            AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(image_Class, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(borderdivisionPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(image_Specialization, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(image_Subject, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(image_todaysDate, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(image_Month, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(classPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(divisionPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(SpecializationPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(SubjectPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(TimehourPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(TimeminutePicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(btntodaysDate, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(monthPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(borderListview, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(borderListviewAtte, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(listViewStudent, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(listViewStudentAtte, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(showbtn, AbsoluteLayoutFlags.All);

            // Black backgrounds keep the white row text readable. Both lists stay hidden until
            // they are filled.
            listViewStudent.BackgroundColor = Color.Black;
            listViewStudent.IsVisible = false;
            listViewStudentAtte.BackgroundColor = Color.Black;
            listViewStudentAtte.IsVisible = false;
            borderListview.IsVisible = false;
            borderListviewAtte.IsVisible = false;

            // Division is disabled until "No Specialization" is picked, because only that path
            // sends a division id.
            divisionPicker.IsEnabled = false;
            borderdivisionPicker.IsEnabled = false;

            // Children drawn later appear on top. The lists are added after the pickers and the
            // Show image, so a visible list covers them, while the back image is added last and
            // stays reachable.
            absLayout.Children.Add(logo);
            absLayout.Children.Add(image_Class);
            absLayout.Children.Add(borderdivisionPicker);
            absLayout.Children.Add(image_Month);
            absLayout.Children.Add(classPicker);
            absLayout.Children.Add(divisionPicker);
            absLayout.Children.Add(image_Specialization);
            absLayout.Children.Add(SpecializationPicker);
            absLayout.Children.Add(image_Subject);
            absLayout.Children.Add(SubjectPicker);
            absLayout.Children.Add(image_Time);
            absLayout.Children.Add(image_Time2);
            absLayout.Children.Add(TimehourPicker);
            absLayout.Children.Add(TimeminutePicker);
            absLayout.Children.Add(showbtn);
            absLayout.Children.Add(image_todaysDate);
            absLayout.Children.Add(btntodaysDate);
            absLayout.Children.Add(monthPicker);
            absLayout.Children.Add(borderListview);
            absLayout.Children.Add(borderListviewAtte);
            absLayout.Children.Add(listViewStudent);
            absLayout.Children.Add(listViewStudentAtte);

            
            Image backbtn = new Image
            {
                Aspect = Aspect.Fill
            };
            backbtn.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"),
                                           ImageSource.FromFile("backbtn.png"),
                                           ImageSource.FromFile("Images/backbtn.png"));//switchcase of each platform

            TapGestureRecognizer gesture = new TapGestureRecognizer();
            // The back image steps back one level per tap: attendance list, then student list,
            // then the dashboard. Each hidden list loses its source and gets a fresh template, so
            // stale rows do not show on the next fill.
            gesture.Tapped += (s, e) =>
            {
                if (listViewStudentAtte.IsVisible)
                {
                    listViewStudentAtte.IsVisible = false;
                    borderListviewAtte.IsVisible = false;
                    listViewStudentAtte.ItemsSource = null;
                    listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                }
                else if (listViewStudent.IsVisible)
                {
                    listViewStudent.IsVisible = false;
                    borderListview.IsVisible = false;
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                }
                else
                {
                    // A new dashboard is pushed modally on top of this page, and the push is not
                    // awaited.
                    Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
                }
            };
            backbtn.GestureRecognizers.Add(gesture);

            // The back image sits near the top-left corner at 0.075 by 0.05 of the page.
            AbsoluteLayout.SetLayoutBounds(backbtn, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(backbtn, AbsoluteLayoutFlags.All);

            absLayout.Children.Add(backbtn);

            Content = absLayout;
		}

        /// <summary>
        /// On a class pick, rebuilds the specialization and division pickers and the month picker
        /// for that class, and records the class id on CollegeTeacherAttendanceTake. Any exception,
        /// such as a repeated specialization name on Add, is caught and shown as one generic alert,
        /// leaving the pickers partly filled.
        /// </summary>
        private void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (classPicker.SelectedIndex != -1)
                {
                    // Clearing the pickers and their maps first lets a later class pick refill
                    // them without Add throwing on keys already present.
                    divisionPicker.Items.Clear();
                    divisionNameToId.Clear();
                    SpecializationPicker.Items.Clear();
                    specializationNameToId.Clear();
                    string selectedValue = classPicker.Items[classPicker.SelectedIndex];
                    // This local standardId shadows the static field of the same name, so a class
                    // pick alone leaves CollegeTeacherAttendanceShow.standardId unchanged.
                    int standardId = nameToId[selectedValue];
                    CollegeTeacherAttendanceTake.standardId = standardId;
                    // The marker goes in first, so it is always index 0, ahead of the fetched
                    // specializations.
                    SpecializationPicker.Items.Add("No Specialization");
                    dynJsonSpecialization = NetSync.FetchSpecialization(standardId.ToString(),schoolid.ToString());
                    foreach (var itemSpec in dynJsonSpecialization)
                    {
                        specialization = itemSpec.Specialization_name;
                        specialization_id = itemSpec.Specialization_id;
                        SpecializationPicker.Items.Add(specialization);
                        specializationNameToId.Add(specialization, System.Convert.ToInt16(specialization_id));
                    }
                    foreach (var item in dynJsonDiv)
                    {
                        string div = item.division;
                        string div_id = item.division_id;

                        // Each division is kept only when its standard_id string equals the picked
                        // class id as text. For example, class id 7 keeps divisions whose
                        // standard_id is "7".
                        if (item.standard_id == standardId.ToString())
                        {
                            divisionPicker.Items.Add(div);
                            divisionNameToId.Add(div, System.Convert.ToInt16(div_id));
                        }
                    }

                    // Month items come from the server, one per MonthYear value. showstudents and
                    // the "OpenPage" handler expect each one to be an English month abbreviation,
                    // a space and a year.
                    monthPicker.Items.Clear();
                    dynJsonMonthYear = NetSync.templeteMonthFetch(standardId, school_id);
                    foreach (var item in dynJsonMonthYear)
                    {
                        MonthYear = item.MonthYear;
                    
                        monthPicker.Items.Add(MonthYear);
                    }
                }
            }
            catch (Exception)
            {
                DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
            }
        }

        /// <summary>
        /// Refills the subject picker for the picked class and specialization, clears both lists'
        /// sources, and enables the division picker only on the no-specialization path. It reads
        /// the class pick again, which exists because specializations are only added after a class
        /// pick.
        /// </summary>
        private void SpecializationPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SpecializationPicker.SelectedIndex != -1)
            {
                SubjectPicker.Items.Clear();
                subjectNameToId.Clear();
                string selectedValue = classPicker.Items[classPicker.SelectedIndex];
                int standardId = nameToId[selectedValue];
                string specvalue = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
                // The marker text must match the item added in classPicker_SelectedIndexChanged
                // exactly. Changing one without the other sends a specialization name to
                // specializationNameToId, and the lookup throws KeyNotFound.
                if (specvalue == "No Specialization")
                {
                    // The literal "NoSpec" goes in the place of a specialization id.
                    dynJsonSubject = NetSync.FetchSubject(standardId.ToString(), "NoSpec", schoolid.ToString());
                    foreach (var item1 in dynJsonSubject)
                    {
                        subject = item1.Short_form;
                        subject_id = item1.Subject_id;
                        if (subjectNameToId.ContainsKey(subject))
                            subject = subject + " (" + subject_id + ")";
                        SubjectPicker.Items.Add(subject);
                        // Subjects are keyed by short form; a repeated short form is shown with
                        // its subject id in brackets, so each key stays distinct.
                        subjectNameToId.Add(subject, System.Convert.ToInt16(subject_id));
                    }
                    // Resetting the sources drops rows that belonged to the earlier
                    // specialization. The lists' visibility is left as it was.
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                    listViewStudentAtte.ItemsSource = null;
                    listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                    
                    divisionPicker.IsEnabled = true;
                    borderdivisionPicker.IsEnabled = true;
                }
                else
                {
                    {
                        // Only real specializations reach this lookup, because the marker text was
                        // handled in the branch above.
                        int speId = specializationNameToId[specvalue];
                        dynJsonSubject = NetSync.FetchSubject(standardId.ToString(), speId.ToString(), schoolid.ToString());
                        foreach (var item1 in dynJsonSubject)
                        {
                            subject = item1.Short_form;
                            subject_id = item1.Subject_id;
                            // For example, two subjects with short form "ENG" and ids 12 and 15
                            // are listed as "ENG" and "ENG (15)", and each maps to its own id.
                            if (subjectNameToId.ContainsKey(subject))
                                subject = subject + " (" + subject_id + ")";
                            SubjectPicker.Items.Add(subject);
                            subjectNameToId.Add(subject, System.Convert.ToInt16(subject_id));
                        }
                        listViewStudent.ItemsSource = null;
                        listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                        listViewStudentAtte.ItemsSource = null;
                        listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                        
                        // With a specialization picked, the fetches send "NoDiv", so the division
                        // pick is disabled and no longer used.
                        divisionPicker.IsEnabled = false;
                        borderdivisionPicker.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Works in one of two modes, set by whether a month is picked. With a month, it needs
        /// class, specialization and subject, then lists the class's students for the button's
        /// date. Without a month, it also needs hour and minute, checks whether attendance exists
        /// at that date and time, and lists the statuses. Division is also required whenever "No
        /// Specialization" is picked.
        /// </summary>
        public async void showstudents()
        {
            if (monthPicker.SelectedIndex != -1)

            {
                if (classPicker.SelectedIndex != -1 && SpecializationPicker.SelectedIndex != -1 && SubjectPicker.SelectedIndex != -1)
                {

                    var month = monthPicker.Items[monthPicker.SelectedIndex].Split(' ')[0];
                    // The switch accepts only English abbreviations. For example, "Oct" sets 10.
                    // Any other text leaves monthcount as it was, and a value of 0 makes the
                    // DateTime below throw.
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
                    // The calendar starts on the first of the month picked, in the year of the
                    // pick ("Mar 2018" gives 1 March 2018), whatever the culture.
                    calendar.StartDate = new DateTime(Convert.ToInt32(monthPicker.Items[monthPicker.SelectedIndex].Split(' ')[1]), monthcount, 1);
                    if (SpecializationPicker.SelectedIndex == -1)
                    {
                        await DisplayAlert("Select", "Please make a selection", "OK");
                    }
                    else
                    {
                        string selecteditemclass = classPicker.Items[classPicker.SelectedIndex];
                        int StdId = nameToId[selecteditemclass];
                        CollegeTeacherAttendanceShow.standardId = StdId;

                        string selectedsubject = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                        // subId is stored statically here because the "OpenPage" handler sends it
                        // with each student's attendance fetch.
                        CollegeTeacherAttendanceShow.subId = subjectNameToId[selectedsubject];
                        string selectedvalspeci = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
                        if (selectedvalspeci == "No Specialization")
                        {
                            if (divisionPicker.SelectedIndex == -1)
                            {
                                await DisplayAlert("Select", "Please make a selection", "OK");
                                return;
                            }
                            else
                            {
                                string selecteddivision = divisionPicker.Items[divisionPicker.SelectedIndex];
                                int DivId = divisionNameToId[selecteddivision];
                                CollegeTeacherAttendanceShow.divisionId = DivId;
                                // With no division picked, the alert above ends the Show, so the
                                // list below is never built from an earlier or null reply.
                                dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege(mobileNo,CollegeTeacherAttendanceShow.standardId,divisionId.ToString(), btntodaysDate.Text, "NoSpec");
                            }
                        }
                        else
                        {
                            int SpecId = specializationNameToId[selectedvalspeci];
                            CollegeTeacherAttendanceShow.specId = SpecId;

                            // With a specialization, the division argument is the literal "NoDiv"
                            // and the specialization id is sent in the last position.
                            dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege(mobileNo,CollegeTeacherAttendanceShow.standardId,"NoDiv", btntodaysDate.Text, CollegeTeacherAttendanceShow.specId.ToString());
                        }

                        // StudentList wraps the reply for UserCell, which binds student_name and
                        // ImagePath and passes each row's item as a StudListPopUp.Student.
                        var StudList = new StudListPopUp.StudentList(dynJsonStudent);

                        listViewStudent.ItemsSource = StudList;
                        listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                        listViewStudent.IsVisible = true;
                        borderListview.IsVisible = true;
                    }
                }
                else
                {
                    await DisplayAlert("Select", "Please make a selection", "OK");
                }
            }
            else
            {
                // This time-based mode requires hour and minute as well, because the check and the
                // status fetch both take a time string.
                if (classPicker.SelectedIndex != -1 && SpecializationPicker.SelectedIndex != -1 && SubjectPicker.SelectedIndex != -1 && TimehourPicker.SelectedIndex != -1 && TimeminutePicker.SelectedIndex != -1)
                {
                    string selectedvalspeci = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
                    if (selectedvalspeci == "No Specialization")
                    {
                        if (divisionPicker.SelectedIndex == -1)
                        {
                            await DisplayAlert("Select", "Please make a selection", "OK");
                        }
                        else
                        {
                            string selecteditemclass = classPicker.Items[classPicker.SelectedIndex];
                            int StdId = nameToId[selecteditemclass];
                            CollegeTeacherAttendanceShow.standardId = StdId;

                            string selectedsubject = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                            CollegeTeacherAttendanceShow.subId = subjectNameToId[selectedsubject];


                            string selectedhour = TimehourPicker.Items[TimehourPicker.SelectedIndex];
                            hourvalue = hourpair[selectedhour];

                            string selectedminute = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                            minutevalue = minutepair[selectedminute];
                            // The hour and minute values are joined without padding the hour. For
                            // example, "9" and ":05" give "9:05", and "14" and ":30" give "14:30".
                            string time = string.Concat(hourvalue.ToString(), minutevalue.ToString());

                            string selecteddivision = divisionPicker.Items[divisionPicker.SelectedIndex];
                            int DivId = divisionNameToId[selecteddivision];
                            CollegeTeacherAttendanceShow.divisionId = DivId;
                            // The check is awaited, and a reply containing "OK" is treated as no
                            // attendance recorded for that date and time. Both lists then lose
                            // their rows, and nothing is fetched.
                            if ((await NetSync.checkAtteAllreadycollege(btntodaysDate.Text, CollegeTeacherAttendanceShow.standardId, CollegeTeacherAttendanceShow.divisionId.ToString(), "NoSpec", CollegeTeacherAttendanceShow.subId.ToString(), time)).Contains("OK"))
                            {
                                await DisplayAlert("", "Attendance not taken for the selected date", "OK");
                                listViewStudent.ItemsSource = null;
                                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                                listViewStudentAtte.ItemsSource = null;
                                listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                            }
                            else
                            {
                                // Otherwise the statuses are fetched with the same date, class,
                                // division, subject and time, and shown in the student list.
                                dynJsonStudent = NetSync.AttendanceStatusCollege(btntodaysDate.Text, CollegeTeacherAttendanceShow.standardId, CollegeTeacherAttendanceShow.divisionId.ToString(), "NoSpec", CollegeTeacherAttendanceShow.subId.ToString(), time);


                                var StudList = new StudListPopUp.StudentList(dynJsonStudent);
                                listViewStudent.ItemsSource = StudList;
                                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                                listViewStudent.IsVisible = true;
                                borderListview.IsVisible = true;
                            }
                        }
                    }
                    else
                    {
                        // With a specialization, no division is needed. The check and the fetch
                        // send "NoDiv" and the specialization id in its place.
                        string selecteditemclass = classPicker.Items[classPicker.SelectedIndex];
                        int StdId = nameToId[selecteditemclass];
                        CollegeTeacherAttendanceShow.standardId = StdId;

                        string selectedsubject = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                        CollegeTeacherAttendanceShow.subId = subjectNameToId[selectedsubject];

                        string selectedhour = TimehourPicker.Items[TimehourPicker.SelectedIndex];
                        hourvalue = hourpair[selectedhour];

                        string selectedminute = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                        minutevalue = minutepair[selectedminute];
                        string time = string.Concat(hourvalue.ToString(), minutevalue.ToString());
                        int SpecId = specializationNameToId[selectedvalspeci];
                        CollegeTeacherAttendanceShow.specId = SpecId;

                        if ((await NetSync.checkAtteAllreadycollege(btntodaysDate.Text, CollegeTeacherAttendanceShow.standardId, "NoDiv", CollegeTeacherAttendanceShow.specId.ToString(), CollegeTeacherAttendanceShow.subId.ToString(), time)).Contains("OK"))
                        {
                            await DisplayAlert("", "Attendance not taken for the selected date", "OK");
                            listViewStudent.ItemsSource = null;
                            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                            listViewStudentAtte.ItemsSource = null;
                            listViewStudentAtte.ItemTemplate = new DataTemplate(typeof(UserCell1));
                        }
                        else
                        {
                            dynJsonStudent = NetSync.AttendanceStatusCollege(btntodaysDate.Text, CollegeTeacherAttendanceShow.standardId, "NoDiv", CollegeTeacherAttendanceShow.specId.ToString(), CollegeTeacherAttendanceShow.subId.ToString(), time);


                            var StudList = new StudListPopUp.StudentList(dynJsonStudent);
                            listViewStudent.ItemsSource = StudList;
                            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                            listViewStudent.IsVisible = true;
                            borderListview.IsVisible = true;
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Select", "Please make a selection", "OK");
                }
            }
        }


        async void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        private void monthPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the calendar popup, passing it the date button, the user's ids and the mode
        /// "Show". A class must be picked first: with none, indexing Items with -1 throws, and the
        /// catch shows the generic alert.
        /// </summary>
        async void btntodaysDate_clicked(object sender, EventArgs e)
        {
            try
            {
                string selecteditemclass = classPicker.Items[classPicker.SelectedIndex];
                int StdId = nameToId[selecteditemclass];
                CollegeTeacherAttendanceShow.standardId = StdId;
                // The class id is written to the static fields of both this page and
                // CollegeTeacherAttendanceTake before the popup opens.
                CollegeTeacherAttendanceTake.standardId = CollegeTeacherAttendanceShow.standardId;
                // TeacherAttendanceEdit.flag is set to 1 here and passed to the popup.
                // OnBackButtonPressed sets it back to 0 when leaving for the dashboard.
                TeacherAttendanceEdit.flag = 1;
                CalanderPopUp calanderPopUp = new CalanderPopUp(btntodaysDate, TeacherAttendanceEdit.flag, mobileNo, school_id, schoolLogo, "Show");

                // When the popup closes, OnAppearing is run again on this page. It only renews the
                // rows' subscription.
                calanderPopUp.Disappearing += MyOnAppearing;
                // The popup is pushed with animation and awaited, so an error raised during the
                // push reaches the catch below.
                await this.Navigation.PushPopupAsync(calanderPopUp, true);
            }
            catch (Exception)
            {
                DisplayAlert("Assignment", Constants.exceptionMessge, "OK");
            }
        }
        /// <summary>
        /// Adapts the popup's Disappearing event signature so that it can call OnAppearing.
        /// </summary>
        void MyOnAppearing(object sender, EventArgs e)
        {
            this.OnAppearing();
        }

    /// <summary>
    /// Runs on each appearance and each time the calendar popup closes. Unsubscribing first keeps
    /// at most one "OpenPage" subscription however often it runs. The sender type comes from
    /// openPage's type, so only messages sent by UserCell reach the handler.
    /// </summary>
    protected async override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Unsubscribe<UserCell, string>(this, "OpenPage");
            MessagingCenter.Subscribe(this, "OpenPage", openPage);
        }
        /// <summary>
        /// Always returns true, so the system never pops the page itself. An open popup is closed
        /// first, with both popup flags cleared before the pop. Next, a visible student list is
        /// hidden and emptied. Otherwise the dashboard is pushed and the edit flag reset.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (CalanderPopUp.popupstatus || StudAttenShowPop.popUpOpenFlag)
            {
                StudAttenShowPop.popUpOpenFlag = false;
                CalanderPopUp.popupstatus = false;
                // The pop is not awaited, so the back press returns at once.
                this.Navigation.PopPopupAsync();
            }
            else if (listViewStudent.IsVisible)
            {
                listViewStudent.IsVisible = false;
                borderListview.IsVisible = false;
                listViewStudent.ItemsSource = null;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            }
            else
            {
                Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));

                TeacherAttendanceEdit.flag = 0;
            }
            return true;
        }
        /// <summary>
        /// Every time the page disappears, its replies are released and it stops answering
        /// "OpenPage", which the rows of a later attendance page send. The content, pickers and
        /// lists are kept, so the page is whole, and answers its rows again, when it shows again.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<UserCell, string>(this, "OpenPage");
            // popuppage is static, so clearing it affects every instance of this page.
            popuppage = null;
            todaysDate = null;
            dynJsonStudent = null;
            dynJsonClass = null;
            dynJsonStudAttendence = null;
            dynJsonMonthYear = null;
            popup = null;

            // A collection is forced right after the replies and popup references are dropped.
            GC.Collect();
        }

      /// <summary>
      /// Row template for the student list. It shows the bound student_name beside a button whose
      /// text is bound to ImagePath, which replaces the initial "Show Details1". A click clears the
      /// popup flag and sends the row's Student_id as "OpenPage" from this cell.
      /// </summary>
      public class UserCell : ViewCell
    {
        public UserCell()
        {
            Label InnerText = new Label();
            InnerText.SetBinding(Label.TextProperty, "student_name");
            InnerText.TextColor = Color.White;
            Button button = new Button
            {
                Text = "Show Details1",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BorderColor = Color.Blue,
                BorderRadius = 6,
                TextColor = Color.White,
                Margin = new Thickness(0, 0, 10, 0)
            };
            button.SetBinding(Button.TextProperty, "ImagePath");
            button.SetBinding(Button.CommandParameterProperty, ".");
            button.Clicked += (sender, e) =>
            {
                StudAttenShowPop.popUpOpenFlag = false;
                // The button's CommandParameter is the whole row item. If that item is not a
                // StudListPopUp.Student, the cast gives null and reading Student_id throws.
                var student = (sender as Button).CommandParameter as StudListPopUp.Student;
                MessagingCenter.Send<UserCell, string>(this, "OpenPage", student.Student_id);
            };
            var InnerViewCells = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill
            };
            InnerText.FontSize = 14;
            InnerViewCells.Children.Add(InnerText);
            InnerViewCells.Children.Add(button);
            View = InnerViewCells;
        }
    }

    /// <summary>
    /// Row template for one student's attendance records. Three equal star-width columns show the
    /// bound date, time and Status in one auto-height row.
    /// </summary>
    public class UserCell1 : ViewCell
    {
        public UserCell1()
        {
            Label date = new Label();
            date.SetBinding(Label.TextProperty, "date");
            date.TextColor = Color.White;

            Label time = new Label();
            time.SetBinding(Label.TextProperty, "time");
            time.TextColor = Color.White;

            Label Status = new Label();
            Status.SetBinding(Label.TextProperty, "Status");
            Status.TextColor = Color.White;

            Button button1 = new Button
            {
                Text = "",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BorderColor = Color.Blue,
                TextColor = Color.White
            };
            button1.SetBinding(Button.CommandParameterProperty, ".");
            button1.Clicked += (sender, e) =>
            {
            };
            Button button2 = new Button
            {
                Text = "",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BorderColor = Color.Blue,
                TextColor = Color.White
            };
            button2.SetBinding(Button.CommandParameterProperty, ".");
            button2.Clicked += (sender, e) =>
            {

            };
            Grid listviewStudentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = new ColumnDefinitionCollection
                                            {
                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                            }
            };
            listviewStudentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            listviewStudentGrid.Children.Add(date, 0, 0);
            listviewStudentGrid.Children.Add(time, 1, 0);
            listviewStudentGrid.Children.Add(Status, 2, 0);
            View = listviewStudentGrid;
        }
    }

    /// <summary>
    /// Builds one itemsnew for each record, taking monthcount, sub, time, date and Status by name
    /// from the dynamic reply, in the reply's order.
    /// </summary>
    public class ItemClass : ObservableCollection<itemsnew>
    {
        public ItemClass(dynamic json)
        {
            foreach (var item in json)
            {
                Add(new itemsnew(item.monthcount, item.sub, item.time, item.date, item.Status));
            }
        }
    }

    /// <summary>
    /// Holds one attendance record. Each value is stored in a public field and exposed through a
    /// property that raises PropertyChanged when set. The capitalisation is reversed for one pair:
    /// field status backs property Status, while fields Monthcount, Sub, Time and Date back
    /// properties monthcount, sub, time and date.
    /// </summary>
    public class itemsnew : INotifyPropertyChanged
    {


        public string Monthcount;
        public string Sub;
        public string Time;
        public string Date;
        public string status;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The constructor writes the fields directly, so no change events fire while a record is
        /// being built.
        /// </summary>
        public itemsnew(string _monthcount, string _sub,  string _time, string _date, string _Status)
        {
            Monthcount = _monthcount;
            Sub = _sub;
            Time = _time;
            Date = _date;
            status = _Status;

        }
        public string monthcount
        {
            get { return Monthcount; }
            set
            {
                Monthcount = value;
                OnPropertyChanged("monthcount");
            }
        }
        public string sub
        {
            get { return Sub; }
            set
            {
                Sub = value;
                OnPropertyChanged("sub");
            }
        }
        public string time
        {
            get { return Time; }
            set
            {
                Time = value;
                OnPropertyChanged("time");
            }
        }
        public string date
        {
            get { return Date; }
            set
            {
                Date = value;
                OnPropertyChanged("date");
            }
        }
        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }
        /// <summary>
        /// Each setter passes its property name explicitly. When the argument is omitted,
        /// CallerMemberName supplies the caller's name instead. If no handler is attached, nothing
        /// is raised.
        /// </summary>
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
	}
}
