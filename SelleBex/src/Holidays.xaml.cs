/*
 * Builds, entirely in code, a page where a student picks a month to see holidays. The constructor
 * loads the student's holiday data into static fields on TeacherAttendanceTake and fills the
 * picker with the available months, then lays out the logo, labels and picker. Choosing a month
 * opens a StudAttenShowPop popup in "Holiday" mode. The hardware back button closes that popup
 * first if its static open flag is set, and otherwise closes this page.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    public partial class Holidays : ContentPage
    {
        /// <summary>
        /// Ends up holding only the last month string read from the fetch; the picker itself keeps
        /// every month.
        /// </summary>
        private string MonthYear = string.Empty;
        dynamic dynJsonMonthYear = null;
        private string date = string.Empty;
        private int studentId;
        private string mobileNo = string.Empty;
        private StudAttenShowPop popup;
        private string schoolLogo = string.Empty;
        /// <summary>
        /// Kept as text and turned back into an int when the popup is opened.
        /// </summary>
        private string school_id = string.Empty;
        private MyPicker monthPicker = null;
        /// <summary>
        /// Both fetches hand back their results directly, so the page is built only after they
        /// return; a null result leaves the related part empty.
        /// </summary>
        public Holidays(string _mobileNo, int _studentId, int _school_id, string _schoolLogo)
        {
            schoolLogo = _schoolLogo;
            school_id = _school_id.ToString();
            this.mobileNo = _mobileNo;
            this.studentId = _studentId;
            BackgroundImage = "bgblack.png";

            var lblTitle = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo ?? ""))
            };

           
            var topic = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                Text = "Holidays",
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };

            var detail = new Label
            {
                FontSize = 16,
                Text = "Calendar View",
                TextColor = Color.White
            };

            // Shared static state is cleared first, so a failed fetch leaves null rather than
            // earlier data. Only the first record's std_ids is copied into standardId; with no
            // records, standardId keeps its old value.
            TeacherAttendanceTake.dynJsonHoliday = null;
            TeacherAttendanceTake.dynJsonHoliday = NetOps.NetSync.StudentHolidayFetch(_studentId);
            if (TeacherAttendanceTake.dynJsonHoliday != null)
            {
                foreach (var result in TeacherAttendanceTake.dynJsonHoliday)
                {
                    TeacherAttendanceTake.standardId = result.std_ids;
                    break;
                }
            }

            monthPicker = new MyPicker
            {
                BackgroundColor = Color.Transparent,
            };

            monthPicker.Title = "Select Month";
            // Months are added in the order returned, and each record must have a MonthYear
            // member, read at run time through dynamic.
            dynJsonMonthYear = NetOps.NetSync.StudenttempleteMonthFetch(_studentId, _school_id);
            if (dynJsonMonthYear != null)
            {
                foreach (var result in dynJsonMonthYear)
                {
                    MonthYear = result.MonthYear;
                    monthPicker.Items.Add(MonthYear);
                }
            }

            monthPicker.SelectedIndexChanged += monthPicker_SelectedIndexChanged;

            var sub = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png"))
            };
            AbsoluteLayout layout = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All every value is a proportion of the layout. In a
            // 400-wide layout, width 0.2 gives 80, and x 0.50 places the logo at (400 - 80) * 0.50
            // = 160, which centres it; the negative y lifts it above the top edge.
            AbsoluteLayout.SetLayoutBounds(lblTitle, new Rectangle(0.50, -0.05, 0.2, 0.2));
            AbsoluteLayout.SetLayoutBounds(detail, new Rectangle(0.2, 0.33, 0.46, 0.095));
            // The image and the transparent picker share the same bounds, and x 1 right-aligns
            // both, so the picker sits over the rec.png frame. Because sub is added before the
            // picker, the picker is drawn on top.
            AbsoluteLayout.SetLayoutBounds(sub, new Rectangle(1, 0.30, 0.49, 0.095));
            AbsoluteLayout.SetLayoutBounds(monthPicker, new Rectangle(1, 0.30, 0.49, 0.095));
            AbsoluteLayout.SetLayoutBounds(topic, new Rectangle(.65, 0.20, 0.4, 0.18));
            

            AbsoluteLayout.SetLayoutFlags(lblTitle, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(detail, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(sub, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(monthPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(topic, AbsoluteLayoutFlags.All);
            layout.Children.Add(lblTitle);
            layout.Children.Add(detail);
            layout.Children.Add(sub);
            layout.Children.Add(monthPicker);
            layout.Children.Add(topic);




            var btn_back = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
            };

            var tgr_btn_back = new TapGestureRecognizer();
            tgr_btn_back.Tapped += (s, e) =>
            {
                // Leaving the page pops this page to return to the Dashboard below it.
                Navigation.PopModalAsync();
            };
            btn_back.GestureRecognizers.Add(tgr_btn_back);
            AbsoluteLayout.SetLayoutBounds(btn_back, new Rectangle(0.01, 0.04, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(btn_back, AbsoluteLayoutFlags.All);
            layout.Children.Add(btn_back);

            this.Content = layout;
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected. Otherwise the chosen month's text, not its
        /// index, is passed to the popup along with the "Holiday" mode.
        /// </summary>
        async void monthPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (monthPicker.SelectedIndex == -1)
            {
                await DisplayAlert("Attendance", "Please select a Month ", "Ok");
            }
            else
            {
                var item = monthPicker.Items[monthPicker.SelectedIndex];
                await Navigation.PushPopupAsync(popup = new StudAttenShowPop(studentId, monthPicker.Items[monthPicker.SelectedIndex], "Holiday", mobileNo, Convert.ToInt32(school_id), schoolLogo), true);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // The flag is cleared before popping, so the next back press closes the page.
            // Returning true stops the platform's own back handling in both branches.
            if (StudAttenShowPop.popUpOpenFlag)
            {
                StudAttenShowPop.popUpOpenFlag = false;
                Navigation.PopPopupAsync(true);
            }
            else
            {
                Navigation.PopModalAsync();
            }
            return true;
        }
        
        protected override void OnDisappearing()
        {
            // The fetched data is released every time the page is hidden; the layout and its
            // month picker are kept, so the page is whole when it shows again.
            this.dynJsonMonthYear = null;
            GC.Collect();

            base.OnDisappearing();   
        }
    }
}
