/*
 * Validates the picker selections, turns the chosen names into ids through lookup dictionaries,
 * and asks the server whether attendance already exists for that date, class, subject and time. If
 * it does not, the student list for the date is loaded into the list view. When "No
 * Specialization" is chosen, the division picker supplies the grouping and "NoSpec" stands in for
 * the specialization. Otherwise the specialization id is used and "NoDiv" stands in for the
 * division. The resolved ids, the student data and the four half-day id lists are stored in fields
 * of the page rather than in locals.
 */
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
    public partial class CollegeTeacherAttendanceTake : ContentPage
    {
        private async void btnShowStudents_Clicked(object sender, EventArgs e)
        {
            // A SelectedIndex of -1 means nothing is chosen. The division picker is not part of
            // this check, because it only matters on the no-specialization path, where it is
            // checked separately.
            if(classPicker.SelectedIndex == -1 || SpecializationPicker.SelectedIndex == -1 || SubjectPicker.SelectedIndex == -1 || TimehourPicker.SelectedIndex == -1 || TimeminutePicker.SelectedIndex == -1)
            {
                await DisplayAlert("Select", "Please make a selection", "OK");
            }
            else
            {
                // This field is set to the same value every time a valid selection is shown,
                // before either path runs.
                StausAllFristHalTick = "All  Tick1";

                var specification = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];

                // Only this exact picker text selects the division-based path. Any other item must
                // be a key of specializationNameToId.
                if ((specification == "No Specialization"))
                {
                    if(divisionPicker.SelectedIndex == -1)
                    {
                        await DisplayAlert("Select", "Please make a selection", "OK");
                    }
                    else
                    {
                        var classSelection = classPicker.Items[classPicker.SelectedIndex];
                        standardId = nameToId[classSelection];

                        var subselection = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                        subId = subjectNameToId[subselection];

                        //for time
                        var hourSelcted = TimehourPicker.Items[TimehourPicker.SelectedIndex];
                        hourvalue = hourpair[hourSelcted];

                        var minuteSelected = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                        minutevalue = minutepair[minuteSelected];


                        // This is string concatenation, not addition. For example, values 10 and
                        // 30 give "1030", and the result is sent as the time of the lecture.
                        var hourandMinuteSelected = (hourvalue).ToString() + (minutevalue).ToString();
                        var divisionSelection = divisionPicker.Items[divisionPicker.SelectedIndex];
                        divisionId = divisionNameToId[divisionSelection];


                        // The arguments are the date, class, division id, "NoSpec" in the
                        // specialization slot, the subject and the time. The other path swaps
                        // these placeholders.
                        var checkExistPresentationTake = await NetSync.checkAtteAllreadycollege(btntodaysDate.Text, standardId, divisionId.ToString(), "NoSpec", subId.ToString(), hourandMinuteSelected);
                        // The response is treated as a marker: if it contains "AllReady" anywhere,
                        // no list is loaded.
                        if (checkExistPresentationTake.Contains("AllReady"))
                        {
                            await DisplayAlert("", "Attendance already submitted , you may select another date or Edit attendance", "OK");
                        }
                        else
                        {
                            // The student list is requested for the date on the button that the
                            // existence check used.
                            dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege(mobileNo, standardId, divisionId.ToString(), btntodaysDate.Text,"NoSpec");
                            // This path wraps the data in StudentList, while the specialization
                            // path uses StudentList1. Both are shown with UserCell.
                            var detail = new StudentList(dynJsonStudent);
                            listViewStudent.ItemsSource = detail;
                            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                            // Every returned student is added to both half-day lists, so the whole
                            // class starts as present for both halves. The lists are cleared first,
                            // so showing the list again starts them afresh.
                            StudentFristHalfPresent.Clear();
                            StudentFristHalfAbsent.Clear();
                            StudentSecondHalfPresent.Clear();
                            StudentSecondHalfAbsent.Clear();
                            // When the request yields null, the loop is skipped, so the four lists
                            // stay empty after the clearing above.
                            if (dynJsonStudent != null)
                            {
                                foreach (var item in dynJsonStudent)
                                {
                                    // Each id goes through int and back to string, so both lists
                                    // hold the plain decimal form. A student_id that cannot be
                                    // converted throws here.
                                    studentId = (Convert.ToInt32(item.student_id));
                                    StudentFristHalfPresent.Add(studentId.ToString());
                                    StudentSecondHalfPresent.Add(studentId.ToString());
                                }
                            }
                            // The list and the attendance controls become visible only after a
                            // list has been loaded, not after a failed selection or a duplicate
                            // check.
                            listViewStudent.IsVisible = true;
                            imgTakeAttendance.IsVisible = true;
                            borderListview.IsVisible = true;
                            lblAll1stHalf.IsVisible = true;
                        }
                    }


        }
        else
                {
                    // The division is not required on this path, so an unselected division picker
                    // does not block it.
                    var classSelection = classPicker.Items[classPicker.SelectedIndex];
                    standardId = nameToId[classSelection];

                    var subselection = SubjectPicker.Items[SubjectPicker.SelectedIndex];
                    subId = subjectNameToId[subselection];

                    //for time
                    var hourSelcted = TimehourPicker.Items[TimehourPicker.SelectedIndex];
                    hourvalue = hourpair[hourSelcted];

                    var minuteSelected = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                    minutevalue = minutepair[minuteSelected];


                    var hourandMinuteSelected = (hourvalue).ToString() + (minutevalue).ToString();

                    specId = specializationNameToId[specification];

                    // "NoDiv" takes the division slot and the specialization id takes the slot
                    // that received "NoSpec" on the other path.
                    var checkExistPresentationTake = await NetSync.checkAtteAllreadycollege(btntodaysDate.Text, standardId, "NoDiv", specId.ToString(), subId.ToString(), hourandMinuteSelected);
                    if (checkExistPresentationTake.Contains("AllReady"))
                    {
                        await DisplayAlert("", "Attendance already submitted , you may select another date or Edit attendance", "OK");
                    }
                    else
                    {

                        // The specialization id is passed as the last argument, where the other
                        // path passes "NoSpec".
                        dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege(mobileNo, standardId, "NoDiv", btntodaysDate.Text,specId.ToString());
                        var detailStudent = new StudentList1(dynJsonStudent);
                        listViewStudent.ItemsSource = detailStudent;
                        listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                        // As on the other path, the lists are cleared before they are refilled, so
                        // showing the students again starts every student as present for both
                        // halves.
                        StudentFristHalfPresent.Clear();
                        StudentFristHalfAbsent.Clear();
                        StudentSecondHalfPresent.Clear();
                        StudentSecondHalfAbsent.Clear();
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

        /// <summary>
        /// Changing the division sets no field here. The division is read only when the students
        /// are shown.
        /// </summary>
        private async void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (divisionPicker.SelectedIndex == -1)
            {
            }
        }

    }
}
