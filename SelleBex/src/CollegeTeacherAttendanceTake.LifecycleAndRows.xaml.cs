/*
 * Resets the attendance form, handles the page's appearing, back and disappearing events, and
 * defines the student row model and its list cell. JSON rows are filtered into a StudentList by
 * the selected standard and division, and each Student is bound to a UserCell. The cell's half-day
 * button toggles the student between present and absent, moving the student's id between shared
 * present and absent lists. clearDate empties those lists and sets the row template again. Cells
 * read the shared Staus and all-tick strings only when they are built, so those values must be set
 * before the list view creates its cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.IO;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
namespace SelleBex
{	
	public partial class CollegeTeacherAttendanceTake : ContentPage
	{
		/// <summary>
		/// Clears the selected ids, time strings and pickers, then drops the rows. Assigning a
		/// fresh DataTemplate makes every row build a new UserCell, which reads the tick strings
		/// just blanked, so buttons start empty.
		/// </summary>
		public void clearDate()
		{
			divisionId = 0;standardId=0;specId=0;subId=0;hourvalue="";minutevalue="";
			classPicker.SelectedIndex = -1;
			divisionPicker.SelectedIndex = -1;
			SpecializationPicker.SelectedIndex = -1;
			SubjectPicker.SelectedIndex=-1;
			TimehourPicker.SelectedIndex=-1;
			TimeminutePicker.SelectedIndex=-1;
			listViewStudent.ItemsSource = null;
			listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
			 StausAllSecondHalTick="";StausAllFristHalTick="";
			StudentFristHalfPresent = new List<string>();
			StudentFristHalfAbsent = new List<string>();
			StudentSecondHalfPresent = new List<string>();
			StudentSecondHalfAbsent = new List<string>();
			// ImageSourceName is only reassigned when the source is a FileImageSource; otherwise
			// the comparison below uses whatever name it held before.
			FileImageSource wrapper= allTick1.Source as FileImageSource;
			if (wrapper != null)
			{
				ImageSourceName= wrapper.File;
			}		
			if(ImageSourceName.ToString()=="tick.png")
			{
				// Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so
				// only the third loads the image from an Images folder.
				allTick1.Source = Device.OnPlatform(ImageSource.FromFile(("Untick.png")), ImageSource.FromFile(("Untick.png")),ImageSource.FromFile("Images/Untick.png"));
			}	
			FileImageSource wrapper2= allTick2.Source as FileImageSource;
			if (wrapper2 != null)
			{
				ImageSourceName= wrapper2.File;
			}		
			if(ImageSourceName.ToString()=="tick.png")
			{
				allTick2.Source = Device.OnPlatform(ImageSource.FromFile(("Untick.png")), ImageSource.FromFile(("Untick.png")),ImageSource.FromFile("Images/Untick.png"));
			}		
		}

		/// <summary>
		/// Lets an event wired in markup run the same appearing override as the framework does.
		/// </summary>
		void MyOnAppearing(object sender, System.EventArgs e)
		{
			OnAppearing();
		}
		protected  async override void OnAppearing()
		{
			base.OnAppearing();
		}
		/// <summary>
		/// Returning true cancels the default back navigation. An open calendar popup is closed
		/// first, and clearing its flag makes the next back press go to the dashboard. Otherwise
		/// the dashboard is pushed modally and TeacherAttendanceEdit.flag is reset to 0.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			if (CalanderPopUp.popupstatus == true) {
				CalanderPopUp.popupstatus = false;
				Navigation.PopPopupAsync (true);
			} else {
				Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo,school_id, schoolLogo));
			TeacherAttendanceEdit.flag=0;
			}
			return true;
		}
		/// <summary>
		/// Detaches the page content, nulls the controls and JSON fields, then forces a garbage
		/// collection. Any later use of these fields sees null until they are assigned again.
		/// </summary>
		protected  override void OnDisappearing()
		{
			base.OnDisappearing();
			Content = null;
			classPicker = null;
			divisionPicker = null;
			dynJsonDiv =	null;
			listViewStudent = null;
			btntodaysDate=null;
			dynJsonStudent = null;dynJsonClass=null;
			allTick11=null;allTick1=null;allTick2=null;
			System.GC.Collect();
		}
		/// <summary>
		/// The public fields hold the values. The wrapping properties raise PropertyChanged under
		/// the names that bindings use, such as "student_name" in UserCell. Constructor arguments
		/// map in order to id, name, image path and check image.
		/// </summary>
		public class Student: INotifyPropertyChanged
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
				checkImage=_CheckImage;
			}

			public string student_id
			{
				get { return Student_id; }
				set
				{
					Student_id = value;
					OnPropertyChanged("student_id");
				}
			}
			public string student_name
			{
				get { return Student_name; }
				set
				{
					Student_name = value;
					OnPropertyChanged("student_name");
				}
			}
			// Id and the half-day marks are what the all-tick and tick handlers read and set.
			public string Id => Student_id;
			/// <summary>
			/// These auto-properties raise no change notification, so a bound view does not refresh
			/// when they are set.
			/// </summary>
			public string SelectFirstHalf { get; set; }
			public string SelectSecondHalf { get; set; }
			public string ImagePath
			{
				get { return imagePath; }
				set
				{
					imagePath = value;
					OnPropertyChanged("ImagePath");
				}
			}
			public string CheckImage
			{
				get { return checkImage; }
				set
				{
					checkImage = value;
					OnPropertyChanged("CheckImage");
				}
			}
			public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
			{
				if (PropertyChanged != null) {
					PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
				}
			}

			/// <summary>
			/// Returns false and raises nothing when the new value equals the current one.
			/// Otherwise it assigns the field, notifies, and returns true.
			/// </summary>
			protected bool SetField<T>(ref T field, T value, string propertyName)
			{
				if (EqualityComparer<T>.Default.Equals (field, value))
					return false;
				field = value;
				OnPropertyChanged (propertyName);
				return true;
			}
		}
		public class StudentList : System.Collections.ObjectModel.ObservableCollection<Student>
		{
			/// <summary>
			/// Keeps only rows in the currently selected standard and division. For example, with
			/// standardId 3 and divisionId 2, a row with standard_id "3" and division_id "2" is
			/// added, while one with division_id "5" is skipped.
			/// </summary>
			public StudentList(dynamic json)
			{
				foreach (dynamic Student in json)
				{
					// _sid holds division_id and _tid holds standard_id. Convert.ToInt32 turns a
					// null string into 0 and throws on non-numeric text.
					string _sid=Student.division_id;
					string _tid=Student.standard_id;
					if (standardId == Convert.ToInt32(_tid)
						&& divisionId == Convert.ToInt32(_sid))
					{
						base.Add(new Student(Student.student_id, Student.student_name,Student.ImagePath,Student.CheckImage));
					}
				}
			}
		}
		public class UserCell : ViewCell
		{
			public UserCell()
			{
				// Each cell construction assigns new, empty StudentFristHalflist and
				// StudentSecondHalflist lists.
				StudentFristHalflist = new List<string>(); StudentSecondHalflist = new List<string>();
				Label nameLabel = new Label();
				nameLabel.SetBinding (Label.TextProperty, new Binding ("student_name"));
				nameLabel.TextColor=Color.White;

				var Attendance_SFH = new Button {Text = "", BackgroundColor=Color.Transparent, HorizontalOptions=LayoutOptions.EndAndExpand,BorderColor= Color.Blue,TextColor=Color.White};
				// Binding to "." makes the button's CommandParameter the row's own Student, so the
				// click handler knows which student was tapped.
				Attendance_SFH.SetBinding (Button.CommandParameterProperty, new Binding ("."));
				Attendance_SFH.Clicked += (sender, e) => {
					var btn = (Button)sender;
					var StudentSelection = btn.CommandParameter as Student;
					// "P" switches to "A"; any other text switches to "P". A blank button
					// therefore goes to P, then A, then P. Each switch keeps the id in exactly one
					// of the present and absent lists.
					if (btn.Text== "P")
					{
						if(StudentFristHalfPresent.Contains(StudentSelection.student_id))
						{
							StudentFristHalfPresent.Remove(StudentSelection.student_id);
						}
						if(StudentFristHalfAbsent.Contains(StudentSelection.student_id)==false)
						{
							StudentFristHalfAbsent.Add(StudentSelection.student_id);
						}

						StudentFristHalflist.Remove(StudentSelection.student_id);
						btn.Text="A";

					}
					else{
						if(StudentFristHalfAbsent.Contains(StudentSelection.student_id))
						{
							StudentFristHalfAbsent.Remove(StudentSelection.student_id);
						}
						if(StudentFristHalfPresent.Contains(StudentSelection.student_id)==false)
						{
							StudentFristHalfPresent.Add(StudentSelection.student_id);
						}
						StudentFristHalflist.Add(StudentSelection.student_id);

						btn.Text="P";
					}	
				};
				var Attendance_SSH = new Button {Text = "", BackgroundColor=Color.Transparent, HorizontalOptions=LayoutOptions.EndAndExpand,BorderColor= Color.Blue,TextColor=Color.White};
				Attendance_SSH.SetBinding (Button.CommandParameterProperty, new Binding ("."));
				Attendance_SSH.Clicked += (sender, e) => {
					var btn = (Button)sender;
					var StudentSelection = btn.CommandParameter as Student;
					if (btn.Text== "P")
					{
						if(StudentSecondHalfPresent.Contains(StudentSelection.student_id))
						{
							StudentSecondHalfPresent.Remove(StudentSelection.student_id);
						}
						if(StudentSecondHalfAbsent.Contains(StudentSelection.student_id)==false)
						{
							StudentSecondHalfAbsent.Add(StudentSelection.student_id);
						}
						StudentSecondHalflist.Remove(StudentSelection.student_id);
						btn.Text="A";
					}
					else{
						if(StudentSecondHalfAbsent.Contains(StudentSelection.student_id))
						{
							StudentSecondHalfAbsent.Remove(StudentSelection.student_id);
						}
						if(StudentSecondHalfPresent.Contains(StudentSelection.student_id)==false)
						{
							StudentSecondHalfPresent.Add(StudentSelection.student_id);
						}
						StudentSecondHalflist.Add(StudentSelection.student_id);

						btn.Text="P";
					}
				};
							// "1st Half" hides the second-half button and "2nd Half" hides the
							// first-half button. "Both" and any other value leave both visible.
							if (CollegeTeacherAttendanceTake.Staus == "1st Half") {
								Attendance_SSH.IsVisible = false;
							}
							else if(CollegeTeacherAttendanceTake.Staus == "2nd Half"){
								Attendance_SFH.IsVisible = false;
							}
							else if(CollegeTeacherAttendanceTake.Staus == "Both"){
								Attendance_SFH.IsVisible = true;
								Attendance_SSH.IsVisible = true;}
				// The all-tick strings are read once, while the cell is built. Changing them later
				// affects only cells created afterwards, such as after the template is set again.
				if(CollegeTeacherAttendanceTake.StausAllFristHalTick == "All  Tick1")
				{
					Attendance_SFH.Text="P";
				}
				if(CollegeTeacherAttendanceTake.StausAllSecondHalTick == "All  Tick2")
				{
					Attendance_SSH.Text="P";
				}
				if(CollegeTeacherAttendanceTake.StausAllFristHalTick == "All  UnTick1")
				{
					Attendance_SFH.Text="";
				}
				// The second-half untick check compares against "All  UnTick1", the same text as
				// the first-half untick.
				if(CollegeTeacherAttendanceTake.StausAllSecondHalTick == "All  UnTick1")
				{
					Attendance_SSH.Text="";
				}
				if (CollegeTeacherAttendanceTake.StausAllFristHalTick == "All  Tick1" && CollegeTeacherAttendanceTake.StausAllSecondHalTick == "All  Tick2") {
					Attendance_SFH.Text="P";
					Attendance_SSH.Text="P";
				}
				if (CollegeTeacherAttendanceTake.StausAllFristHalTick == "All  UnTick1" && CollegeTeacherAttendanceTake.StausAllSecondHalTick == "All  UnTick1") {
					Attendance_SFH.Text="";
					Attendance_SSH.Text="";
				}
				// Two equal star-width columns in one auto-height row. The name goes in the left
				// column and the first-half button in the right.
				var Attendance_Grid = new Grid { HorizontalOptions=LayoutOptions.FillAndExpand, VerticalOptions=LayoutOptions.FillAndExpand,
					ColumnDefinitions = {
						new ColumnDefinition {Width =  new GridLength(1, GridUnitType.Star)},
						new ColumnDefinition {Width =  new GridLength(1, GridUnitType.Star)},
					},
					RowDefinitions = {
						new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
					}
				};
				Attendance_Grid.Children.Add (nameLabel, 0, 0);
				Attendance_Grid.Children.Add (Attendance_SFH, 1, 0);
				View = Attendance_Grid;
			}
		}
	}
}
