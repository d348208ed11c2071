/*
 * Lets a teacher mark each student present or absent for the first and second half of a day, both
 * one student at a time and for the whole list at once. The constructor loads the XAML layout,
 * clears the iOS back-button title and, on desktop, enlarges and moves the controls. The bulk
 * handlers walk the student collection and stamp every item, while the per-row handlers read the
 * tapped image's ClassId as the status and apply it to the list's selected item. Every handler
 * appends ids to shared static lists, so marks build up across calls and page instances rather
 * than being replaced. The cross-all handlers only act after the matching tick-all handler has set
 * its status to "1".
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Plugin.Connectivity;
using XamForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PopupNavigation = Rg.Plugins.Popup.Services.PopupNavigation;
namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollegeTeacherAttendanceTake : ContentPage
    {
        /// <summary>
        /// The all-tick images are dimmed by the cross-all handlers and made fully opaque by the
        /// tick-all handlers, and allTick2 is hidden once both half-day bulk statuses have been
        /// set.
        /// </summary>
        Image allTick11, allTick1, allTick2;

        /// <summary>
        /// Source list for the bulk handlers; each Student holds its half-day marks as the strings
        /// "1" (present) or "0" (absent).
        /// </summary>
        public ObservableCollection<Student> student { get; set; }
        public static int divisionId;
        public static int standardId, specId, subId;

        public static int schoolid;
        public static string hourvalue;
        public static string minutevalue;
        public string standard;
        /// <summary>
        /// Trimmed ClassId of the last tapped status image; the per-row handlers treat "1" as
        /// present and every other value as absent.
        /// </summary>
        public static string Staus;
        public static string selectedDate;
        /// <summary>
        /// Bulk status for each half: "1" after tick-all, "0" after cross-all, and compared against
        /// "" to see whether both halves have been set.
        /// </summary>
        public static string StausAllFristHalTick, StausAllSecondHalTick;
        /// <summary>
        /// Nothing is ever removed from these lists, so an id marked twice appears twice.
        /// </summary>
        public static List<string> StudentFristHalflist;
        public static List<string> StudentSecondHalflist;
        public ListView listViewStudent;
        MyPicker classPicker, SpecializationPicker,SubjectPicker, divisionPicker, TimehourPicker, TimeminutePicker;
        int studentId;
        public Button btntodaysDate;
        dynamic dynJsonStudent;
        dynamic dynJsonClass;
        dynamic dynJsonSpecialization;
        dynamic dynJsonSubject;
        public static dynamic dynJsonHoliday;
        dynamic dynJsonDiv;
        /// <summary>
        /// The same id can end up in both the present and absent list of a half when its mark is
        /// changed.
        /// </summary>
        public static List<string> StudentFristHalfPresent;
        public static List<string> StudentFristHalfAbsent;
        public static List<string> StudentSecondHalfPresent;
        public static List<string> StudentSecondHalfAbsent;
        public ActivityIndicator indicator;
        int school_id;
        public string specialization, specialization_id, subject, subject_id;
        Image imgTakeAttendance, borderListview;
        Label lblAll1stHalf;
        Image borderdivisionPicker;


        public CollegeTeacherAttendanceTake()
        {

            InitializeComponent();
            

            // Setting the back-button title to empty changes the label shown on the back button of
            // pages pushed on top of this one.
            if ((Application.Current as App).OS == Plugin.Settings.Abstractions.TargetPlatform.iOS)
            {

                NavigationPage.SetBackButtonTitle(this, "");

            }
            // On desktop every listed control is scaled by 1.3 and shifted by fixed offsets; the
            // pickers without a Scale line are only moved.
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Desktop)
            {

                classPicker.Scale = 1.3;
                classPicker.TranslationX = 130;
                classPicker.TranslationY = 30;
                imgTakeAttendance.Scale = 1.3;
                imgTakeAttendance.TranslationX = 130;
                imgTakeAttendance.TranslationY = 50;
                borderListview.Scale = 1.3;
                borderListview.TranslationX = 78;
                borderListview.TranslationY = 220;
                btntodaysDate.Scale = 1.3;
                btntodaysDate.TranslationX = 388;
                btntodaysDate.TranslationY = 70;
                listViewStudent.Scale = 1.3;
                listViewStudent.TranslationX = 100;
                listViewStudent.TranslationY = 215;
                allTick11.Scale = 1.3;
                allTick11.TranslationX = 130;
                allTick11.TranslationY = 228;
                lblAll1stHalf.Scale = 1.3;
                lblAll1stHalf.TranslationX = 250;
                lblAll1stHalf.TranslationY = 326;
                allTick1.Scale = 1.3;
                allTick1.TranslationX = 540;
                allTick1.TranslationY = 220;
                allTick2.Scale = 1.3;
                allTick2.TranslationX = 740;
                allTick2.TranslationY = 220;
                SpecializationPicker.TranslationX = 500;
                SpecializationPicker.TranslationY = 98;
                borderdivisionPicker.Scale = 1.3;
                borderdivisionPicker.TranslationX = 130;
                borderdivisionPicker.TranslationY = 90;
                divisionPicker.TranslationX = 600;
                divisionPicker.TranslationY = 62;
                SubjectPicker.TranslationX = 105;
                SubjectPicker.TranslationY = 98;
                
                TimehourPicker.Scale = 1.3;
                TimehourPicker.TranslationX = 465;
                TimehourPicker.TranslationY = 70;
                TimeminutePicker.Scale = 1.3;
                TimeminutePicker.TranslationX = 625;
                TimeminutePicker.TranslationY = 70;
            }
        }

        /// <summary>
        /// With three students this adds three ids to StudentFristHalfPresent and three to
        /// StudentFristHalflist, on top of anything already there.
        /// </summary>
        void Handle_StausFristTickAll(object sender, System.EventArgs e)
        {
            for (int i = 0; i < student.Count; i++)
            {
                student[i].SelectFirstHalf = "1";
                StudentFristHalfPresent.Add(student[i].Id);
                StudentFristHalflist.Add(student[i].Id);
                StausAllFristHalTick = "1";
                allTick1.Opacity = 100;
            }
            // A null status also differs from "", so this check passes whenever neither value is
            // exactly empty.
            if (StausAllFristHalTick != "" && StausAllSecondHalTick != "")
            {
                allTick2.IsVisible = false;
            }

        }
        /// <summary>
        /// After one run the status is "0", so pressing cross-all again does nothing until tick-all
        /// is pressed.
        /// </summary>
        void Handle_StausFristCrossAll(object sender, System.EventArgs e)
        {
            if (StausAllFristHalTick == "1")
            {
                // With an empty collection the loop body never runs, so neither the status nor the
                // image opacity changes.
                for (int i = 0; i < student.Count; i++)
                {
                    student[i].SelectFirstHalf = "0";
                    StudentFristHalfAbsent.Add(student[i].Id);
                    StudentFristHalflist.Add(student[i].Id);
                    StausAllFristHalTick = "0";
                    allTick1.Opacity = 50;
                }
            }
        }
        /// <summary>
        /// Mirrors the first-half tick-all, writing SelectSecondHalf and the second-half lists
        /// instead.
        /// </summary>
        void Handle_StausSecondTickAll(object sender, System.EventArgs e)
        {
            for (int i = 0; i < student.Count; i++)
            {
                student[i].SelectSecondHalf = "1";
                StudentSecondHalfPresent.Add(student[i].Id);
                StudentSecondHalflist.Add(student[i].Id);
                StausAllSecondHalTick = "1";
                allTick2.Opacity = 100;
            }
            if (StausAllFristHalTick != "" && StausAllSecondHalTick != "")
            {
                allTick2.IsVisible = false;
            }
        }
        /// <summary>
        /// Acts only when StausAllSecondHalTick is "1"; an empty collection leaves both the status
        /// and allTick2 untouched.
        /// </summary>
        void Handle_StausSecondCrossAll(object sender, System.EventArgs e)
        {
            if (StausAllSecondHalTick == "1")
            {
                for (int i = 0; i < student.Count; i++)
                {
                    student[i].SelectSecondHalf = "0";
                    StudentSecondHalfAbsent.Add(student[i].Id);
                    StudentSecondHalflist.Add(student[i].Id);
                    StausAllSecondHalTick = "0";
                    allTick2.Opacity = 50;
                }
            }
        }

        /// <summary>
        /// The status comes from the sender's ClassId, not from which handler runs, so the same
        /// logic serves both tick and cross images.
        /// </summary>
        void Handle_StausFristTick(object sender, System.EventArgs e)
        {
            var img = (Image)sender;
            Staus = (img.ClassId).Trim();
            var selectedItem = listViewStudent.SelectedItem;
            // Taps made while no list row is selected are ignored.
            if (selectedItem != null)
            {
                // This local shadows the student collection property for the rest of the block.
                Student student;

                student = (Student)selectedItem;
                // The id goes through int and back to string, so "007" is stored as "7", and a
                // non-numeric id throws FormatException.
                studentId = Convert.ToInt32(student.Id);
                student.SelectFirstHalf = Staus;
                if (Staus == "1")
                    StudentFristHalfPresent.Add(studentId.ToString());
                else
                    StudentFristHalfAbsent.Add(studentId.ToString());
                StudentFristHalflist.Add(studentId.ToString());

            }
        }

        /// <summary>
        /// Same flow as the first-half tick handler; a ClassId other than "1" records the student
        /// as absent.
        /// </summary>
        void Handle_StausFristCross(object sender, System.EventArgs e)
        {
            var img = (Image)sender;
            Staus = (img.ClassId).Trim();
            var selectedItem = listViewStudent.SelectedItem;
            if (selectedItem != null)
            {
                Student student;

                student = (Student)selectedItem;
                studentId = Convert.ToInt32(student.Id);
                student.SelectFirstHalf = Staus;
                if (Staus == "1")
                    StudentFristHalfPresent.Add(studentId.ToString());
                else
                    StudentFristHalfAbsent.Add(studentId.ToString());
                StudentFristHalflist.Add(studentId.ToString());

            }
        }

        /// <summary>
        /// Second-half version of the per-row handler: the mark goes to SelectSecondHalf and the
        /// ids go to the second-half lists.
        /// </summary>
        void Handle_StausSecondTick(object sender, System.EventArgs e)
        {
            var img = (Image)sender;
            Staus = (img.ClassId).Trim();
            var selectedItem = listViewStudent.SelectedItem;
            if (selectedItem != null)
            {
                Student student;
                student = (Student)selectedItem;
                studentId = Convert.ToInt32(student.Id);
                student.SelectSecondHalf = Staus;
                if (Staus == "1")
                    StudentSecondHalfPresent.Add(studentId.ToString());
                else
                    StudentSecondHalfAbsent.Add(studentId.ToString());
                StudentSecondHalflist.Add(studentId.ToString());

            }
        }

        /// <summary>
        /// With a cross image whose ClassId trims to "0", the selected student gets
        /// SelectSecondHalf "0" and its id is added to StudentSecondHalfAbsent and
        /// StudentSecondHalflist.
        /// </summary>
        void Handle_StausSecondCross(object sender, System.EventArgs e)
        {
            var img = (Image)sender;
            Staus = (img.ClassId).Trim();
            var selectedItem = listViewStudent.SelectedItem;
            if (selectedItem != null)
            {
                Student student;

                student = (Student)selectedItem;
                studentId = Convert.ToInt32(student.Id);
                student.SelectSecondHalf = Staus;
                if (Staus == "1")
                    StudentSecondHalfPresent.Add(studentId.ToString());
                else
                    StudentSecondHalfAbsent.Add(studentId.ToString());
                StudentSecondHalflist.Add(studentId.ToString());

            }
        }

    }

}
