using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using SelleBex.App_Code;
using SelleBex.NetOps;
using SelleBex.SkoolSQLite;

namespace SelleBex
{
    public partial class Dashboard : ContentPage
    {
        Skooldb database;

        String studentName;
        int studentId;
        int school_id;

        string emailId = String.Empty;
       
        string schoolName = String.Empty;
        string mobileNo = String.Empty;

        string accountType = String.Empty;
        string schoolLogo = String.Empty;

        string type = String.Empty;
        string result = String.Empty;

        string iscollege = String.Empty;


        /// <summary>
        /// Builds one of three layouts from the account type. "Parent" and "Teacher" are matched
        /// exactly, and any other value, including null, gets the principal layout. The _email
        /// parameter is stored as both emailId and result, and result is later read as an
        /// unread-notification count.
        /// </summary>
        public Dashboard(String _accountType, String _mobileNo, int _school_id, int _studentId, String _schoolLogo, String _email)
        {
            emailId=_email;

            schoolLogo = _schoolLogo;
                accountType = _accountType;
            mobileNo = _mobileNo;
            school_id = _school_id;
            type = _accountType;
            result = _email;

            // studentId is assigned only in this branch. Teacher and principal dashboards keep it
            // at 0.
            if (_accountType == "Parent")
            { 
                BackgroundImage = "bgblack.png";
                mobileNo = _mobileNo;
                school_id = _school_id;
                studentId = _studentId;
                
                var logoImage = new Image();
                logoImage.Aspect = Aspect.AspectFit;
                // The logo address is SERVER_URL followed directly by the logo path. The Uri
                // constructor throws if the combined text is not a valid absolute URI, which would
                // abort the whole constructor.
                logoImage.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));

                var labelLangauge = new Label { Text = "Language", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White};

                var labelCount = new Label { Text = result == "0" ? "" : result, Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 10, BackgroundColor = Color.Transparent, TextColor = Color.Red };

                var btnBack = new Image();
                btnBack.Aspect = Aspect.Fill;
                // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order.
                // Only the Windows Phone image is looked up under the Images folder.
                btnBack.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"));

                var btnChange = new Image();
                btnChange.Aspect = Aspect.Fill;
                btnChange.Source = Device.OnPlatform(ImageSource.FromFile("refresh.png"), ImageSource.FromFile("refresh.png"), ImageSource.FromFile("Images/refresh.png"));

 
                
                var btnBell = new Image();
                btnBell.Aspect = Aspect.Fill;
                btnBell.Source = Device.OnPlatform(ImageSource.FromFile("bell.png"), ImageSource.FromFile("bell.png"), ImageSource.FromFile("Images/bell.png"));

                var btnAttendence = new Image();
                btnAttendence.Source = Device.OnPlatform(ImageSource.FromFile("attendenceicon.png"), ImageSource.FromFile("attendenceicon.png"), ImageSource.FromFile("Images/attendenceicon.png"));

                var btnScore = new Image();
                btnScore.Source = Device.OnPlatform(ImageSource.FromFile("scores.png"), ImageSource.FromFile("scores.png"), ImageSource.FromFile("Images/scores.png"));

                var btnHoliday = new Image();
                btnHoliday.Source = Device.OnPlatform(ImageSource.FromFile("holidays.png"), ImageSource.FromFile("holidays.png"), ImageSource.FromFile("Images/holidays.png"));

                var pbtnEvents = new Image();
                pbtnEvents.Source = Device.OnPlatform(ImageSource.FromFile("events.png"), ImageSource.FromFile("events.png"), ImageSource.FromFile("Images/events.png"));

                var btnTimetable = new Image();
                btnTimetable.Source = Device.OnPlatform(ImageSource.FromFile("timetable.png"), ImageSource.FromFile("timetable.png"), ImageSource.FromFile("Images/timetable.png"));

                var btnKnowledge = new Image();
                btnKnowledge.Source = Device.OnPlatform(ImageSource.FromFile("knowledge.png"), ImageSource.FromFile("knowledge.png"), ImageSource.FromFile("Images/knowledge.png"));

                var btnNotification = new Image();
                btnNotification.Source = Device.OnPlatform(ImageSource.FromFile("notification.png"), ImageSource.FromFile("notification.png"), ImageSource.FromFile("Images/notification.png"));

