/*
 * Runs a teacher's attendance-taking page. Picking a class and a specialization fetches that
 * pair's subjects from the server and fills the division list from division data already held in
 * dynJsonDiv. Picking a division fetches its students into the list view. Each picker's display
 * text is tied to a server id through a name-to-id dictionary, which is cleared and refilled with
 * the picker items. The chosen division, standard, specialization, subject, hour and minute sit in
 * static fields. When TeacherAttendanceEdit.flag is 1 on appearing, the page uses those fields to
 * reload the students and open the edit page, or shows a Refresh or Reset choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using SelleBex.DataAccess;
using SelleBex.NetOps;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;


namespace SelleBex
{
	#pragma warning disable CS0246
	#pragma warning disable 0169
	#pragma warning disable CS0219
	#pragma warning disable 0168
	public partial class CollegeTeacherAttendanceTake_old : ContentPage
	{
		static CollegeTeacherAttendanceTake_old()
		{
		}

		/// <summary>
		/// Rebuilds the subject and division pickers for the selected class and specialization.
		/// Index -1 arrives when a picker is reset in code, and the guard makes that call do
		/// nothing.
		/// </summary>
		void SpecializationPicker_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SpecializationPicker.SelectedIndex != -1)
			{

				// Items and maps are cleared together so each picker entry keeps its id. Without
				// clearing, Dictionary.Add would throw on a name already added by an earlier
				// selection.
				divisionPicker.Items.Clear();
				divisionNameToId.Clear();
				SubjectPicker.Items.Clear();
				subjectNameToId.Clear();
				// The class picker must already have a selection. With index -1 the Items lookup
				// throws before any server call.
				var val = classPicker.Items[classPicker.SelectedIndex];
				// Class names map to standard ids. An unknown name throws KeyNotFoundException.
				Int16 indexK = nameToId[val];
				var val2 = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
				// "No Specialization" is sent to the server as "NoSpec"; both branches rebuild the
				// division list for the class.
				if (val2 == "No Specialization")
				{
					dynJsonSubject = NetSync.FetchSubject(indexK.ToString(), "NoSpec", schoolid.ToString());
					foreach (var json in dynJsonSubject)
					{
						subject = json.Subject_name;
						subject_id = json.Subject_id;
						SubjectPicker.Items.Add(subject);
						// Subject names must be unique in one reply, or Add throws. The id text is
						// turned into a short, so "7" becomes 7.
						subjectNameToId.Add(subject, Convert.ToInt16(subject_id));
					}
					foreach (var jt in dynJsonDiv)
					{
						string div_name = jt.division;
						string div_id = jt.division_id;
						// A division belongs to the class only when the text forms match exactly.
						// Class id 5 gives "5", which matches a standard_id of "5" but not "05".
						if (indexK.ToString() == jt.standard_id)
						{
							divisionPicker.Items.Add(div_name);
							divisionNameToId.Add(div_name, Convert.ToInt16(div_id));

						}
						divisionPicker.SelectedIndex = -1;
						listViewStudent.ItemsSource = null;
						listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
					}
					listViewStudent.ItemsSource = null;
					listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
				}
				else
				{
					// The specialization's id replaces the "NoSpec" marker sent in the other
					// branch.
					var val3 = specializationNameToId[val2];
					dynJsonSubject = NetSync.FetchSubject(indexK.ToString(), val3.ToString(), schoolid.ToString());
					foreach (var json in dynJsonSubject)
					{
						subject = json.Subject_name;
						subject_id = json.Subject_id;
						SubjectPicker.Items.Add(subject);
						subjectNameToId.Add(subject, Convert.ToInt16(subject_id));
					}
					foreach (var jt in dynJsonDiv)
					{
						string div_name = jt.division;
						string div_id = jt.division_id;
						if (indexK.ToString() == jt.standard_id)
						{
							divisionPicker.Items.Add(div_name);
							divisionNameToId.Add(div_name, Convert.ToInt16(div_id));
						}
					}
					// The division selection and the student list are cleared, so students of an
					// earlier division are not left on screen for the new subject list.
					divisionPicker.SelectedIndex = -1;
					listViewStudent.ItemsSource = null;
					listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
				}
			}
		}

		/// <summary>
		/// Both the division and the specialization must be chosen before students are loaded,
		/// since the filter below reads the specialization picker.
		/// </summary>
		async void divisionPicker_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (divisionPicker.SelectedIndex != -1 && SpecializationPicker.SelectedIndex != -1)
			{
				string className = classPicker.Items[classPicker.SelectedIndex];
				className = className.ToLower();
				// Students are fetched by the id of the selected division.
				var indexK = divisionNameToId[divisionPicker.Items[divisionPicker.SelectedIndex]];
				// The division id goes to the server as text, so id 12 is sent as "12".
				var allStudentDynjson = NetSync.FetchStudentList(schoolid.ToString(), "Attendance_Student_Fetch", "division_id", Convert.ToString(indexK), "Bool");
				List<Student> CollegeStudentAttendanceModelVar = new List<Student>();

				foreach (var json in allStudentDynjson)
				{
					// Students are filtered client side by specialization id, compared as strings;
					// with No Specialization, which has no id, the division's students all stay.
					string spec = SpecializationPicker.Items[SpecializationPicker.SelectedIndex];
					if (spec == "No Specialization" || Convert.ToString(specializationNameToId[spec]) == json.specialization_id)

					{
						// Rows start with no image and no check image. The student id and name
						// come straight from the reply.
						CollegeStudentAttendanceModelVar.Add(new Student(json.student_id, json.student_name, null, null));
					}
				}
				// A new list replaces the old one on each division change, and the template is set
				// again so rows render as UserCell.
				listViewStudent.ItemsSource = CollegeStudentAttendanceModelVar;
				listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
			}
		}

		/// <summary>
		/// Row model for the student list. The first constructor argument becomes the id and the
		/// second the name. Each property setter raises PropertyChanged with its own name, so bound
		/// cells update when a value changes after loading.
		/// </summary>
		public class Student : INotifyPropertyChanged
		{
			public string Student_id;
			public string Student_name;
			public string imagePath;
			public string checkImage;

			public event PropertyChangedEventHandler PropertyChanged;
			public Student(string _fName, string _ProfilePic, string _ImagePath, string _CheckImage)
			{
				Student_id = _fName;
				Student_name = _ProfilePic;
				imagePath = _ImagePath;
				checkImage = _CheckImage;
			}
			public string student_id
			{
				get
				{
					return Student_id;
				}
				set
				{
					Student_id = value;
					OnPropertyChanged("student_id");
				}
			}

			public string student_name
			{
				get
				{
					return Student_name;
				}
				set
				{
					Student_name = value;
					OnPropertyChanged("student_name");
				}
			}
			public string ImagePath
			{
				get
				{
					return imagePath;
				}
				set
				{
					imagePath = value;
					OnPropertyChanged("ImagePath");

				}
			}

			public string CheckImage
			{
				get
				{
					return checkImage;
				}
				set
				{
					checkImage = value;
					OnPropertyChanged("CheckImage");
				}
			}
			/// <summary>
			/// When called with no argument, CallerMemberName fills in the calling member's name.
			/// The setters above pass the name explicitly.
			/// </summary>
			public void OnPropertyChanged([CallerMemberName] string propertyName = null)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}

			}
			/// <summary>
			/// Stores the value and raises PropertyChanged only when it differs from the current
			/// one, returning whether it changed.
			/// </summary>
			protected bool SetField<T>(ref T field, T value, string propertyName)
			{
				if (EqualityComparer<T>.Default.Equals(field, value))
				{
					return false;
				}
				field = value;
				OnPropertyChanged(propertyName);
				return true;
			}
		}



		/// <summary>
		/// Opens the calendar popup with the current culture. A null result means nothing was
		/// picked, and the date is left as it was.
		/// </summary>
		async void btntodaysDate_clicked(System.Object sender, System.EventArgs e)
		{
			try
			{
				CultureInfo arElGR = CultureInfo.CurrentCulture;
				var value = await this.Navigation.ShowPopupAsync(new CalanderPopUp(arElGR, 1));
				if (value != null)
				{
					attendanceDate.Text = value;
					// After a date is picked, the button shows "C" instead of its earlier text.
					btntodaysDate.Text = "C";
				}
			}
			catch (Exception exe)
			{
				// Popup errors are only written to the console, and the page stays as it is.
				Console.WriteLine(exe.Message);
			}
		}
		/// <summary>
		/// Resets the static selections, every picker, the student list and both tick images.
		/// </summary>
		public void clearDate()
		{
			CollegeTeacherAttendanceTake_old.divisionId = 0;
			CollegeTeacherAttendanceTake_old.standardId = 0;
			CollegeTeacherAttendanceTake_old.specId = 0;
			CollegeTeacherAttendanceTake_old.subId = 0;
			CollegeTeacherAttendanceTake_old.hourvalue = "";
			CollegeTeacherAttendanceTake_old.minutevalue = "";

			// Setting SelectedIndex to -1 fires the change handlers, and their -1 guards make them
			// return at once.
			classPicker.SelectedIndex = -1;
			divisionPicker.SelectedIndex = -1;
			SpecializationPicker.SelectedIndex = -1;
			SubjectPicker.SelectedIndex = -1;
			TimehourPicker.SelectedIndex = -1;
			TimeminutePicker.SelectedIndex = -1;
			listViewStudent.ItemsSource = null;
			listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));


			StausAllSecondHalTick = "";
			StausAllFristHalTick = "";
			StudentFristHalfPresent = new List<string>();
			StudentFristHalfAbsent = new List<string>();
			StudentSecondHalfPresent = new List<string>();
			StudentSecondHalfAbsent = new List<string>();

			// Only a FileImageSource carries a file name to compare. A source showing tick.png is
			// switched to the untick image.
			FileImageSource fileImageSource11 = allTick1.Source as FileImageSource;
			if (fileImageSource11 != null)
			{
				ImageSourceName = fileImageSource11.File;
			}
			if (ImageSourceName.ToString() == "tick.png")
			{
				// Device.OnPlatform takes the iOS, Android and Windows sources in that order, and
				// only the Windows path has the Images folder.
				allTick1.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("Untick.png"),
					ImageSource.FromFile("Untick.png"),
					ImageSource.FromFile("Images/Untick.png"));

			}
			FileImageSource fileImageSource1 = allTick2.Source as FileImageSource;
			if (fileImageSource1 != null)
			{
				ImageSourceName = fileImageSource1.File;
			}
			if (ImageSourceName.ToString() == "tick.png")
			{
				allTick2.Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("Untick.png"),
					ImageSource.FromFile("Untick.png"),
					ImageSource.FromFile("Images/Untick.png"));

			}
		}

		/// <summary>
		/// Runs only the base appearing step, without the reload done in the override below.
		/// </summary>
		void MyOnAppearing(object sender, System.EventArgs e)
		{
			base.OnAppearing();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			if (TeacherAttendanceEdit.flag == 1)
			{
				// The flag is cleared first, so the reload runs once for each return from the edit
				// page.
				TeacherAttendanceEdit.flag = 0;
				// A standard id above 0 means a class was chosen before leaving. A page reset by
				// clearDate skips the reload.
				if(CollegeTeacherAttendanceTake_old.standardId>0)
				{
					bool isonline = CrossConnectivity.Current.IsConnected;
					if (isonline == true)
					{
						string todaysAttendanceDate = attendanceDate.Text;

						var val = await DependencyService.Get<IProgressDialog>().ShowDialog("Loading...");

						// Today's date is stored in the local table before the students are
						// fetched.
						await dataAccess.Create(DataBaseRequests.tableNameTodaysDateCollege(),DataBaseRequests.columnTodaysDateCollege(),DataBaseRequests.dataTodaysDateCollege(todaysAttendanceDate));

						dynamic json5 = NetSync.CollegeFetchStudent(schoolid.ToString(), CollegeTeacherAttendanceTake_old.divisionId.ToString(), CollegeTeacherAttendanceTake_old.standardId.ToString(), CollegeTeacherAttendanceTake_old.specId.ToString(), CollegeTeacherAttendanceTake_old.hourvalue, CollegeTeacherAttendanceTake_old.minutevalue, mobileNo, "PUNCHTIME", school_id);
						// The dialog is hidden before branching, so it closes for both success and
						// failure.
						DependencyService.Get<IProgressDialog>().HideDialog();
						// Element 0 of the reply holds the success flag. On failure, elements 1 to
						// 3 give the title, message and cancel text for the action sheet.
						if (json5[0].success == "1")
						{
							await App.Navigator.PushAsync(new TeacherAttendanceEdit(
							   CollegeTeacherAttendanceTake_old.divisionId, CollegeTeacherAttendanceTake_old.standardId, CollegeTeacherAttendanceTake_old.specId, CollegeTeacherAttendanceTake_old.subId,
							   CollegeTeacherAttendanceTake_old.hourvalue, CollegeTeacherAttendanceTake_old.minutevalue, mobileNo, "", school_id, todaysAttendanceDate, CollegeTeacherAttendanceTake_old.StatusAllTick,
							   CollegeTeacherAttendanceTake_old.StausAllFristHalTick, CollegeTeacherAttendanceTake_old.StausAllSecondHalTick, "CollegeTeacherAttendanceTake_old"));
						}
						else
						{
							string title = json5[1].care;
							string msg = json5[2].attention;
							string cancel = json5[3].cancel;
							var choice = await DisplayActionSheet(title, msg, cancel, "Refresh", "Reset");
							if (choice == "Refresh")
							{
								var shikayat = await DependencyService.Get<IProgressDialog>().ShowDialog("loading...");
								// Refresh opens the edit page only when every selection is set.
								// The specialization id may be 0, while the division, standard and
								// subject ids must be positive.
								if (CollegeTeacherAttendanceTake_old.divisionId > 0 && CollegeTeacherAttendanceTake_old.standardId > 0 &&
									CollegeTeacherAttendanceTake_old.specId >= 0 && CollegeTeacherAttendanceTake_old.subId > 0 &&
								  CollegeTeacherAttendanceTake_old.hourvalue != hourpair[""] && CollegeTeacherAttendanceTake_old.minutevalue != hourpair[""])
								{
									await App.Navigator.PushAsync(new TeacherAttendanceEdit(
									   CollegeTeacherAttendanceTake_old.divisionId, CollegeTeacherAttendanceTake_old.standardId, CollegeTeacherAttendanceTake_old.specId, CollegeTeacherAttendanceTake_old.subId,
									   CollegeTeacherAttendanceTake_old.hourvalue, CollegeTeacherAttendanceTake_old.minutevalue, mobileNo, "", school_id, todaysAttendanceDate, CollegeTeacherAttendanceTake_old.StatusAllTick,
									   CollegeTeacherAttendanceTake_old.StausAllFristHalTick, CollegeTeacherAttendanceTake_old.StausAllSecondHalTick, "CollegeTeacherAttendanceTake_old"));
								}
								DependencyService.Get<IProgressDialog>().HideDialog();

							}
							else if (choice == "Reset")
							{
								// Reset clears only the pickers; the static selections stay as
								// they were.
								classPicker.SelectedIndex = -1;
								SpecializationPicker.SelectedIndex = -1;
								SubjectPicker.SelectedIndex = -1;
								TimehourPicker.SelectedIndex = -1;
								TimeminutePicker.SelectedIndex = -1;
								divisionPicker.SelectedIndex = -1;
							}
						}
					}

				}


			}
		}
		/// <summary>
		/// Returning true keeps the platform from doing its own back navigation. An open calendar
		/// popup is closed first, and otherwise the dashboard is pushed.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			if (CalanderPopUp.popupstatus == true)
			{
				CalanderPopUp.popupstatus = false;
				Navigation.PopPopupAsync();
			}
			else
			{
				Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
				// The flag is cleared so a later return to this page does not start the reload.
				TeacherAttendanceEdit.flag = 0;
			}

			return true;
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Only the replies that nothing reads again without fetching them first are
			// released. The content, pickers, list, date button, hour map, tick images,
			// divisions and students are kept, so the page is whole when it shows again after
			// the edit page.
			this.dynJsonSpecialization=null;
			this.dynJsonSubject=null;
			this.dynJsonClass = null;
			this.dynJsonClass = null;
			GC.Collect();
		}
		/// <summary>
		/// Only sets up a name scope on the page. No controls are built here.
		/// </summary>
		private void InitializeComponent()
		{
			var __c_l_Naam_ParsedNamescope = new global::Xamarin.Forms.Internals.NameScope();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, __c_l_Naam_ParsedNamescope);
		}
	}
}
