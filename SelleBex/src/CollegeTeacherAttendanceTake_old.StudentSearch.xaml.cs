/*
 * Loads a class's students for attendance when the page is in mode 2. It first asks the server
 * whether attendance for the chosen date, class, subject and time already exists. If it does, the
 * user is alerted and the list is emptied. Otherwise it binds today's student roster to the list
 * and marks every student present for both halves of the day.
 */
using System;
using SelleBex.NetOps;
using Xamarin.Forms;

namespace SelleBex
{
    public partial class CollegeTeacherAttendanceTake_old : ContentPage
    {
        //.....Student Class listing....
        async void btnStudsearch205_Clicked(object sender, System.EventArgs e)
        {
            // Runs before any lookup, so each search starts from a fresh selection.
            ClearStudentSelection ();

            // Requires a picker selection, and the chosen text decides which identifiers are sent.
            string Specialization = ((string)SpecializationPicker.Items[SpecializationPicker.SelectedIndex] );

            String time;
            // Hour and minute are joined without padding, so hour 9 and minute 5 give "95".
            time = String.Concat (hourvalue.ToString (), minutevalue.ToString ());

            // For any other flag value the handler does nothing after clearing the selection.
            if (TeacherAttendanceEdit.flag == 2) {

                var checkresult = "";
                // "No Specialization" sends "NoDiv" with specId; any other choice sends divisionId
                // with "NoSpec".
                if (Specialization=="No Specialization") {
                    checkresult =await NetSync.checkAtteAllreadycollege(btntodaysDate.Text,standardId,"NoDiv",specId.ToString(),subId.ToString(),time);
                } else {
                    checkresult = await NetSync.checkAtteAllreadycollege (btntodaysDate.Text, standardId, divisionId.ToString (), "NoSpec",subId.ToString(),time);
                }

                // A reply containing "AllReady" means attendance already exists for this
                // combination.
                if (checkresult.Contains ("AllReady")) {
                    await DisplayAlert ("", "Attendance already submitted , you may select another date or Edit attendance", "OK");

                    listViewStudent.ItemsSource = null;
                }else{
                    if (Specialization == "No Specialization") {
                        // The roster request uses today's date rather than the date shown on
                        // btntodaysDate.
                        dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege (mobileNo, standardId, "NoDiv", DateTime.Now.ToString ("dd-MMM-yyyy"), specId.ToString());
                    } else {
                        dynJsonStudent = NetSync.GetStudListClassWise_withDatecollege (mobileNo, standardId, divisionId.ToString (), DateTime.Now.ToString ("dd-MMM-yyyy"), "NoSpec");
                    }
                    var Student = new StudentList (dynJsonStudent);

                    listViewStudent.ItemsSource = Student;
                    listViewStudent.ItemTemplate = new DataTemplate (typeof(UserCell));
                    if (dynJsonStudent!=null){

                        foreach (var objectname in dynJsonStudent) {

                            // Each returned student id is added to both present lists, so everyone
                            // starts out present.
                            studentId = Convert.ToInt32(objectname.student_id);
                            CollegeTeacherAttendanceTake_old.StudentFristHalfPresent.Add(this.studentId.ToString());
                            CollegeTeacherAttendanceTake_old.StudentSecondHalfPresent.Add(this.studentId.ToString());

                        }


                    }
                }
            }

        }


    }
}
