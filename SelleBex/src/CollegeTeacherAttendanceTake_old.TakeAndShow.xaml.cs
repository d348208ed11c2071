/*
 * This code runs a teacher's attendance page. Changing the class picker reloads the specialization
 * and division pickers. showstudents fetches today's students, with each student's earlier
 * attendance events, and binds them as rows of listViewStudent. insertAtten reads the status image
 * of every row and builds attendance events and per-student records. It then posts them, shows a
 * summary message and, when anyone is absent, sends an SMS. The methods share page fields such as
 * nameToId, specializationNameToId, divisionNameToId, schoolid, userId and myArrayData. A class,
 * specialization, division and subject must be chosen and showstudents must have run before
 * insertAtten can post.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using SelleBex.NetOps;
using Newtonsoft.Json;
using Xamarin.Forms;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Connectivity;

namespace SelleBex
{
    public partial class CollegeTeacherAttendanceTake_old : ContentPage
    {
       
        /// <summary>
        /// insertAtten is called without await. It runs synchronously until its first await that
        /// does not finish at once, so its row loop reads the pickers before the resets below run.
        /// The exception is when the hour/minute alert stops it early; in that case the pickers are
        /// cleared while the alert is showing.
        /// </summary>
        private void buttonTakeAttendance_clicked(object sender, EventArgs e)
        {
      

           insertAtten();

                        


            // Setting classPicker to -1 leaves its dependent pickers alone, because
            // classPicker_SelectedIndexChanged ignores index -1.
            classPicker.SelectedIndex = -1;
            divisionPicker.SelectedIndex = -1;
            SpecializationPicker.SelectedIndex = -1;
            SubjectPicker.SelectedIndex = -1;
            TimehourPicker.SelectedIndex = -1;
            TimeminutePicker.SelectedIndex = -1;

            // With ItemsSource null, a second tap makes insertAtten return at once until
            // showstudents loads rows again.
            listViewStudent.ItemsSource = null;
            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

        }

   
        /// <summary>
        /// Does nothing, and shows nothing, when the device has no connection. The whole take
        /// depends on the visible rows of listViewStudent, read through TemplatedItems, and not on
        /// the data list behind them.
        /// </summary>
        public async void insertAtten()
        {
            if (CrossConnectivity.Current.IsConnected)
            {   
                // Maps roll number to the short held in the first-name label's ClassId, for rows
                // that are not Present. Dictionary.Add throws ArgumentException if two rows share
                // a roll number.
                Dictionary<string, short> studentList = new Dictionary<string,short>();

                Console.WriteLine("Take Atten testest");
                // Declared once for the whole row loop, not per row, and only ever set to true.
                bool flag=false;
                // Starts empty on every call. It collects one dictionary per attendance event and
                // is serialized and posted as the currentEvents argument.
                List<Dictionary<string,string>> currentEventsList = new List<Dictionary<string,string>>();
                // Nothing is taken when no student list has been loaded, because ItemsSource is
                // then null.
                if (listViewStudent.ItemsSource == null)
                    return;
                // ItemsSource is a non-generic IEnumerable, so it is cast and counted to get the
                // row total that the loop and the summary checks use.
                int totalCount = listViewStudent.ItemsSource.Cast<object>().Count();

                Debug.WriteLine("\n toatal count = " +totalCount);

                // These counters decide the summary message and whether an SMS is sent after the
                // loop.
                int holidayCount=0,presentCount=0,halfPresentCount=0,absentCount=0;

                for (int i = 0; i<totalCount;i++)
                { 
                    
                    // Both copies hold the same value as i; the row lookup below uses the last
                    // one.
                    int iTemp = i;
                    
                    int rowToReloadInt =  iTemp;
                    
                    // TemplatedItems is read at index i, the row of the item being counted.
                    ViewCell rowToReload = (ViewCell)listViewStudent.TemplatedItems[rowToReloadInt];
                    // The image's ClassId carries the row status: "holiday", "Present" or
                    // "HalfPresent". Any other value, including "Absent", is counted as absent
                    // here.
                    Image image = (Image)rowToReload.FindByName("AttenImage1");                 

                  
                    if (image.ClassId == "holiday")
                    {
                        holidayCount++;
                    }
                    else if(image.ClassId == "Present")
                    {
                        // Entries for a row are added only later in the same iteration. With
                        // distinct roll numbers, therefore, both counts stay zero here, and the
                        // adjustment only matters when an earlier row had the same roll number.
                        int extraAbsentCount = 0,extraPresentCount=0;
                        if(currentEventsList.Count != 0){
                            for(int j=0;j<currentEventsList.Count;j++)
                            {
                                if(currentEventsList[j]["rollNumber"] == ((Label)rowToReload.FindByName("Rollno")).Text && currentEventsList[j]["state"] == "A")
                                {
                                    extraAbsentCount++;
                                }
                                else if(currentEventsList[j]["rollNumber"] == ((Label)rowToReload.FindByName("Rollno")).Text && currentEventsList[j]["state"] == "P")
                                {
                                    extraPresentCount++;
                                }

                            }
                        }
                        // Example: one earlier "A" entry and no "P" entry for this roll number
                        // gives presentCount + 1 - 1 + 0, so the row adds nothing.
                        presentCount = presentCount + 1 - extraAbsentCount + extraPresentCount;
                    }
                    else if(image.ClassId == "HalfPresent")
                        halfPresentCount++;
                    else
                        absentCount++; 




                  
                    // Holiday rows only feed the counter; they get no record and no event. Inside
                    // this block working_day is therefore always "1".
                    if (image.ClassId != "holiday")
                    {
                     
                        // The check runs for each non-holiday row. Returning here ends the whole
                        // take with nothing posted, although earlier rows may already be in
                        // myArrayData.
                        if (TimehourPicker.SelectedIndex == -1 || TimeminutePicker.SelectedIndex == -1)
                        {
                            await DisplayAlert(null, "Please select the hour and minute", "OK");
                            return;
                        }
                        // Per-student record. Only its rollNumber and division_mapping_id reach
                        // myArrayData.
                        Dictionary<string, string> myArray1 = new Dictionary<string, string>();

                        myArray1["rollNumber"] = ((Label)rowToReload.FindByName("Rollno")).Text;
                        myArray1["division_mapping_id"] = divisionId.ToString();

                        Label label1 = (Label)rowToReload.FindByName("lableFirstName");
                        // Absent, HalfPresent and any other non-Present rows go into studentList.
                        if(image.ClassId != "Present" )
                        studentList.Add(((Label)rowToReload.FindByName("Rollno")).Text,Convert.ToInt16(label1.ClassId));
                        
                        // Looks for an earlier "A" event for this roll number. If one is found, it
                        // is switched to "P" and a new entry with the picked time is appended; if
                        // none is found, a fresh "P" entry is added.
                        if (image.ClassId == "Present")
                        {

                            if(currentEventsList.Count != 0)
                            {
                                // Count is re-read on every pass, so entries appended inside this
                                // loop are visited too. An appended entry has state "P" and does
                                // not match the "A" test again.
                                for(int j=0;j<currentEventsList.Count;j++)
                                {
                                    if(currentEventsList[j]["rollNumber"] == myArray1["rollNumber"] && currentEventsList[j]["state"] == "A")
                                    {
                                        flag=true;
                                       Dictionary<string,string> _tempDict = new Dictionary<string,string>();
                                        // The "starttime" and "endtime" keys are copied only when
                                        // the matched event holds them; no entry added in this
                                        // method ever sets them.
                                        _tempDict["rollNumber"] = myArray1["rollNumber"];
                                        _tempDict["state"] = "P";
                                        string startValue, endValue;
                                        if (currentEventsList[j].TryGetValue("starttime", out startValue))
                                            _tempDict["startime"] = startValue;
                                        if (currentEventsList[j].TryGetValue("endtime", out endValue))
                                            _tempDict["endtime"] = endValue;
                                        // The event time joins the two picker texts with a colon;
                                        // for example, items "10" and "30" give "10:30".
                                        _tempDict["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                                        currentEventsList[j]["state"] = "P";
                                        currentEventsList.Add(_tempDict);
                                    }
                                }
                                // A fresh "P" entry is only added when no "A" event was matched;
                                // because flag is loop-wide, a match on any earlier row also
                                // counts.
                                if(flag==false)
                                {
                                    Dictionary<string,string> _tempDic = new Dictionary<string,string>();
                                    _tempDic["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];                                            
                                    _tempDic["rollNumber"] = myArray1["rollNumber"];
                                    _tempDic["state"] = "P";  
                                    currentEventsList.Add(_tempDic);
                                }

                            }
                            else
                            {
                                Dictionary<string,string> tempDict = new Dictionary<string,string>();
                                tempDict["rollNumber"] = myArray1["rollNumber"];                    
                                tempDict["state"] = "P";
                                tempDict["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                                currentEventsList.Add(tempDict);
                            }

                            myArray1["attendance"] = "P";
                            
                         
                        }
                        // Mirrors the Present branch: a matched "P" event is switched to "A" and
                        // an entry with the picked time is appended; otherwise a fresh "A" entry
                        // is added.
                        if (image.ClassId == "Absent")
                        {
                            
                             if(currentEventsList.Count != 0)
                            {
                                
                                for(int j=0;j<currentEventsList.Count;j++)
                                {
                                    if(currentEventsList[j]["rollNumber"] == myArray1["rollNumber"] && currentEventsList[j]["state"] == "P")
                                    {
                                        flag=true;
                                        Dictionary<string,string> _tempDict = new Dictionary<string,string>();
                                        _tempDict["startime"] = currentEventsList[j]["starttime"];
                                        _tempDict["endtime"] = currentEventsList[j]["endtime"];
                                        _tempDict["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                                        // The matched entry is changed in place, so its new state
                                        // is what gets serialized.
                                        currentEventsList[j]["state"] = "A";
                                        currentEventsList.Add(_tempDict);
                                        
                                    }
                                }
                                if(flag==false)
                                {
                                    Dictionary<string,string> _tempDic = new Dictionary<string,string>();
                                    _tempDic["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];                                            
                                    _tempDic["rollNumber"] = myArray1["rollNumber"];
                                    _tempDic["state"] = "A";  
                                    currentEventsList.Add(_tempDic);
                                }

                            }
                            else
                            {
                                Dictionary<string,string> tempDict = new Dictionary<string,string>();
                                tempDict["rollNumber"] = myArray1["rollNumber"];
                                tempDict["state"] = "A";
                                tempDict["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                                currentEventsList.Add(tempDict);
                            }




                            myArray1["attendance"] = "A";
                           
                        }
                        // A matched "A" event becomes "HP". Half presence is recorded with the
                        // state code "HP", not "HalfPresent".
                        if (image.ClassId == "HalfPresent")
                        {

                           
                             if(currentEventsList.Count != 0)
                            {                               
                                
                                for(int j=0;j<currentEventsList.Count;j++)
                                {
                                    if(currentEventsList[j]["rollNumber"] == myArray1["rollNumber"] && currentEventsList[j]["state"] == "A")
                                    {
                                        flag=true;
                                        
                                        Dictionary<string,string> _tempDict = new Dictionary<string,string>();
                                        _tempDict["startime"] = currentEventsList[j]["starttime"];
                                        _tempDict["endtime"] = currentEventsList[j]["endtime"];
                                        _tempDict["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                                        // The earlier entry keeps its roll number and now carries
                                        // state "HP".
                                        currentEventsList[j]["state"] = "HP";
                                        currentEventsList.Add(_tempDict);
                                    }
                                }
                                if(flag==false)
                                {
                                    Dictionary<string,string> _tempDic = new Dictionary<string,string>();
                            _tempDic["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];                                            
                                    _tempDic["rollNumber"] = myArray1["rollNumber"];
                                    _tempDic["state"] = "HP";  
                                    currentEventsList.Add(_tempDic);
                                }

                            }
                            else
                            {
                                Dictionary<string,string> tempDict = new Dictionary<string,string>();
                                tempDict["rollNumber"] = myArray1["rollNumber"];                    
                                tempDict["state"] = "HP";
                                tempDict["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                                currentEventsList.Add(tempDict);
                            }


                            myArray1["attendance"] = "HP";
                            
                        }
                        // From here every non-holiday row needs a class, a specialization and a
                        // subject selection. Items[-1] throws, and a name missing from nameToId or
                        // specializationNameToId throws KeyNotFoundException.
                        myArray1["school_id"] = schoolid.ToString();
                        myArray1["working_day"] = image.ClassId == "holiday" ? "0" : "1";
                        myArray1["event"] = TimehourPicker.Items[TimehourPicker.SelectedIndex] + ":" + TimeminutePicker.Items[TimeminutePicker.SelectedIndex];
                        // Names are turned into ids through specializationNameToId, which
                        // classPicker_SelectedIndexChanged fills.
                        myArray1["specialization"] = SpecializationPicker.Items[SpecializationPicker.SelectedIndex] == "No Specialization" ? "NoSpec" : specializationNameToId[SpecializationPicker.Items[SpecializationPicker.SelectedIndex]].ToString();
                        myArray1["standard"] = nameToId[classPicker.Items[classPicker.SelectedIndex]].ToString();
                        // The subject is sent as its picker position, not a looked-up id, so the
                        // order of the picker items must match what the server expects.
                        myArray1["subject"] = SubjectPicker.SelectedIndex.ToString();
                        // The local date is used, formatted like 2024-01-31, with no time of day.
                        myArray1["date"] = DateTime.Now.ToString("yyyy-MM-dd");
                        // userId is the value last set by showstudents.
                        myArray1["user"] = userId.ToString();
                        // myArrayData is keyed by roll number, so a repeated roll number
                        // overwrites the earlier division id. This dictionary is what gets
                        // serialized and posted as the main payload.
                        myArrayData[myArray1["rollNumber"]] = myArray1["division_mapping_id"];

                    }

                }
                // The event list is serialized after the loop, so every in-place state change
                // above is included.
                string abseneeesjson =JsonConvert.SerializeObject(currentEventsList);
                Debug.WriteLine("\n\n Absentees = "+abseneeesjson);

                
                string json = JsonConvert.SerializeObject(myArrayData);
                // phnno is serialized as JSON text, and the all-absent case below cuts that text,
                // not the raw value.
                string phoneno = JsonConvert.SerializeObject(phnno);

                // Example: with 30 rows, 28 present and 2 absent, none of the all-rows tests
                // match, and absentCount 2 selects the absence message.
                string str;

                // The comparisons use the full row count, so "all holiday", "all present" or
                // "all absent" means every row matches.
                if (holidayCount == totalCount)
                    str = "Holiday";
                else if (presentCount == totalCount)
                    str ="Class attendance taken";
                else if (absentCount == totalCount)
                {
                    // The message is built from StudentOperations.userName passed through
                    // smallCaps.SmallCap; no per-row name is used.
                    str ="Sir/Madam\n\nMy child "+ smallCaps.SmallCap(StudentOperations.userName) + " will not be atttending school today";
                    // Keeps 11 characters starting at index 6 of the JSON text. Substring throws
                    // ArgumentOutOfRangeException when that text is shorter than 17 characters.
                    phoneno = phoneno.Substring(6,11);
                }else
                {
                    if(absentCount == 0)
                        str = "Class attendance taken";
                    else
                        str ="Sir/Madam\n\nMy child " + smallCaps.SmallCap(StudentOperations.userName) + " will not be atttending school today";
                }



                // The post awaits the network call with both JSON strings; the record payload goes
                // first and the events go as currentEvents.
                try{

                  // Alerts and popups only run if the post succeeds; any exception is caught, the
                  // teacher is told, and the SMS step below is skipped.
                  var result = await NetSyncTeacher.attendancePostJson(json,currentEvents:abseneeesjson);

                  // Every page on the Rg.Plugins popup stack is closed before the summary alert is
                  // shown.
                  await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
                    await DisplayAlert(null, str, "OK");
                }catch(Exception e){
                    // The exception message is written to the console, and the teacher sees a
                    // generic alert.
                    Console.WriteLine("\n attendance insertion failed: " + e.Message);
                    await DisplayAlert(null, "Attendance could not be saved. Please try again.", "OK");
                    return;
                }

                // After a successful post the SMS goes whenever any student is absent, using the
                // phone text, which is cut down only in the all-absent case.
                if (absentCount > 0)
                    SmsOp.PostSms(phoneno, str,"false");

           }
        
       

        }
       
        

        /// <summary>
        /// Needs a selection in all four pickers before it runs: Items[-1] throws, and each name
        /// lookup throws KeyNotFoundException for an unknown name. The subject is sent as its
        /// picker position, just as insertAtten sends it.
        /// </summary>
        async public void showstudents()
        {

            string studjson = await NetSyncTeacher.FetchStudentList(DateTime.Now.ToString("yyyy-MM-dd"), nameToId[classPicker.Items[classPicker.SelectedIndex]].ToString()  , (SpecializationPicker.Items[SpecializationPicker.SelectedIndex] == "No Specialization" ? "NoSpec" : specializationNameToId[SpecializationPicker.Items[SpecializationPicker.SelectedIndex]].ToString()), schoolid.ToString(), divisionNameToId[divisionPicker.Items[divisionPicker.SelectedIndex]].ToString(), sub:SubjectPicker.SelectedIndex.ToString());
            // Sets the userId that insertAtten later writes into each record, so showstudents has
            // to run before a take.
            userId = existingUserDetails.TeacherOperations.GetUserId();
            Console.WriteLine("user id="+userId.ToString());
            // The response is read as dynamic JSON. Fields such as attendance_for_the_day,
            // roll_number and first_name are looked up at run time, and a missing one throws only
            // when it is accessed.
            dynJsonstudlist = JsonConvert.DeserializeObject(studjson);
            
            // For the "Library" subject attendance is posted once the list below is built.
            
            List<object[]> data = new List<object[]>();

            // Each array element is one student, and each becomes one row.
            foreach (var obj in dynJsonstudlist)
            {
                String attendanceEventsJson = obj.attendance_for_the_day.ToString();
                Console.WriteLine("\n\n\n AttendanceEvents"+attendanceEventsJson);
                TeacherCollegeAttendanceClassObject tccao = new TeacherCollegeAttendanceClassObject();

                foreach (var attendanceEventTemp in obj.attendance_for_the_day)
                {
                    Console.WriteLine("\n" + attendanceEventTemp.ToString());

                    AttendanceForTheDay temp = new AttendanceForTheDay();
                    // DateTime.Parse uses the current culture. Each time is reformatted as 12-hour
                    // text; for example, "14:05:00" becomes "02:05 PM" in an English culture.
                    String startTime = attendanceEventTemp["start_time"].ToString(), endTime = attendanceEventTemp["end_time"].ToString(), attendanceState = attendanceEventTemp["attendance_state"].ToString();
                    temp.start_time = DateTime.Parse(startTime).ToString("hh:mm tt");
                    temp.end_time = DateTime.Parse(endTime).ToString("hh:mm tt");
                    temp.attendance_state = attendanceState;
                    tccao.attendanceEvents.Add(temp);
                }

                String dayAttendanceState = obj.attendance_state.ToString();

              // After the per-event entries, one EventClass built from the student's overall day
              // state is appended, so it always comes last in the list.
              var singleAttendanceForEvent = new TeacherCollegeAttendanceClassObject.EventClass(dayAttendanceState);
                tccao.attendanceEvents.Add(singleAttendanceForEvent);

                
                // Each row is an object array in this order: events, roll number, formatted first
                // name, present flag and phone number.
                data.Add(new object[] {tccao.attendanceEvents, obj.roll_number.ToString(), smallCaps.SmallCap(obj.first_name.ToString()), obj.present.ToString(),obj.phone_number.ToString()});
                
            }

            Console.WriteLine(data);

            // A new DataTemplate is set along with the new data, so TemplatedItems is rebuilt for
            // the rows that insertAtten reads.
            listViewStudent.ItemsSource = data;
            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

            // The post follows the binding, without await. It still needs hour and minute
            // selections; otherwise the alert in insertAtten stops it.
            if (SubjectPicker.Items[SubjectPicker.SelectedIndex] == "Library")
            {
                insertAtten();
            }


        }


       

        /// <summary>
        /// Runs for every class change. Index -1, as set by the button reset, is ignored, so the
        /// dependent pickers keep their items.
        /// </summary>
        void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (classPicker.SelectedIndex != -1)
            {
                // Both pickers and their name-to-id maps are cleared together, so a name from the
                // previous class can no longer be looked up.
                divisionPicker.Items.Clear();
                divisionNameToId.Clear();
                SpecializationPicker.Items.Clear();
                specializationNameToId.Clear();
                string index = classPicker.Items[classPicker.SelectedIndex];
                // std is the class id from nameToId. It is used for the specialization fetch and,
                // as a string, for matching divisions.
                var std = nameToId[index];


                // "No Specialization" is added to the picker but not to specializationNameToId, so
                // showstudents and insertAtten send "NoSpec" for it instead of a looked-up id.
                SpecializationPicker.Items.Add("No Specialization");

                // The fetch is called without await, and its result is enumerated directly as
                // dynamic items.
                dynJsonSpecialization = NetSync.FetchSpecialization(std.ToString(),schoolid.ToString());

                foreach (var obj in dynJsonSpecialization)
                {

                    specialization = obj.Specialization_name;
                    specialization_id = obj.Specialization_id;


                    SpecializationPicker.Items.Add(specialization);
                    // Add throws ArgumentException if the server returns the same specialization
                    // name twice. Convert.ToInt16 throws on values that are not numbers or are
                    // outside the short range.
                    specializationNameToId.Add(specialization, Convert.ToInt16(specialization_id));
                }


                // dynJsonDiv is a page field filled elsewhere; only its entries whose standard_id
                // equals the selected class id go into the division picker.
                foreach (var id in dynJsonDiv)
                {
                    string div = id.division;
                    string div_id = id.division_id;
                    std.ToString();
                    // The dynamic standard_id is compared with the class id as text, so both must
                    // format the same way to match.
                    if (id.standard_id == std.ToString())
                    {
                        divisionPicker.Items.Add(div);
                        // A repeated division name within one class makes Add throw.
                        divisionNameToId.Add(div, Convert.ToInt16(div_id));
                    }
                    // These resets repeat on every pass over dynJsonDiv, including entries for
                    // other classes.
                    divisionPicker.SelectedIndex = -1;
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                }
                // These lines clear the student list even when dynJsonDiv is empty and the loop
                // body never runs.
                listViewStudent.ItemsSource = null;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

            }

        }


       
    }
}
