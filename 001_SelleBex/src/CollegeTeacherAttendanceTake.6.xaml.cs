using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Newtonsoft.Json;
using SelleBex.NetOps;
using System.Net.Http;
using static SelleBex.NetOps.NetSync;
using Newtonsoft.Json.Converters;
using Rg.Plugins.Popup.Services;

namespace SelleBex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollegeTeacherAttendanceTake : ContentPage
    {
        public static string StausAllFristHalTick;
        public static string StausAllSecondHalTick;
        public static string CheckFirstTick;
        public static string CheckSecondTick;
        public static int standardId;
        public static int subId;
        public static int divisionId;
        public static int specId;
        public string employeeId;
        public string mobileNo;
        public dynamic dynJsonStudent;
        public int studentId;
        public static int hourvalue;
        public static int minutevalue;

        /// <summary>
        /// These lists are static, so they are shared by every instance of this page and outlive
        /// it.
        /// </summary>
        public static List<string> StudentFristHalfPresent = new List<string>();
        public static List<string> StudentSecondHalfPresent = new List<string>();
        List<ExamTimeTable> objExamTTList;

        public CollegeTeacherAttendanceTake() 
        {
            InitializeComponent();

            // The page starts with no division selected, so a division has to be chosen before
            // submitting on the no-specialization path.
            divisionPicker.SelectedIndex = -1;


            // This needs the cached teacher details saved earlier. With the empty default,
            // Json.NET returns null and the next line throws.
            var employummberDetail = CrossSettings.Current.GetValueOrDefault("MyCachedUserDetails", "");
            var employummberData = Newtonsoft.Json.JsonConvert.DeserializeObject<Teacher_Details>(employummberDetail);
            employeeId = employummberData.Emp_Number;
            mobileNo = employummberData.Mobile;


            btntodaysDate.Text = DateTime.Now.ToString("dd-MMM-yyyy");
            pickerView.IsVisible = true;
            btntodaysDate.IsVisible = true;

            var searchTapGestureRecognizer = new TapGestureRecognizer();
            searchTapGestureRecognizer.NumberOfTapsRequired = 1;
            btntodaysDate.GestureRecognizers.Add(searchTapGestureRecognizer);
            searchTapGestureRecognizer.Tapped += (s, e) => {
                // The popup receives the current button text as its starting date, plus a key that
                // names which screen opened it.
                PopupNavigation.PushAsync(new CalenderControlPopUp(btntodaysDate.Text, "AttendMarkFristhalf"));
            };

            initPickerView();
        }
        private async void btnsbmStdClass_Clicked(object sender, EventArgs e)
        {
            if(classPicker.SelectedIndex == -1 || SpecializationPicker.SelectedIndex == -1 || SubjectPicker.SelectedIndex == -1 || TimehourPicker.SelectedIndex == -1 || TimeminutePicker.SelectedIndex == -1)
            {
                await DisplayAlert("Select", "Please make a selection", "OK");
            }
            else
            {
                // This flags the first-half "all" tick as set before the student list is shown.
                StausAllFristHalTick = "All  Tick1";

                var specification = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];

                // A class with no specialization is identified by its division. Otherwise the
                // division is sent as "NoDiv" and the specialization id takes its place.
                if ((specification == "No Specialization"))
                {
                    // The division is required only on this branch. The check at the top of the
                    // handler does not cover it.
                    if(divisionPicker.SelectedIndex == -1)
                    {
                        await DisplayAlert("Select", "Please make a selection", "OK");
                    }
                    else
                    {
                        var classSelection = classPicker.Items[classPicker.SelectedIndex];
                        standardId = nameToId[classSelection];

                        var subselection = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                        subId = subjectIdToName[subselection];

                        //for time
                        var hourSelcted = TimehourPicker.Items[TimehourPicker.SelectedIndex];
                        hourvalue = hourpair[hourSelcted];

                        var minuteSelected = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                        minutevalue = minutepair[minuteSelected];


                        // Hour and minute are joined as plain numbers with no separator or
                        // padding, so hour 10 and minute 30 give "1030", and hour 9 with minute 5
                        // gives "95".
                        var hourandMinuteSelected = (hourvalue).ToString() + (minutevalue).ToString();
                        var divisionSelection = divisionPicker.Items[divisionPicker.SelectedIndex];
                        divisionId = divToDivsionaName[divisionSelection];


                        // The existence check uses the date shown on the button, which the
                        // calendar popup can change. "NoSpec" fills the specialization slot in
                        // this branch.
                        var checkExistPresentationTake = await NetSync.checkAtteAllreadycollege(btntodaysDate.Text, standardId, divisionId.ToString(), "NoSpec", subId.ToString(), hourandMinuteSelected);
                        // The server reply is only tested for the substring "AllReady". Any other
                        // reply, including an error text, falls through to loading students.
                        if (checkExistPresentationTake.Contains("AllReady"))
                        {
                            await DisplayAlert("", "Attendance already submitted , you may select another date or Edit attendance", "OK");
                        }
                        else
                        {
                            // The student list is requested for the current date, not for the date
                            // on the button that the existence check used.
                            dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege(mobileNo, standardId, divisionId.ToString(), DateTime.Now.ToString("dd-MMM-yyyy"),"NoSpec");
                            var detail = new StudentList(dynJsonStudent);
                            listViewStudent.ItemsSource = detail;
                            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                            // Every returned student is added to both half-day lists, so the whole
                            // class starts as present for both halves. A null response leaves both
                            // lists unchanged.
                            if (dynJsonStudent != null)
                            {
                                foreach (var item in dynJsonStudent)
                                {
                                    studentId = (Convert.ToInt32(item.student_id));
                                    StudentFristHalfPresent.Add(studentId.ToString());
                                    StudentSecondHalfPresent.Add(studentId.ToString());
                                }
                            }
                            listViewStudent.IsVisible = true;
                            imgTakeAttendance.IsVisible = true;
                            borderListview.IsVisible = true;
                            lblAll1stHalf.IsVisible = true;
                        }
                    }


        }
        else
                {
                    var classSelection = classPicker.Items[classPicker.SelectedIndex];
                    standardId = nameToId[classSelection];

                    var subselection = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                    subId = subjectIdToName[subselection];

                    //for time
                    var hourSelcted = TimehourPicker.Items[TimehourPicker.SelectedIndex];
                    hourvalue = hourpair[hourSelcted];

                    var minuteSelected = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                    minutevalue = minutepair[minuteSelected];


                    var hourandMinuteSelected = (hourvalue).ToString() + (minutevalue).ToString();

                    // This lookup is keyed by the text shown in the specialization picker, so that
                    // text has to match a key in the map.
                    specId = SpecIdToName[specification];

                    // In this branch "NoDiv" goes in the division slot and the specialization id
                    // goes in the following slot, the reverse of the no-specialization call.
                    var checkExistPresentationTake = await NetSync.checkAtteAllreadycollege(btntodaysDate.Text, standardId, "NoDiv", specId.ToString(), subId.ToString(), hourandMinuteSelected);
                    if (checkExistPresentationTake.Contains("AllReady"))
                    {
                        await DisplayAlert("", "Attendance already submitted , you may select another date or Edit attendance", "OK");
                    }
                    else
                    {

                        dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege(mobileNo, standardId, "NoDiv", DateTime.Now.ToString("dd-MMM-yyyy"),specId.ToString());
                        var detailStudent = new StudentList1(dynJsonStudent);
                        listViewStudent.ItemsSource = detailStudent;
                        listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                        if (dynJsonStudent != null)
                        {
                            foreach (var item in dynJsonStudent)
                            {
                                studentId = (Convert.ToInt32(item.student_id));
                                StudentFristHalfPresent.Add(studentId.ToString());
                                StudentSecondHalfPresent.Add(studentId.ToString());
                            }
                        }

                        listViewStudent.IsVisible = true;
                        imgTakeAttendance.IsVisible = true;
                        borderListview.IsVisible = true;
                        lblAll1stHalf.IsVisible = true;

                    }
                }
            }

        }

        private async void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (divisionPicker.SelectedIndex == -1)
            {
            }
        }

        private async void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (classPicker.SelectedIndex == -1)
            {
            }
            else
            {
                // Changing the class clears the division, because divisions depend on the class.
                divisionPicker.SelectedIndex = -1;
                var commonStandard = classPicker.Items[classPicker.SelectedIndex];
                var dynspec = NetSync.FetchCollegeSpecializations(commonStandard);
                if (dynspec != null)
                {
                    foreach (var spec in dynspec)
                    {
                        // The picker shows the name returned by FetchOtherSpec, while the maps
                        // below are keyed by the raw specialization name and id.
                        SpecializationPicker.Items.Add(FetchOtherSpec(spec.specialization_name.ToString(), "language 1").ToString());
                        // Dictionary.Add throws ArgumentException on a key that already exists.
                        // Re-selecting a class that returns the same ids, or two specializations
                        // that share a subject id, will throw.
                        specIdToName.Add(int.Parse(spec.specialization_id.ToString()), spec.specialization_name.ToString());
                        specToSpecId.Add(specIdToName[int.Parse(spec.specialization_id.ToString())], int.Parse(spec.specialization_id.ToString()));
                        // Each specialization row carries ten subject id and name pairs, suffixed
                        // from none up to 9. All ten are stored.
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id), spec.subject_name.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id1), spec.subject_name1.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id2), spec.subject_name2.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id3), spec.subject_name3.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id4), spec.subject_name4.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id5), spec.subject_name5.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id6), spec.subject_name6.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id7), spec.subject_name7.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id8), spec.subject_name8.ToString());
                        subIdToSubName.Add(Convert.ToInt32(spec.subject_id9), spec.subject_name9.ToString());
                    }
                }

                // Both branches select index 0, so the first specialization is chosen
                // automatically once the list loads.
                if (SpecializationPicker.Items.Count > 0)
                {
                    SpecializationPicker.SelectedIndex = 0;
                }
                else
                {
                    SpecializationPicker.SelectedIndex = 0;
                }
            }
        }


        private void btnback_Clicked(object sender, EventArgs e)
        {
            
            // The page pops itself, pushes a fresh attendance menu, and then replaces the main
            // page with another new menu. After this, the menu is the root page.
            Navigation.PopAsync();
            CollegeTeachersTakeAttendance MenuPage = new CollegeTeachersTakeAttendance();
            Navigation.PushAsync(MenuPage);
            App.Current.MainPage = new CollegeTeachersTakeAttendance();
        }
    }
}
