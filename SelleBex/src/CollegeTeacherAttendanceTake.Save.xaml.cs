/*
 * Builds a college attendance record for one date and time and sends it to the server. A nested
 * collection keeps only the students of the page's standard. The click handler joins the present
 * and absent lists, picks division or specialization fields from the picker, and shows an alert
 * for the server's reply.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using System.Collections.ObjectModel;
using Newtonsoft.Json;
using SelleBex.NetOps;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
	public partial class CollegeTeacherAttendanceTake : ContentPage
	{

		public class StudentList1 : ObservableCollection<Student>
		{
			/// <summary>
			/// Because this class is nested, standardId must be a static member of the page.
			/// </summary>
			public StudentList1(dynamic json)
			{
				foreach (var item in json)
				{
					string _divid = item.division_id;
					String _stanid = item.standard_id;
					// Convert.ToInt32 throws a FormatException on a non-numeric standard_id.
					if (standardId == Convert.ToInt32(_stanid))
					{
						Add(new Student(item.student_id, item.student_name, item.ImagePath, item.CheckImage));
					}
				}
			}
		}

		private async void viewtakeAttendance(object sender, EventArgs e)
		{
			await Task.Delay(300);

			// When both lists are empty, nothing was marked, so no request is sent.
			if (StudentFristHalfPresent.Count == 0 && StudentFristHalfAbsent.Count == 0)
			{
				await DisplayAlert("Attendance", "Please make a selection", "OK");
			}
			else
			{
				string selectedSpecialization = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
				string timeString = hourvalue + minutevalue;

				String strServerResult = string.Empty;

				// Sends divisionId with "NoSpec", or "NoDiv" with specId.
				if (selectedSpecialization == "No Specialization")
				{
					strServerResult = await NetSync.saveStudentAttendanceCollege(btntodaysDate.Text, string.Join(",", StudentFristHalfPresent.ToArray()),
								  string.Join(",", StudentFristHalfAbsent.ToArray()),
								  school_id, standardId, divisionId.ToString(), mobileNo, "NoSpec", subId.ToString(), timeString);
				}
				else
				{
					strServerResult = await NetSync.saveStudentAttendanceCollege(btntodaysDate.Text, string.Join(",", StudentFristHalfPresent.ToArray()),
								string.Join(",", StudentFristHalfAbsent.ToArray()),
								school_id, standardId, "NoDiv", mobileNo, specId.ToString(), subId.ToString(), timeString);
				}

				// Any other reply, including an empty string, shows the failure alert.
				if (strServerResult == "success" || strServerResult == "Allready" || strServerResult == "Holiday")
				{
					if (strServerResult == "success")
					{
						await DisplayAlert("Attendance", "Attendance Sent Successfully", "OK");
						clearDate();
					}
					else if (strServerResult == "Holiday")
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

			// Runs on every path, so the list is hidden and the date is reset after any outcome.
			indicator.IsRunning = false;
			listViewStudent.IsVisible = false;
			borderListview.IsVisible = false;
			lblAll1stHalf.IsVisible = false;
			imgTakeAttendance.IsVisible = false;
			clearDate();
		}
	}
}