                var btnAssignment = new Image();
                btnAssignment.Source = Device.OnPlatform(ImageSource.FromFile("assignment.png"), ImageSource.FromFile("assignment.png"), ImageSource.FromFile("Images/assignment.png"));

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    // Same exact-type check and exit prompt as OnBackButtonPressed, so the
                    // on-screen back image behaves like the hardware back key.
                    if (this.GetType().ToString() == "SelleBex.Dashboard")
                    {
                        this.DisplayAlert("", "Are you sure you want to exit ?", "YES", "NO").ContinueWith(task =>
                        {

                            if (task.Result == true)
                            {

                                var close = DependencyService.Get<ICloseApplication>();
                                if (close != null)
                                    close.closeApplication();
                                return true;
                            }
                            else
                            {
                                return false;

                            }
                        });
                    }

                };
                btnBack.GestureRecognizers.Add(tapGestureRecognizer);

                var tapGestureRecognizerchange = new TapGestureRecognizer();
                tapGestureRecognizerchange.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new SchoolSelect("Parent"));
                };
                btnChange.GestureRecognizers.Add(tapGestureRecognizerchange);

                var tapGestureRecognizerLang = new TapGestureRecognizer();
                tapGestureRecognizerLang.Tapped += (s, e) =>
                {
                    // The parent path forwards _email to the language page, while the teacher path
                    // forwards an empty string and the principal path forwards emailId.
                    Navigation.PushModalAsync(new LanguageSelection("Parent", _mobileNo, _school_id, studentId, _schoolLogo, _email));
                };
                labelLangauge.GestureRecognizers.Add(tapGestureRecognizerLang);

                var tapGestureRecognizerbell = new TapGestureRecognizer();
                tapGestureRecognizerbell.Tapped += (s, e) =>
                {
                     Navigation.PushModalAsync(new NotificationFromPrincipal("Parent", school_id, schoolLogo, studentId, "", _mobileNo));
                };
                btnBell.GestureRecognizers.Add(tapGestureRecognizerbell);

                var tapGestureRecognizerAttendence = new TapGestureRecognizer();
                tapGestureRecognizerAttendence.Tapped += (s, e) =>
                {
                   // Goes through OnbtnAttendence so the college check runs before the attendance
                   // page is chosen.
                   OnbtnAttendence();
                };
                btnAttendence.GestureRecognizers.Add(tapGestureRecognizerAttendence);

                var tapGestureRecognizerScores = new TapGestureRecognizer();
                tapGestureRecognizerScores.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new Scores(mobileNo, school_id, studentId, schoolLogo));
                };
                btnScore.GestureRecognizers.Add(tapGestureRecognizerScores);

                var tapGestureRecognizerHolidays = new TapGestureRecognizer();
                tapGestureRecognizerHolidays.Tapped += (s, e) =>
                {
                     Navigation.PushModalAsync(new Holidays(mobileNo, studentId, school_id, schoolLogo));
                };
                btnHoliday.GestureRecognizers.Add(tapGestureRecognizerHolidays);

                var tapGestureRecognizerEvents = new TapGestureRecognizer();
                tapGestureRecognizerEvents.Tapped += (s, e) =>
                {
                      Navigation.PushModalAsync(new Events(mobileNo, school_id, studentId, schoolLogo));
                };
                pbtnEvents.GestureRecognizers.Add(tapGestureRecognizerEvents);

                var tapGestureRecognizerTimeTable = new TapGestureRecognizer();
                tapGestureRecognizerTimeTable.Tapped += (s, e) =>
                {
                     Navigation.PushModalAsync(new TimeTable(mobileNo, school_id, studentId, schoolLogo));
                };
                btnTimetable.GestureRecognizers.Add(tapGestureRecognizerTimeTable);

                var tapGestureRecognizerKnowledge = new TapGestureRecognizer();
                tapGestureRecognizerKnowledge.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new ParentKnowledge("Parent", mobileNo, school_id, studentId, schoolLogo,""));
                };
                btnKnowledge.GestureRecognizers.Add(tapGestureRecognizerKnowledge);

                var tapGestureRecognizerNotification = new TapGestureRecognizer();
                tapGestureRecognizerNotification.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new Notification("Parent", mobileNo, school_id, studentId, schoolLogo));
                };
                btnNotification.GestureRecognizers.Add(tapGestureRecognizerNotification);

                var tapGestureRecognizerAssignment = new TapGestureRecognizer();
                tapGestureRecognizerAssignment.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new Assignment("Parent", mobileNo, school_id, studentId, schoolLogo));
                };
                btnAssignment.GestureRecognizers.Add(tapGestureRecognizerAssignment);

               
                var myAbsoluteLayout = new AbsoluteLayout { };
                       

                // With AbsoluteLayoutFlags.All, every bound is a fraction of the layout. Each tile
                // is 0.3 of the width and 0.2 of the height.
                double imageHeigth = 0.2;
                double imageWidth = 0.3;

                // A proportional Y is scaled by the space left after the child's height. Here y =
                // (1 - 0.2) * -0.05 = -0.04 of the height, so the logo starts slightly above the
                // top edge.
                AbsoluteLayout.SetLayoutBounds(logoImage, new Rectangle(0.50, -0.05, 0.2, 0.2));
                AbsoluteLayout.SetLayoutBounds(btnBack, new Rectangle(0.01, 0.04, 0.075, 0.05));
                AbsoluteLayout.SetLayoutBounds(btnChange, new Rectangle(0.05, 0.12, 0.075, 0.05));
                AbsoluteLayout.SetLayoutBounds(btnBell, new Rectangle(0.95, 0.12, 0.075, 0.05));
                AbsoluteLayout.SetLayoutBounds(labelCount, new Rectangle(0.96, -0.05, 0.2, 0.2));
                
                AbsoluteLayout.SetLayoutBounds(labelLangauge, new Rectangle(0.53, 0.12, 0.30, 0.05));
  

                // A proportional X places the child at (1 - width) * x. With width 0.3, x = 0.2
                // puts the left edge at 0.14 of the width and x = 0.8 puts it at 0.56, giving two
                // columns.
                AbsoluteLayout.SetLayoutBounds(btnAttendence, new Rectangle(0.2, 0.22, imageWidth, imageHeigth));
                AbsoluteLayout.SetLayoutBounds(btnScore, new Rectangle(0.8, 0.22, imageWidth, imageHeigth));
                AbsoluteLayout.SetLayoutBounds(btnHoliday, new Rectangle(0.2, 0.48, imageWidth, imageHeigth));
                AbsoluteLayout.SetLayoutBounds(pbtnEvents, new Rectangle(0.8, 0.48, imageWidth, imageHeigth));
                AbsoluteLayout.SetLayoutBounds(btnTimetable, new Rectangle(0.2, 0.74, imageWidth, imageHeigth));
                AbsoluteLayout.SetLayoutBounds(btnKnowledge, new Rectangle(0.8, 0.74, imageWidth, imageHeigth));
                // y = 1.0 gives (1 - 0.2) * 1.0 = 0.8 of the height, so this row's bottom edge
                // lands on the bottom of the layout.
                AbsoluteLayout.SetLayoutBounds(btnNotification, new Rectangle(0.2, 1.0, imageWidth, imageHeigth));
                AbsoluteLayout.SetLayoutBounds(btnAssignment, new Rectangle(0.8, 1.0, imageWidth, imageHeigth));
                 
 

                // Every child is given AbsoluteLayoutFlags.All. Without it the fractional bounds
                // above would be read as device units.
                AbsoluteLayout.SetLayoutFlags(btnBack, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(labelCount, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(labelLangauge, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnBell, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(logoImage, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnChange, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnAttendence, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnScore, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnHoliday, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(pbtnEvents, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnTimetable, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnKnowledge, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnNotification, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnAssignment, AbsoluteLayoutFlags.All);


                // Children added later are drawn on top of earlier ones where their bounds
                // overlap.
                myAbsoluteLayout.Children.Add(btnBack);
                myAbsoluteLayout.Children.Add(labelCount);
                myAbsoluteLayout.Children.Add(labelLangauge);
                myAbsoluteLayout.Children.Add(logoImage);
                myAbsoluteLayout.Children.Add(btnChange);
                myAbsoluteLayout.Children.Add(btnBell);
                myAbsoluteLayout.Children.Add(btnAttendence);
                myAbsoluteLayout.Children.Add(btnScore);
                myAbsoluteLayout.Children.Add(btnHoliday);
                myAbsoluteLayout.Children.Add(pbtnEvents);
                myAbsoluteLayout.Children.Add(btnTimetable);
                myAbsoluteLayout.Children.Add(btnKnowledge);
                myAbsoluteLayout.Children.Add(btnNotification);
                myAbsoluteLayout.Children.Add(btnAssignment);

                Content = myAbsoluteLayout;
            }

            else if (_accountType == "Teacher")
            {
                // Clears any images left in the shared static list from an earlier teacher session
                // before this dashboard opens.
                Constants._images.Clear();

                // Same unread-count rule as the parent path ("0" or empty means none). The teacher
                // alert is raised once from the constructor, not on every appearance.
                if (!(_email == "0") && !string.IsNullOrEmpty(_email))
                {
                    
                    DisplayAlert("Notification", "You have " + _email + " unread notification from Principals Office", "OK");
                    
                }
                BackgroundImage = "tea_bg.png";

                var logoImage = new Image();
                logoImage.Aspect = Aspect.AspectFit;
                logoImage.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));

                var btnBack = new Image();
                btnBack.Aspect = Aspect.Fill;
                btnBack.Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"));

                var btnChange = new Image();
                btnChange.Aspect = Aspect.Fill;
                btnChange.Source = Device.OnPlatform(ImageSource.FromFile("refresh.png"), ImageSource.FromFile("refresh.png"), ImageSource.FromFile("Images/refresh.png"));

                var btnBell = new Image();
                btnBell.Aspect = Aspect.Fill;
                btnBell.Source = Device.OnPlatform(ImageSource.FromFile("bell.png"), ImageSource.FromFile("bell.png"), ImageSource.FromFile("Images/bell.png"));

                var btnNotification = new Image();
                btnNotification.Aspect = Aspect.AspectFit;
                btnNotification.Source = Device.OnPlatform(ImageSource.FromFile("notification.png"), ImageSource.FromFile("notification.png"), ImageSource.FromFile("Images/notification.png"));

                var btnLanguage = new Image();
                btnLanguage.Aspect = Aspect.AspectFit;
                btnLanguage.Source = Device.OnPlatform(ImageSource.FromFile("admin.png"), ImageSource.FromFile("admin.png"), ImageSource.FromFile("Images/admin.png"));

                var btnAssignment = new Image();
                btnAssignment.Aspect = Aspect.AspectFit;
                btnAssignment.Source = Device.OnPlatform(ImageSource.FromFile("assignment.png"), ImageSource.FromFile("assignment.png"), ImageSource.FromFile("Images/assignment.png"));

                var btnOthers = new Image();
                btnOthers.Aspect = Aspect.AspectFit;
                btnOthers.Source = Device.OnPlatform(ImageSource.FromFile("knowledge.png"), ImageSource.FromFile("knowledge.png"), ImageSource.FromFile("Images/knowledge.png"));

                var btnBus = new Image();
                btnBus.Aspect = Aspect.AspectFit;
                btnBus.Source = Device.OnPlatform(ImageSource.FromFile("attendenceicon.png"), ImageSource.FromFile("attendenceicon.png"), ImageSource.FromFile("Images/attendenceicon.png"));

                var btnTransport = new Image();
                btnTransport.Aspect = Aspect.AspectFit;
                btnTransport.Source = Device.OnPlatform(ImageSource.FromFile("transport.png"), ImageSource.FromFile("transport.png"), ImageSource.FromFile("Images/transport.png"));

                var labelLogout = new Label { Text = "Logout", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };

                var labelLanguage = new Label { Text = "Language", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    if (this.GetType().ToString() == "SelleBex.Dashboard")
                    {
                        this.DisplayAlert("", "Are you sure you want to exit ?", "YES", "NO").ContinueWith(task =>
                        {

                            if (task.Result == true)
                            {

                                var close = DependencyService.Get<ICloseApplication>();
                                if (close != null)
                                    close.closeApplication();
                                return true;
                            }
                            else
                            {
                                return false;

                            }
                        });
                    }

                };
                btnBack.GestureRecognizers.Add(tapGestureRecognizer);

                var tapGestureRecognizerLogoutRepo = new TapGestureRecognizer();
                tapGestureRecognizerLogoutRepo.Tapped += (s, e) =>
                {
                     // Registration details are deleted before the splash screen is pushed, so the
                     // splash finds no stored account.
                     var database = new Skooldb();
                    database.Deleteregistrationdetails();
                    Navigation.PushModalAsync(new SplashScreen());
                };
                labelLogout.GestureRecognizers.Add(tapGestureRecognizerLogoutRepo);

                var tapGestureRecognizerLanguage = new TapGestureRecognizer();
                tapGestureRecognizerLanguage.Tapped += (s, e) =>
                {
                     Navigation.PushModalAsync(new LanguageSelection(_accountType, _mobileNo, _school_id, studentId, _schoolLogo,""));
                };
                labelLanguage.GestureRecognizers.Add(tapGestureRecognizerLanguage);

                var tapGestureRecognizerChange= new TapGestureRecognizer();
                tapGestureRecognizerChange.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new SchoolSelect("Teacher"));
                };
                btnChange.GestureRecognizers.Add(tapGestureRecognizerChange);

                var tapGestureRecognizerbell = new TapGestureRecognizer();
                tapGestureRecognizerbell.Tapped += (s, e) =>
                {
                     Navigation.PushModalAsync(new NotificationFromPrincipal("Teacher", school_id, schoolLogo, studentId, "", _mobileNo));
                };
                btnBell.GestureRecognizers.Add(tapGestureRecognizerbell);

                var tapGestureRecognizerNotificationRepo = new TapGestureRecognizer();
                tapGestureRecognizerNotificationRepo.Tapped += (s, e) =>
                {
                      // The empty strings and zeros are the initial values the post page is opened
                      // with.
                      Navigation.PushModalAsync(new TeacherNotificationPost(mobileNo, school_id, "",0,0,"",""));
                };
                btnNotification.GestureRecognizers.Add(tapGestureRecognizerNotificationRepo);

                var tapGestureRecognizerOfficeRepo = new TapGestureRecognizer();
                tapGestureRecognizerOfficeRepo.Tapped += (s, e) =>
                {
                      Navigation.PushModalAsync(new TeacherOfficeNotification("Teacher", mobileNo, school_id,0, schoolLogo));
                };
                // btnLanguage shows the admin icon and opens office notifications. The language
                // choice itself is on labelLanguage.
                btnLanguage.GestureRecognizers.Add(tapGestureRecognizerOfficeRepo);


                var tapGestureRecognizerAssignmentRepo = new TapGestureRecognizer();
                tapGestureRecognizerAssignmentRepo.Tapped += (s, e) =>
                {
                    // Here the photo deatils are cleared 

                    Constants.SelecetedImageePath.Clear();
                    Constants._images = new List<byte[]>();

                    Navigation.PushModalAsync(new TeacherAssignmentPost(mobileNo, school_id,"", 0,0,"","","",""));

                };
                btnAssignment.GestureRecognizers.Add(tapGestureRecognizerAssignmentRepo);

                var tapGestureRecognizerThoughtRepo = new TapGestureRecognizer();
                tapGestureRecognizerThoughtRepo.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new ParentKnowledge("Teacher", mobileNo, school_id,0, schoolLogo,""));
                };
                btnOthers.GestureRecognizers.Add(tapGestureRecognizerThoughtRepo);

                var tapGestureRecognizerAttendanceRepo = new TapGestureRecognizer();
                tapGestureRecognizerAttendanceRepo.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
                };
                // btnBus shows the attendance icon and opens the teacher sub-dashboard.
                btnBus.GestureRecognizers.Add(tapGestureRecognizerAttendanceRepo);

                var tapGestureRecognizerTransportRepo = new TapGestureRecognizer();
                tapGestureRecognizerTransportRepo.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new TransportModule("Teacher", mobileNo, school_id, schoolLogo,emailId));
                };
                btnTransport.GestureRecognizers.Add(tapGestureRecognizerTransportRepo);

                var myAbsoluteLayout = new AbsoluteLayout { };

                double imageHeigth = 0.3;
                double imageWidth = 0.3;

                AbsoluteLayout.SetLayoutBounds(btnBack, new Rectangle(0.015, 0.05, 0.075, 0.05));
                AbsoluteLayout.SetLayoutBounds( logoImage, new Rectangle(0.50, -0.05, 0.2, 0.2));
                AbsoluteLayout.SetLayoutBounds(btnChange, new Rectangle(0.95, 0.13, 0.075, 0.05));

                // x = 0.99 with width 0.30 gives (1 - 0.3) * 0.99 = 0.693, so the label's right
                // edge sits near 0.993 of the width.
                AbsoluteLayout.SetLayoutBounds( labelLanguage, new Rectangle(0.99, 0.22, 0.30, 0.05));
                AbsoluteLayout.SetLayoutBounds( labelLogout, new Rectangle(0.03, 0.13, 0.30, 0.05));
                AbsoluteLayout.SetLayoutBounds( btnBell, new Rectangle(0.03, 0.22, 0.075, 0.05));
                 
                AbsoluteLayout.SetLayoutBounds(btnNotification, new Rectangle(0.2, 0.38, imageWidth, imageHeigth));
                
                // y = 0.98 with height 0.3 gives a top at 0.686 of the height, so the bottom row
                // ends near 0.986.
                AbsoluteLayout.SetLayoutBounds(btnTransport, new Rectangle(0.2, 0.98, imageWidth, imageHeigth));
                 
                AbsoluteLayout.SetLayoutBounds(btnAssignment, new Rectangle(0.8, 0.38, imageWidth, imageHeigth));
                AbsoluteLayout.SetLayoutBounds(btnOthers, new Rectangle(0.2, 0.68, imageWidth, imageHeigth));
                
                AbsoluteLayout.SetLayoutBounds(btnBus, new Rectangle(0.8, 0.68, imageWidth, imageHeigth));
                AbsoluteLayout.SetLayoutBounds(btnLanguage, new Rectangle(0.8, 0.98, imageWidth, imageHeigth));

                AbsoluteLayout.SetLayoutFlags(btnBack, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnBell, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(logoImage, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnChange, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(labelLanguage, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(labelLogout, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnBus, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnTransport, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnOthers, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnNotification, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnAssignment, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnLanguage, AbsoluteLayoutFlags.All);

                myAbsoluteLayout.Children.Add(btnBack);
                myAbsoluteLayout.Children.Add(btnLanguage);
                myAbsoluteLayout.Children.Add(btnTransport);

                myAbsoluteLayout.Children.Add(btnBell);

                
                myAbsoluteLayout.Children.Add(labelLogout);
                myAbsoluteLayout.Children.Add(labelLanguage);
                myAbsoluteLayout.Children.Add(logoImage);
                myAbsoluteLayout.Children.Add(btnChange);
                myAbsoluteLayout.Children.Add(btnNotification);
                myAbsoluteLayout.Children.Add(btnAssignment);
                 myAbsoluteLayout.Children.Add(btnOthers);
                 myAbsoluteLayout.Children.Add(btnBus);

                Content = myAbsoluteLayout;
            }
            else
            {
                BackgroundImage = "pribg.png";

                var logoImage = new Image();
                logoImage.Aspect = Aspect.AspectFit;
                logoImage.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));

                var labelLogout = new Label { Text = "Logout", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };
                var labelLanguage = new Label { Text = "Language", Font = Font.SystemFontOfSize(NamedSize.Large), FontSize = 20, BackgroundColor = Color.Transparent, TextColor = Color.White };

                var btnIcon0001 = new Image();
                btnIcon0001.Aspect = Aspect.AspectFit;
                btnIcon0001.Source = Device.OnPlatform(ImageSource.FromFile("icon0001.png"), ImageSource.FromFile("icon0001.png"), ImageSource.FromFile("Images/icon0001.png"));

                var btnPrincipalBtnShare = new Image();
                btnPrincipalBtnShare.Aspect = Aspect.AspectFit;
                btnPrincipalBtnShare.Source = Device.OnPlatform(ImageSource.FromFile("icon0002.png"), ImageSource.FromFile("icon0002.png"), ImageSource.FromFile("Images/icon0002.png"));

                var btnPrincipalBtnKnowledge = new Image();
                btnPrincipalBtnKnowledge.Aspect = Aspect.AspectFit;
                btnPrincipalBtnKnowledge.Source = Device.OnPlatform(ImageSource.FromFile("Daily.png"), ImageSource.FromFile("Daily.png"), ImageSource.FromFile("Images/Daily.png"));

                var btnTrans = new Image();
                btnTrans.Aspect = Aspect.AspectFit;
                btnTrans.Source = Device.OnPlatform(ImageSource.FromFile("trans.png"), ImageSource.FromFile("trans.png"), ImageSource.FromFile("Images/trans.png"));

                var tapGestureRecognizerLogoutRepo = new TapGestureRecognizer();
                tapGestureRecognizerLogoutRepo.Tapped += (s, e) =>
                {
                    var database = new Skooldb();
                    database.Deleteregistrationdetails();
                    // Same logout order as the teacher path: the stored registration is removed
                    // first, then the splash screen opens.
                    Navigation.PushModalAsync(new SplashScreen());
                };
                labelLogout.GestureRecognizers.Add(tapGestureRecognizerLogoutRepo);

                var tapGestureRecognizerLanguage = new TapGestureRecognizer();
                tapGestureRecognizerLanguage.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new LanguageSelection(_accountType, _mobileNo, _school_id, _studentId, _schoolLogo, emailId));

                };
                labelLanguage.GestureRecognizers.Add(tapGestureRecognizerLanguage);

                var tapGestureRecognizerKnowledgePostRepo = new TapGestureRecognizer();
                tapGestureRecognizerKnowledgePostRepo.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new PrincipalKnowledgePost(emailId, schoolLogo, _mobileNo, _school_id));

                };
                btnIcon0001.GestureRecognizers.Add(tapGestureRecognizerKnowledgePostRepo);



                var tapGestureRecognizerNotificationPostRepo = new TapGestureRecognizer();
                tapGestureRecognizerNotificationPostRepo.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new PrincipalSubNotification(emailId, schoolLogo, mobileNo, school_id));
                };
                btnPrincipalBtnShare.GestureRecognizers.Add(tapGestureRecognizerNotificationPostRepo);


                var tapGestureRecognizerThoughtsPostRepo = new TapGestureRecognizer();
                tapGestureRecognizerThoughtsPostRepo.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new PrincipalThoughtPost(emailId, schoolLogo, _mobileNo, _school_id));
                };
                btnPrincipalBtnKnowledge.GestureRecognizers.Add(tapGestureRecognizerThoughtsPostRepo);

                var tapGestureRecognizerTransportRepo = new TapGestureRecognizer();
                tapGestureRecognizerTransportRepo.Tapped += (s, e) =>
                {
                    // The principal transport page is opened with "Principal" as the role and
                    // emailId as the last argument.
                    Navigation.PushModalAsync(new TransportModule("Principal", _mobileNo, school_id, schoolLogo, emailId));
                };
                btnTrans.GestureRecognizers.Add(tapGestureRecognizerTransportRepo);


                var myAbsoluteLayout = new AbsoluteLayout { };
                
                // The principal tiles take imageHeigth (0.4) as their width and imageWidth (0.3)
                // as their height, because the Rectangle arguments are x, y, width, height.
                double imageHeigth = 0.4;
                double imageWidth = 0.3;


                AbsoluteLayout.SetLayoutBounds(logoImage, new Rectangle(0.5, -0.05, 0.2, 0.2));
                // x = 1.2 with width 0.4 gives (1 - 0.4) * 1.2 = 0.72, so this label's right edge
                // reaches 1.12 of the width, past the right side.
                AbsoluteLayout.SetLayoutBounds(labelLanguage, new Rectangle(1.2, 0.17, imageHeigth, 0.05));
                AbsoluteLayout.SetLayoutBounds(labelLogout, new Rectangle(0.03, 0.17, imageHeigth, 0.05));

         
                AbsoluteLayout.SetLayoutBounds(btnIcon0001, new Rectangle(0.2, 0.38, imageHeigth, imageWidth));
                AbsoluteLayout.SetLayoutBounds(btnPrincipalBtnShare, new Rectangle(0.8, 0.38, imageHeigth, imageWidth));
                AbsoluteLayout.SetLayoutBounds(btnPrincipalBtnKnowledge, new Rectangle(0.2, 0.68, imageHeigth, imageWidth));
                AbsoluteLayout.SetLayoutBounds(btnTrans, new Rectangle(0.8, 0.68, imageHeigth, imageWidth));

                AbsoluteLayout.SetLayoutFlags(logoImage, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(labelLanguage, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(labelLogout, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnIcon0001, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnTrans, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnPrincipalBtnKnowledge, AbsoluteLayoutFlags.All);

                AbsoluteLayout.SetLayoutFlags(btnPrincipalBtnShare, AbsoluteLayoutFlags.All);

                myAbsoluteLayout.Children.Add(labelLogout);
                myAbsoluteLayout.Children.Add(labelLanguage);
                myAbsoluteLayout.Children.Add(logoImage);
                myAbsoluteLayout.Children.Add(btnPrincipalBtnShare);
          
                myAbsoluteLayout.Children.Add(btnTrans);
                 
                myAbsoluteLayout.Children.Add(btnIcon0001);
                
                myAbsoluteLayout.Children.Add(btnPrincipalBtnKnowledge);

                Content = myAbsoluteLayout;
            }
            
        }

        private void OnbtnAttendanceClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new StudentAttendance(mobileNo, studentId, school_id, schoolLogo));
        }

        private void OnbtnScoresClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Scores(mobileNo, school_id, studentId, schoolLogo));
        }
        private void OnbtnHolidayClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Holidays(mobileNo, studentId, school_id, schoolLogo));
        }

        private void OnbtnEventsClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Events(mobileNo, school_id, studentId, schoolLogo));
        }

        private void OnbtnTimeTableClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new TimeTable(mobileNo, school_id, studentId, schoolLogo));
        }


        private void OnbtnKnowledgeClicked(Object sender, EventArgs e)
        {
        }

        private void OnbtnNotificationClicked(Object sender, EventArgs e)
        {
            // These handlers pass "Student" as the role, while the parent tiles built in the
            // constructor pass "Parent".
            Navigation.PushModalAsync(new Notification("Student", mobileNo, school_id, studentId, schoolLogo));
        }

        private void OnbtnAssignmentClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Assignment("Student", mobileNo, school_id, studentId, schoolLogo));
        }

        private void OnbtnTeacherAttendanceClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
        }


        private void OnbtnTeacherKnowledgeClicked(Object sender, EventArgs e)
        {

        }

        private void OnbtnTeacherAssignmentClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new TeacherAssignmentPost(mobileNo, school_id, "",0,0,"","","",""));
        }

        private void OnbtnTeacherNotificationClicked(Object sender, EventArgs e)
        {
           
            Navigation.PushModalAsync(new TeacherNotificationPost(mobileNo, school_id,"",0,0,"",""));
        }

        private void OnbtnTeacherOfficeNotificationClicked(Object sender, EventArgs e)
        {
            
            Navigation.PushModalAsync(new TeacherOfficeNotification("Teacher", mobileNo, school_id, 0, schoolLogo));
        }

        private void OnbtnTeacherBellClicked(Object sender, EventArgs e)
        {
        }

        private void OnbtnTeacherLanguageClicked(Object sender, EventArgs e)
        {

        }


        private void OnbtnTeacherSwitchSchoolClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new SchoolSelect("Teacher"));
        }



        /// <summary>
        /// Unlike the logout labels in the constructor, this handler opens the Login page, not the
        /// splash screen, after deleting the registration.
        /// </summary>
        private void OnbtnTeacherLogoutClicked(Object sender, EventArgs e)
        {
            var database = new Skooldb();
            database.Deleteregistrationdetails();

            Navigation.PushModalAsync(new Login("Login", "Account Type"));
        }

 
        private void OnbtnPrincipalKnowledgePostClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new PrincipalKnowledgePost(emailId,schoolLogo,mobileNo,school_id));
        }

        private void OnPrincipalNotificationPostClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new PrincipalSubNotification(emailId, schoolLogo, mobileNo, school_id));
        }

        private void OnbtnPrincipalThoughtsPostClicked(Object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new PrincipalThoughtPost(emailId, schoolLogo, mobileNo, school_id));
        }

        /// <summary>
        /// OnAppearing runs each time the page comes back into view, including on return from any
        /// modal page it pushed. So a parent with unread items sees this alert again after every
        /// visit to a tile.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (type == "Parent" )
            {
                // Here the email argument carries an unread count. Both "0" and null or empty mean
                // nothing is unread, and then no alert is shown.
                if (!(result == "0") && !string.IsNullOrEmpty(result))
                {
                    DisplayAlert("Notification", "You have " + result + " unread notification from Principals Office","OK");
                }
            }
        }

        /// <summary>
        /// Returning true right away stops the platform's default back handling while the exit
        /// prompt is open. The app is closed later, and only from the continuation, when the user
        /// answers YES.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The prompt appears only when the runtime type is exactly Dashboard. A subclass fails
            // this string compare and gets the default back behaviour through the false return.
            if (this.GetType().ToString() == "SelleBex.Dashboard")
            {
                this.DisplayAlert("", "Are you sure you want to exit ?", "YES", "NO").ContinueWith(task =>
                {

                    if (task.Result == true)
                    {

                        // If no ICloseApplication is registered for the platform, a YES answer
                        // does nothing and the page stays open.
                        var close = DependencyService.Get<ICloseApplication>();
                        if (close != null)
                            close.closeApplication();
                        // This return value only completes the continuation task. The override has
                        // already returned true by the time the user answers.
                        return true;
                    }
                    else
                    {
                        return false;

                    }
                });
                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks the server whether this school is a college before choosing the attendance page.
        /// This is async void, so the tap handler that calls it neither waits for it nor sees its
        /// exceptions.
        /// </summary>
        async void OnbtnAttendence()
        {
            iscollege = await NetSync.checkisCollege(school_id.ToString());

            // Only the exact string "True" opens the college page. Any other reply, including an
            // empty one, falls through to the school attendance page.
            if (iscollege == "True")
            {
                await Navigation.PushModalAsync(new CollegeStudentAttendance(mobileNo, studentId, school_id, schoolLogo));
            }
            else
            {
                await Navigation.PushModalAsync(new StudentAttendance(mobileNo, studentId, school_id, schoolLogo));
            }

        }
    }

}
