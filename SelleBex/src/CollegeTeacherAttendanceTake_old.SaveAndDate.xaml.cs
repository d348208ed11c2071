/*
 * Handles the save, student loading and date selection of a college attendance page. Picker
 * handlers resolve the chosen names to ids and store them in shared fields (standardId,
 * divisionId, specId, subId, hourvalue, minutevalue). The class picker handler uses these fields
 * to check for an existing record and load the students, putting each one in the present list. The
 * save handler later reads the same fields and lists to send the record. The specialization choice
 * picks the id pair that is sent: "No Specialization" sends the division id with "NoSpec", and any
 * other choice sends "NoDiv" with the spec id.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using System.Linq;
using System.Threading.Tasks;
using SelleBex.NetOps;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SelleBex
{
    public partial class CollegeTeacherAttendanceTake_old : ContentPage
    {




        /// <summary>
        /// Shows the busy indicator, requires at least one marked student, sends the record through
        /// NetSync and turns the reply text into a message for the user. The indicator is switched
        /// off at the end of the empty-selection path and of the send path.
        /// </summary>
        private async void SaveBtn_Clicked(object sender, EventArgs e)
        {

            indicator.IsRunning = true;

            // Awaiting the delay hands control back to the UI loop for 300 ms, so the running
            // indicator can be drawn before the rest of the handler runs.
            await Task.Delay(300);

            // Only the first-half lists are checked, and nothing is sent when both are empty.
            if (StudentFristHalfPresent.Count == 0 && StudentFristHalfAbsent.Count == 0)
            {

                await DisplayAlert("Attendance", "Please make a selection", "OK");
            }
            else
            {

                // This relies on a specialization having been picked, because a SelectedIndex of
                // -1 would make the Items lookup throw.
                var selectedSpecialization = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
                // The two stored values are joined with no separator, so 10 and 30 give "1030",
                // the same time string the class picker handler passes to the check.
                var currenttime = string.Concat(hourvalue, minutevalue);
                string attendanceResult = string.Empty;

                if (selectedSpecialization == "No Specialization")
                {
                    // Each list is sent as one comma-joined string of ids, so present ids 4 and 9
                    // become "4,9" and an empty absent list becomes an empty string.
                    attendanceResult = await NetSync.saveStudentAttendanceCollege(btntodaysDate.Text,
                                                                                  string.Join(",", StudentFristHalfPresent.ToArray()),
                                                                                  string.Join(",", StudentFristHalfAbsent.ToArray()),
                                                                                  school_id,
                                                                                  standardId,
                                                                                  divisionId.ToString(),
                                                                                  mobileNo,
                                                                                         "NoSpec",
                                                                                  subId.ToString(),
                                                                                  currenttime);
                }
                else
                {
                    attendanceResult = await NetSync.saveStudentAttendanceCollege(btntodaysDate.Text,
                                                                                      string.Join(",", StudentFristHalfPresent.ToArray()),
                                                                                  string.Join(",", StudentFristHalfAbsent.ToArray()),
                                                                                  school_id,
                                                                                  standardId,
                                                                                  "NoDiv",
                                                                                  mobileNo,
                                                                                  specId.ToString(),
                                                                                  subId.ToString(),
                                                                                  currenttime);
                }



                // The reply is compared exactly and with case, so any other text, including an
                // error message, falls through to the failure alert.
                if (attendanceResult == "success" || attendanceResult == "Allready" || attendanceResult == "Holiday")
                {

                    if (attendanceResult == "success")
                    {
                        await DisplayAlert("Attendance", "Attendance Sent Successfully", "OK");
                        // Only a successful send calls clearDate; the holiday and
                        // already-submitted replies keep the current selections so another date
                        // can be chosen.
                        clearDate();
                    }
                    else if (attendanceResult == "Holiday")
                    {
                        await DisplayAlert("Attendance", "Selected Date is holiday", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Attendance", "Attendance already submitted , you may select another date or Edit attendance", "OK");
                    }


                }
                else
                {

                    await DisplayAlert("Attendance", "Unable to Send Attendance,Please try again", "OK");


                }


            }
            indicator.IsRunning = false;
        }


        bool isFirstTime = true;

        /// <summary>
        /// Runs when the class picker changes and needs the class, specialization, subject, hour
        /// and minute pickers all set. It resolves the chosen names through the lookup
        /// dictionaries, asks the server whether attendance exists for that date, subject and time,
        /// and loads the student list only when it does not.
        /// </summary>
        private async void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (classPicker.SelectedIndex != -1 && SpecializationPicker.SelectedIndex != -1
               && SubjectPicker.SelectedIndex != -1 && TimehourPicker.SelectedIndex != -1
               && TimeminutePicker.SelectedIndex != -1)
            {

                var selected = classPicker.Items[classPicker.SelectedIndex];
                standardId = nameToId[selected];


                var selectedSpec = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];

                var selected_sub = SubjectPicker.Items[SubjectPicker.SelectedIndex];

                subId = subjectNameToId[selected_sub];

               

                var selectHour = TimehourPicker.Items[TimehourPicker.SelectedIndex];

                hourvalue = hourpair[selectHour];

                var selectmin = TimeminutePicker.Items[TimeminutePicker.SelectedIndex];

                minutevalue = minutepair[selectmin];

                // The time key here is built the same way as in the save handler, so the check and
                // the save send the same time for one selection.
                var attendanceTime = string.Concat(hourvalue, minutevalue);

                string visibility = "";

                if (selectedSpec != "No Specialization")
                {
                    specId = specializationNameToId[selectedSpec];
                    // This branch matches the save call: a chosen specialization sends "NoDiv"
                    // with the spec id, and "No Specialization" sends the division id with
                    // "NoSpec", as SaveBtn_Clicked does. The check and the save therefore pass
                    // the same id pair for one selection.
                    visibility = await NetSync.checkAtteAllreadycollege(btntodaysDate.Text, standardId, "NoDiv", specId.ToString(), subId.ToString(), attendanceTime);
                }
                else
                {
                    // The guard above covers only the other four pickers, so a missing division is
                    // asked for here, as the Show button does.
                    if (divisionPicker.SelectedIndex == -1)
                    {
                        await DisplayAlert("Select", "Please make a selection", "OK");
                        return;
                    }
                    var selectedDiv = divisionPicker.Items[divisionPicker.SelectedIndex];
                    divisionId = divisionNameToId[selectedDiv];
                    visibility = await NetSync.checkAtteAllreadycollege(btntodaysDate.Text, standardId, divisionId.ToString(), "NoSpec", subId.ToString(), attendanceTime);
                }




                // This is a substring match, so any reply that lacks "AllReady", including a
                // failure, goes on to load the students.
                if (visibility.Contains("AllReady"))
                {
                    await DisplayAlert("", "Attendance already submitted , you may select another date or Edit attendance", "OK");
                }
                else
                {
                    if (selectedSpec != "No Specialization")
                    {
                        specId = specializationNameToId[selectedSpec];

                        // The student list is requested for the device's current date, not for the
                        // text on btntodaysDate, and the MMM month name follows the current
                        // culture.
                        dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege(mobileNo, standardId, "NoDiv", DateTime.Now.ToString("dd-MMM-yyyy"), specId.ToString());
                    }
                    else
                    {
                        var selectedDiv = divisionPicker.Items[divisionPicker.SelectedIndex];
                        divisionId = divisionNameToId[selectedDiv];
                        dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege(mobileNo, standardId, divisionId.ToString(), DateTime.Now.ToString("dd-MMM-yyyy"), "NoSpec");
                    }


                    // The list source and template are replaced on each load, so the view shows
                    // only the students from the latest request.
                    var rootStudent = new StudentList(dynJsonStudent);
                    listViewStudent.ItemsSource = rootStudent;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

                    StudentFristHalfPresent.Clear();

                    if (dynJsonStudent != null)
                    {
                        // Every loaded student starts in the present list; nothing here fills the
                        // absent list, so any absent entries come from elsewhere. The present list
                        // is cleared first, so a second selection does not add the same ids again.
                        foreach (dynamic x in dynJsonStudent)
                        {
                            // Each student_id is converted to an int and back to a string, so the
                            // present list holds plain decimal ids in the same form the save
                            // joins.
                            studentId = Convert.ToInt32(x.student_id);
                            StudentFristHalfPresent.Add(studentId.ToString());
                        }
                    }
                }

                selectedSpec = null;
            }
            else
            {


                await DisplayAlert("Select", "Please make a selection", "OK");


            }

        }


        /// <summary>
        /// Stores the class and division ids when a division is chosen. It reads the class picker
        /// as well, so it relies on a class having been picked first.
        /// </summary>
        private async void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {


            if (divisionPicker.SelectedIndex != -1)
            {

                var selected = classPicker.Items[classPicker.SelectedIndex];
                standardId = nameToId[selected];


                var selectedDiv = divisionPicker.Items[divisionPicker.SelectedIndex];
                divisionId = divisionNameToId[selectedDiv];




            }


        }


        /// <summary>
        /// Opens the calendar popup for the "Take" mode once a class and a division are picked. It
        /// sets the shared TeacherAttendanceEdit.flag to 1 first and then passes that value, the
        /// date button and the school details to the popup.
        /// </summary>
        private async void BtntodaysDateTapped(object sender, EventArgs e)
        {


            // A division is required here even when a specialization is chosen, although the save
            // then sends "NoDiv" in place of a division id.
            if (classPicker.SelectedIndex == -1 || divisionPicker.SelectedIndex == -1)
            {

                await DisplayAlert("Attendance", "Please select Standard", "Ok");


            }
            else
            {
                TeacherAttendanceEdit.flag = 1;

                CalanderPopUp page = new CalanderPopUp(btntodaysDate, TeacherAttendanceEdit.flag, mobileNo, school_id, schoolLogo, "Take");




                // The handler is attached to each new popup before it is pushed, so MyOnAppearing
                // runs when that popup closes.
                page.Disappearing += MyOnAppearing;
                await Navigation.PushPopupAsync(page);
            }


        }


    }
}
