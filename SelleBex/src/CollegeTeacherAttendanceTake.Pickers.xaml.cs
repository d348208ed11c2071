/*
 * Event handlers for the attendance page's cascading pickers: choosing a class fetches that
 * class's specializations over the network and filters the already loaded divisions by class id,
 * and choosing a specialization fetches the matching subjects. The handlers share the name-to-id
 * dictionaries and dynJson fields of the partial class, so each handler clears its dependent
 * picker and dictionary together to keep the two aligned. A specialization is only acted on once a
 * class is selected, and each step empties the student list.
 */
using System;
using SelleBex.Helpers;
using Xamarin.Forms;
using SelleBex.NetOps;
using Plugin.Connectivity;

namespace SelleBex
{
    public partial class CollegeTeacherAttendanceTake
    {
        private void buttonTakeAttendance_clicked(object sender, EventArgs e)
        {
            viewtakeAttendance(sender, e);
            // Setting -1 here still raises the SelectedIndexChanged event, but the handler below
            // ignores -1, so the reset does not start a reload.
            classPicker.SelectedIndex = -1;
            divisionPicker.SelectedIndex = -1;

            listViewStudent.ItemsSource = null;
            // Assigning a fresh UserCell template along with a null source leaves the student list
            // empty until a new source is bound.
            listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
        }

        private void classPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 means the selection was cleared; in that case the dependent pickers keep
            // their items.
            if (classPicker.SelectedIndex != -1)
            {
                divisionPicker.Items.Clear();
                divisionNameToId.Clear();
                SpecializationPicker.Items.Clear();
                specializationNameToId.Clear();
                var cname = classPicker.Items[classPicker.SelectedIndex];
                // The class id comes from nameToId, keyed by the text shown in the picker.
                var classid = nameToId[cname];
                // This entry is added first, so it sits at index 0; the specialization handler
                // compares against this exact text to take the "NoSpec" path.
                SpecializationPicker.Items.Add("No Specialization");

                dynJsonSpecialization = NetSync.FetchSpecialization(classid.ToString(), schoolid.ToString());
                foreach (var dynJson1 in dynJsonSpecialization)
                {
                    specialization = dynJson1.Specialization_name;
                    specialization_id = dynJson1.Specialization_id;

                    SpecializationPicker.Items.Add(specialization);
                    specializationNameToId.Add(specialization,
                        Convert.ToInt16(specialization_id));
                }

                // dynJsonDiv is not refetched; it is filtered here, keeping only divisions whose
                // standard_id text equals the selected class id, e.g. class id 7 keeps rows with
                // standard_id "7".
                foreach (var dynJson2 in dynJsonDiv)
                {
                    string div_name = dynJson2.division;
                    string div_id = dynJson2.division_id;

                    string standardid = classid.ToString();

                    if (dynJson2.standard_id == standardid)
                    {
                        divisionPicker.Items.Add(div_name);
                        divisionNameToId.Add(div_name,
                            Convert.ToInt16(div_id));
                    }

                    divisionPicker.SelectedIndex = -1;
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                }
                // Clearing again after the loop also covers a class with no divisions, where the
                // loop body never runs.
                listViewStudent.ItemsSource = null;
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            }
        }

        private void SpecializationPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The class check is needed because the subject fetch requires the class id read from
            // classPicker.
            if (SpecializationPicker.SelectedIndex != -1 && classPicker.SelectedIndex != -1)
            {
                SubjectPicker.Items.Clear();
                subjectNameToId.Clear();
                var cname = classPicker.Items[classPicker.SelectedIndex];
                var classid = nameToId[cname];
                var sname = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
                if (sname == "No Specialization")
                {
                    dynJsonSubject = NetSync.FetchSubject(classid.ToString(), "NoSpec", schoolid.ToString());
                    foreach (var dynJson1 in dynJsonSubject)
                    {
                        subject = dynJson1.Short_form;
                        subject_id = dynJson1.Subject_id;
                        
                        // For example, two subjects with short form "Maths" and ids 12 and 15
                        // appear as "Maths" and "Maths (15)".
                        if (subjectNameToId.ContainsKey(subject))
                            subject = subject + " (" + subject_id + ")";
                        SubjectPicker.Items.Add(subject);
                        // A repeated short form carries its subject id, so Add never meets a key twice.
                        subjectNameToId.Add(subject,
                            Convert.ToInt16(subject_id));
                    }
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                    // Divisions can be chosen only on the no-specialization path; the other branch
                    // disables the picker and its border.
                    divisionPicker.IsEnabled = true;
                    borderdivisionPicker.IsEnabled = true;
                    
                }
                else
                {
                    // The specialization id is stored as Int16 and sent to the fetch as text.
                    var sid = specializationNameToId[sname];
                    dynJsonSubject = NetSync.FetchSubject(classid.ToString(), sid.ToString(), schoolid.ToString());
                    foreach (var dynJson1 in dynJsonSubject)
                    {
                        subject = dynJson1.Short_form;
                        subject_id = dynJson1.Subject_id;

                        if (subjectNameToId.ContainsKey(subject))
                            subject = subject + " (" + subject_id + ")";
                        SubjectPicker.Items.Add(subject);
                        subjectNameToId.Add(subject,
                            Convert.ToInt16(subject_id));
                    }
                    listViewStudent.ItemsSource = null;
                    listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
                    divisionPicker.IsEnabled = false;
                    borderdivisionPicker.IsEnabled = false;

                }

            }

        }
    }
}
