/*
 * Builds a page where a teacher picks a class, a division and a date, marks each student present
 * or absent for the first half, the second half or both, and posts the result to the server. The
 * constructor fetches classes, divisions and holidays, lays out the controls and wires the taps.
 * Taps and row buttons edit four static id lists and static status strings, which UserCell reads
 * when it builds a row, so each change assigns a fresh ItemTemplate. A division choice, or
 * reappearing with TeacherAttendanceEdit.flag at 2, loads students and fills both present lists;
 * insertAtten joins and posts them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using PCLStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelleBex.NetOps;
using Rg.Plugins.Popup.Extensions;

namespace SelleBex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TeacherAttendanceTake : ContentPage
	{
		/// <summary>
		/// Row model for the student list that raises PropertyChanged from every property setter so
		/// bound cells see changes. Each value sits in a public field whose name differs from its
		/// property only in case; UserCell binds its label to student_name and hands the whole
		/// Student to its buttons.
		/// </summary>
		public class Student : System.ComponentModel.INotifyPropertyChanged
		{

			public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Arguments fill by position: the first sets student_id, the second student_name, then
			/// ImagePath and CheckImage, which is the order StudentList passes the JSON fields in.
			/// </summary>
			public Student(string _fName, string _ProfilePic, string _ImagePath, string _CheckImage)
			{
				student_id = _fName;
				student_name = _ProfilePic;
				imagePath = _ImagePath;
				checkImage = _CheckImage;
			}

			public string Student_id;
			/// <summary>
			/// The setter raises PropertyChanged on every assignment, even when the value is
			/// unchanged, while writing the Student_id field directly raises nothing; the other
			/// three properties follow the same pattern.
			/// </summary>
			public string student_id
			{
				get { return Student_id; }
				set
				{
					Student_id = value;
					OnPropertyChanged("student_id");
				}
			}

			public string Student_name;
			public string student_name
			{
				get { return Student_name; }
				set
				{
					Student_name = value;
					OnPropertyChanged("student_name");
				}
			}
			public String imagePath;
			public string ImagePath
			{
				get { return imagePath; }
				set
				{
					imagePath = value;
					OnPropertyChanged("ImagePath");
				}
			}

			public String checkImage;
			public string CheckImage
			{
				get { return checkImage; }
				set
				{
					checkImage = value;
					OnPropertyChanged("CheckImage");
				}
			}


			/// <summary>
			/// CallerMemberName fills propertyName only when a caller omits it; the setters pass
			/// their names explicitly. Nothing is raised while no handler is attached.
			/// </summary>
			public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
				}
			}

			/// <summary>
			/// Stores value and raises PropertyChanged only when it differs from field under the
			/// default equality comparer; a false return means the field was equal and no event was
			/// raised.
			/// </summary>
			protected bool SetField<T>(ref T field, T value, string propertyName)
			{
				if (EqualityComparer<T>.Default.Equals(field, value))
					return false;
				field = value;
				OnPropertyChanged(propertyName);
				return true;
			}


		}
		public ObservableCollection<Student> student { get; set; }
		string mobileNo = string.Empty;
		/// <summary>
		/// Holds the file name of whichever image a handler last inspected. When a source is not a
		/// FileImageSource the earlier name stays, so the comparison that follows sees the old
		/// value.
		/// </summary>
		string ImageSourceName = string.Empty;
		private Image allTick11;
		private Image allTick1;
		string date = string.Empty;
		string MonthYear = string.Empty;
		string standard_id = string.Empty;
		public string standard;
		/// <summary>
		/// Static so StudentList, which has no page reference, can filter rows by them;
		/// divisionPicker_SelectedIndexChanged sets them and clearDate resets both to 0.
		/// </summary>
		public static int divisionId;
		public static int standardId;
		/// <summary>
		/// Row mode that UserCell reads: "1st Half", "2nd Half" or "Both"; the constructor starts
		/// it at "Both".
		/// </summary>
		public static string Staus;
		public static string selectedDate;
		/// <summary>
		/// Tick states UserCell reads to set a row's starting button text. The values contain two
		/// spaces, as in "All  Tick1", and must match UserCell's checks exactly; an empty string
		/// leaves the buttons blank.
		/// </summary>
		public static string StausAllFristHalTick;
		public static string StausAllSecondHalTick;
		private Image allTick2;
		/// <summary>
		/// Shared lists that every new UserCell replaces with empty ones; the row buttons add and
		/// remove ids here.
		/// </summary>
		public static List<String> StudentFristHalflist;
		public static List<String> StudentSecondHalflist;
		string status = string.Empty;
		/// <summary>
		/// Map display names to ids for the two pickers. Add throws on a repeated key, so two
		/// classes with one name, or two divisions of one class with one name, stop the build.
		/// </summary>
		Dictionary<String, Int16> nameToId = new Dictionary<String, Int16>();
		Dictionary<String, Int16> divisionNameToId = new Dictionary<String, Int16>();
		string schoolLogo = string.Empty;
		public ListView listViewStudent;
		MyPicker classPicker;
		MyPicker divisionPicker;
		int studentId;
		public Button btntodaysDate;
		/// <summary>
		/// Latest student reply. The tap handlers walk it to fill or empty the lists for every
		/// loaded student, and skip the walk while it is null.
		/// </summary>
		dynamic dynJsonStudent, dynJsonClass;
		public static dynamic dynJsonHoliday;
		dynamic dynJsonDiv;


		/// <summary>
		/// The lists insertAtten sends. They are static so UserCell's buttons can reach them; the
		/// constructor and clearDate assign new lists, and a division choice clears and refills
		/// them.
		/// </summary>
		public static List<String> StudentFristHalfPresent;
		public static List<String> StudentFristHalfAbsent;
		public static List<String> StudentSecondHalfPresent;
		public static List<String> StudentSecondHalfAbsent;



		public ActivityIndicator indicator;
		int school_id;

		/// <summary>
		/// The class, holiday and division fetches run inside the constructor, before Content is
		/// set, so the page appears only after they return.
		/// </summary>
		public TeacherAttendanceTake(string _mobileNo, int _school_id,string _schoolLogo)
		{

			indicator = new ActivityIndicator { Color = Color.White };
			Staus = "Both";
			StausAllSecondHalTick = "";
			StausAllFristHalTick = "";
			StudentFristHalfAbsent = new List<String>();
			StudentFristHalfPresent = new List<String>();
			StudentSecondHalfAbsent = new List<String>();
			StudentSecondHalfPresent = new List<String>();

			mobileNo = _mobileNo;
			school_id = _school_id;
			schoolLogo = _schoolLogo;
			List<String> stndList = new List<String>();

			BackgroundImage = "tea_bg.png";


			var schoolImg = new Image { Aspect = Aspect.AspectFit };
			// The logo path from the caller is appended to Constants.SERVER_URL, so it must be
			// relative to that base.
			schoolImg.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo));

			dynJsonClass = NetSync.FetchClasses(_mobileNo,_school_id.ToString());
			dynJsonHoliday = SelleBex.NetOps.NetSync.HolidayFetch(_mobileNo); 

			classPicker = new MyPicker
			{
				BackgroundColor = Color.Transparent
			};

			classPicker.Title = "Select Class";
			// Each class row gives a picker name and an id for nameToId; Convert.ToInt16 throws on
			// non-numeric text or a value above 32767. The standard field ends up holding the last
			// class name.
			foreach (dynamic standardss in dynJsonClass)
			{
				standard = standardss.standard;
				standard_id = standardss.standard_id;
				classPicker.Items.Add(standard);

				nameToId.Add(standard, Convert.ToInt16(standard_id));
			}
			classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged;

			// Divisions for every class are fetched once here; classPicker_SelectedIndexChanged
			// filters them per class, so the division picker starts empty.
			dynJsonDiv = NetSync.FetchDivision(_mobileNo, _school_id.ToString()); 


			divisionPicker = new MyPicker
			{
				BackgroundColor = Color.Transparent

			};

			divisionPicker.Title = "Select Division";
			divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;


			// The button text is the working date, starting as today in dd-MMM-yyyy form. The
			// already-submitted check, the student fetch and insertAtten all send this text.
			btntodaysDate = new Button
			{

				BackgroundColor = Color.Transparent,
				Text = DateTime.Now.ToString("dd-MMM-yyyy")
			};
			btntodaysDate.Clicked += btntodaysDate_clicked;

			var buttonTakeAttendance = new Button
			{
				Text = "Take Attendance",
				BackgroundColor = Color.White,
				TextColor = Color.Black,

			};
			buttonTakeAttendance.Clicked += buttonTakeAttendance_clicked;
			var saveimage = new Image();
			// Device.OnPlatform picks the source by platform in the order iOS, Android, Windows
			// Phone, the third getting an Images/ path; every image on the page follows this
			// pattern.
			saveimage.Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("save.png"),
						ImageSource.FromFile("save.png"),
						ImageSource.FromFile("login01/save.png"));

			var blankImagepp = new Image
			{
				Aspect = Aspect.Fill,

				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("Images/rec.png"))
			};
			var blankImage = new Image
			{
				Aspect = Aspect.Fill,

				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("Images/rec.png"))
			};
			var recBlank = new Image
			{
				Aspect = Aspect.Fill,

				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("Images/rec.png"))
			};
			// The three mode radios start with bothSelectRadio showing the selected image and the
			// half radios the unselected one, matching Staus = "Both".
			var fristHalfSelectRadio = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("R1stHalfUnSelect.png"),
									ImageSource.FromFile("R1stHalfUnSelect.png"),
									ImageSource.FromFile("Images/R1stHalfSelect.png"))
			};
			var highlightListView = new Image
			{
				Aspect = Aspect.Fill,

				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("friststhalf.png"),
									ImageSource.FromFile("friststhalf.png"),
									ImageSource.FromFile("Images/friststhalf.png"))
			};
			var secondHalfSelectRadio = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("R1stHalfUnSelect.png"),
									ImageSource.FromFile("R1stHalfUnSelect.png"),
									ImageSource.FromFile("Images/R1stHalfUnSelect.png"))
			};
			var secondHalfRadioSecond = new Image
			{
				Aspect = Aspect.Fill,

				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("Secondndhalf.png"),
									ImageSource.FromFile("Secondndhalf.png"),
									ImageSource.FromFile("Images/Secondndhalf.png"))
			};
			var bothSelectRadio = new Image
			{
				Aspect = Aspect.Fill,

				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("R1stHalfSelect.png"),
									ImageSource.FromFile("R1stHalfSelect.png"),
									ImageSource.FromFile("Images/R1stHalfSelect.png"))
			};
			var bothhighlightListView = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("both.png"),
									ImageSource.FromFile("both.png"),
									ImageSource.FromFile("Images/both.png"))
			};

			allTick1 = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Images/Untick.png"))
			};
			allTick2 = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Images/Untick.png"))
			};
			var blankImages123 = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("Images/rec.png"))
			};
			allTick11 = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Images/Untick.png"))
			};
			var blankImages = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("Images/rec.png"))
			};


			var blankImagess = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("rec.png"),
									ImageSource.FromFile("Images/rec.png"))
			};

			var lblAll1stHalf = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				Text = "All 1st Half"
			};
			var lblAll1stHalf1 = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				Text = "All 1st Half"
			};
			var lblAll2ndHalf = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				Text = "All 2nd Half"
			};



			var lblFristHalf = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				Text = "1st Half"
			};
			var lblSelectSecondhalf = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				Text = "2nd Half"
			};
			var lblhighlightListView = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				Text = "Both"


			};

			// Switches to first-half mode. When the first radio shows the unselected image it
			// becomes selected and the other two unselected; Staus is set either way, and the
			// first-half all-tick and label show while the second-half ones hide.
			var fristHalfTap = new TapGestureRecognizer();
			fristHalfTap.Tapped += (sender, e) =>
			{
				if (fristHalfSelectRadio.Source is FileImageSource img)
				{
					ImageSourceName = img.File;
				}
				if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
				{
					fristHalfSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfSelect.png"),
														ImageSource.FromFile("R1stHalfSelect.png"),
														ImageSource.FromFile("Images/R1stHalfSelect.png"));
					secondHalfSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
					bothSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
				}
				allTick1.IsVisible = true;
				lblAll1stHalf.IsVisible = true;
				allTick2.IsVisible = false;
				lblAll2ndHalf.IsVisible = false;
				lblAll1stHalf.Text = "All 1st Half";
				Staus = "1st Half";
				// For each loaded student whose id is in the first-half present list, that id is
				// removed from the second-half present list.
				if (dynJsonStudent != null)
				{
					foreach (var obj in dynJsonStudent)
					{
						studentId = Convert.ToInt32(obj.student_id);
						if (StudentFristHalfPresent.Contains(studentId.ToString()))
						{
							StudentSecondHalfPresent.Remove(studentId.ToString());
						}

					}
				}
				// Assigning a new DataTemplate rebuilds the rows as new UserCells, which read
				// Staus and the tick strings again; the other handlers end the same way for that
				// reason.
				this.listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

			};
			fristHalfSelectRadio.GestureRecognizers.Add(fristHalfTap);
			highlightListView.GestureRecognizers.Add(fristHalfTap);


			// Second-half counterpart of the first-half tap: Staus becomes "2nd Half", both
			// first-half all-ticks (allTick1 and allTick11) and their labels hide, and allTick2
			// with its label shows.
			var secondHalfTap = new TapGestureRecognizer();
			secondHalfTap.Tapped += (sender, e) =>
			{
				if (secondHalfSelectRadio.Source is FileImageSource img)
				{
					ImageSourceName = img.File;
				}
				if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
				{
					fristHalfSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
					secondHalfSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfSelect.png"),
														ImageSource.FromFile("R1stHalfSelect.png"),
														ImageSource.FromFile("Images/R1stHalfSelect.png"));
					bothSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
				}
				Staus = "2nd Half";
				// For each loaded student, an id found in the first-half present list is removed
				// from it; nothing is added to the first-half absent list here.
				if (dynJsonStudent != null)
				{
					foreach (var obj in dynJsonStudent)
					{
						studentId = Convert.ToInt32(obj.student_id);
						if (StudentFristHalfPresent.Contains(studentId.ToString()))
						{
							StudentFristHalfPresent.Remove(studentId.ToString());
						}

					}
				}
				allTick11.IsVisible = false;
				lblAll1stHalf1.IsVisible = false;
				allTick1.IsVisible = false;
				lblAll1stHalf.IsVisible = false;
				allTick2.IsVisible = true;
				lblAll2ndHalf.IsVisible = true;
				lblAll2ndHalf.Text = "All 2nd Half";
				this.listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));

			};
			secondHalfSelectRadio.GestureRecognizers.Add(secondHalfTap);
			secondHalfRadioSecond.GestureRecognizers.Add(secondHalfTap);

			// Both tick states start as ticked, so rows built before any tap show P in both
			// columns.
			StausAllFristHalTick = "All  Tick1";
			StausAllSecondHalTick = "All  Tick2";


			// The half all-ticks start hidden; each half-mode tap shows the one for its half.
			allTick1.IsVisible = false;
			allTick2.IsVisible = false;

			// Returns to both-halves mode. The Both radio turns selected when it showed the
			// unselected image, and the all-tick images hide while both "All" labels stay visible.
			var bothTapEvent = new TapGestureRecognizer();
			bothTapEvent.Tapped += (sender, e) =>
			{

				if (bothSelectRadio.Source is FileImageSource img)
				{
					ImageSourceName = img.File;
				}
				if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
				{
					fristHalfSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
					secondHalfSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("R1stHalfUnSelect.png"),
														ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
					bothSelectRadio.Source = Device.OnPlatform<ImageSource>(
														ImageSource.FromFile("R1stHalfSelect.png"),
														ImageSource.FromFile("R1stHalfSelect.png"),
														ImageSource.FromFile("Images/R1stHalfSelect.png"));
				}



				Staus = "Both";
				// Both ticks are set, so every cell shows "P" for both halves. The present lists of
				// both halves are filled to match, and the ids leave the absent lists.
				StausAllFristHalTick = "All  Tick1";
				StausAllSecondHalTick = "All  Tick2";
				if (dynJsonStudent != null)
				{
					foreach (var obj in dynJsonStudent)
					{
						studentId = Convert.ToInt32(obj.student_id);
						StudentFristHalfAbsent.Remove(studentId.ToString());
						StudentSecondHalfAbsent.Remove(studentId.ToString());
						if (!StudentFristHalfPresent.Contains(studentId.ToString()))
							StudentFristHalfPresent.Add(studentId.ToString());
						if (!StudentSecondHalfPresent.Contains(studentId.ToString()))
							StudentSecondHalfPresent.Add(studentId.ToString());
					}
				}

				allTick11.IsVisible = false;
				lblAll1stHalf1.IsVisible = false;
				allTick1.IsVisible = false;
				lblAll1stHalf.IsVisible = true;
				allTick2.IsVisible = false;
				lblAll2ndHalf.IsVisible = true;
				lblAll2ndHalf.Text = "All 2nd Half";
				lblAll1stHalf.Text = "All 1st Half";
				this.listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));


			};
			bothSelectRadio.GestureRecognizers.Add(bothTapEvent);
			bothhighlightListView.GestureRecognizers.Add(bothTapEvent);

			// Shared by allTick1 and allTick11 so either image toggles the first half; allTick1's
			// current image decides the direction and both images are set to match.
			var allFristHalf = new TapGestureRecognizer();
			allFristHalf.Tapped += (sender, e) =>
			{
				if (allTick1.Source is FileImageSource img)
				{
					ImageSourceName = img.File;
				}
				// Toggles all students for the first half. Ticking adds each id once, and
				// unticking removes it.
				if (ImageSourceName.ToString() == "Untick.png")
				{
					allTick1.Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("tick.png"),
						ImageSource.FromFile("tick.png"),
						ImageSource.FromFile("Images/tick.png"));

					allTick11.Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("tick.png"),
						ImageSource.FromFile("tick.png"),
						ImageSource.FromFile("Images/tick.png"));
					StausAllFristHalTick = "All  Tick1";

					if (dynJsonStudent != null)
					{
						foreach (var obj in dynJsonStudent)
						{
							studentId = Convert.ToInt32(obj.student_id);
							if (!StudentFristHalfPresent.Contains(studentId.ToString()))
								StudentFristHalfPresent.Add(studentId.ToString());

						}
					}
				}
				else

				{

					allTick1.Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Images/Untick.png"));
					allTick11.Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Images/Untick.png"));
					// With "All  UnTick1" the rebuilt rows show a blank first-half button, and one
					// tap on it turns it to P.
					StausAllFristHalTick = "All  UnTick1";

					if (dynJsonStudent != null)
					{
						foreach (var obj in dynJsonStudent)
						{
							// Ids leave only the present list; the absent list is not filled, so
							// unticked students sit in neither first-half list until a row button
							// marks them.
							studentId = Convert.ToInt32(obj.student_id);
							StudentFristHalfPresent.Remove(studentId.ToString());

						}
					}
				}
				this.listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));


			};
			allTick1.GestureRecognizers.Add(allFristHalf);
			allTick11.GestureRecognizers.Add(allFristHalf);



			// Same toggle for the second half on allTick2 alone: ticking adds each loaded id once
			// to the second-half present list; unticking removes them and sets the status that
			// gives rebuilt rows a blank second-half button.
			var allSecondHalt = new TapGestureRecognizer();
			allSecondHalt.Tapped += (sender, e) =>
			{
				if (allTick2.Source is FileImageSource img)
				{
					ImageSourceName = img.File;
				}
				if (ImageSourceName.ToString() == "Untick.png")
				{
					allTick2.Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("tick.png"),
						ImageSource.FromFile("tick.png"),
						ImageSource.FromFile("Images/tick.png"));
					StausAllSecondHalTick = "All  Tick2";
					if (dynJsonStudent != null)
					{
						foreach (var obj in dynJsonStudent)
						{
							studentId = Convert.ToInt32(obj.student_id);
							if (!StudentSecondHalfPresent.Contains(studentId.ToString()))
								StudentSecondHalfPresent.Add(studentId.ToString());
						}
					}
				}
				else
				{

					allTick2.Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Untick.png"),
						ImageSource.FromFile("Images/Untick.png"));
					StausAllSecondHalTick = "All  UnTick2";
					if (dynJsonStudent != null)
					{
						foreach (var obj in dynJsonStudent)
						{
							studentId = Convert.ToInt32(obj.student_id);
							StudentSecondHalfPresent.Remove(studentId.ToString());
						}
					}
				}
				this.listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));


			};
			allTick2.GestureRecognizers.Add(allSecondHalt);
			// Tapping the save image starts the indicator and calls insertAtten without awaiting
			// it; insertAtten stops the indicator when it finishes.
			var Sendclick = new TapGestureRecognizer();
			Sendclick.Tapped += (s, e) =>
			{
				indicator.IsRunning = true;
				insertAtten();
			};
			saveimage.GestureRecognizers.Add(Sendclick);

			if (dynJsonStudent != null)
			{
				foreach (var obj in dynJsonStudent)
				{
					studentId = Convert.ToInt32(obj.student_id);
					StudentFristHalfPresent.Add(studentId.ToString());
					StudentSecondHalfPresent.Add(studentId.ToString());
				}
			}




			// Starts with no items; rows appear once a division is chosen.
			listViewStudent = new ListView
			{
				ItemsSource = null,
				BackgroundColor = Color.Transparent
			};

			// allTick11 and allTick2 share the same bounds, as do lblAll1stHalf1 and
			// lblAll2ndHalf, so the visibility each mode sets decides which one shows.
			allTick11.IsVisible = false;
			lblAll1stHalf1.IsVisible = false;
			// Visible from the start but spinning only while IsRunning is true, which the save tap
			// sets.
			indicator.IsVisible = true;

			// Children draw in order, so each rectangle image sits under the picker or button
			// sharing its bounds, and the list and indicator sit above everything added before
			// them.
			var AttendancelayOut = new AbsoluteLayout
			{

				Children =
				{
				schoolImg,
				blankImages,
				blankImagess,
				classPicker,
				divisionPicker,
				blankImagepp,
				btntodaysDate,
				saveimage,

				fristHalfSelectRadio,
				lblFristHalf,
				secondHalfSelectRadio,
				lblSelectSecondhalf,
				bothSelectRadio,
				lblhighlightListView,
				allTick1,
				lblAll1stHalf,
				allTick11,
				lblAll1stHalf1,
				allTick2,
				lblAll2ndHalf,


			    blankImages123,
				listViewStudent,
				indicator}




			};

			listViewStudent.HasUnevenRows = true;
			listViewStudent.VerticalOptions = LayoutOptions.FillAndExpand;

			var backImage = new Image
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
						ImageSource.FromFile("backbtn.png"),
						ImageSource.FromFile("backbtn.png"),
						ImageSource.FromFile("Images/backbtn.png"))
			};
			var backclick = new TapGestureRecognizer();
			backclick.Tapped += (s, e) =>
			{
				// Pushes the dashboard as a new modal page rather than popping this one.
				Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id,schoolLogo));

			};
			backImage.GestureRecognizers.Add(backclick);
			// With AbsoluteLayoutFlags.All each Rectangle holds x, y, width and height as
			// fractions of the layout, and a child's left edge is x times (layout width minus
			// child width), so 0 is flush left, 0.5 centred and 1 flush right.
			AbsoluteLayout.SetLayoutBounds(backImage,
				new Rectangle(0.01, 0.04, 0.075, 0.05));
			AbsoluteLayout.SetLayoutFlags(backImage,
				AbsoluteLayoutFlags.All);


			// A y of -.05 with height .2 puts the logo's top at -.05 × (H − .2H) = -.04H, slightly
			// above the layout's top edge.
			AbsoluteLayout.SetLayoutBounds(schoolImg,
				new Rectangle(.5, -.05, .2, .2));
			AbsoluteLayout.SetLayoutBounds(blankImages,
				new Rectangle(.02, .17, .46, .095));
			AbsoluteLayout.SetLayoutBounds(blankImagess,
				new Rectangle(1, .17, .49, .095));
			// Worked example on a 400-wide layout: width .46 gives 184, and x .02 gives .02 × (400
			// − 184) ≈ 4.3 from the left; divisionPicker at x 1 sits flush right.
			AbsoluteLayout.SetLayoutBounds(classPicker,
				new Rectangle(.02, .17, .46, .095));
			AbsoluteLayout.SetLayoutBounds(divisionPicker,
				new Rectangle(1, .17, .49, .095));
			AbsoluteLayout.SetLayoutBounds(blankImagepp,
				new Rectangle(.5, .3, .999, .1));
			AbsoluteLayout.SetLayoutBounds(btntodaysDate,
				new Rectangle(.5, .3, .999, .1));
			AbsoluteLayout.SetLayoutBounds(fristHalfSelectRadio,
				new Rectangle(.04, .42, 0.045, .03));
			AbsoluteLayout.SetLayoutBounds(lblFristHalf,
				new Rectangle(.12, .44, .199, .08));
			AbsoluteLayout.SetLayoutBounds(secondHalfSelectRadio,
				new Rectangle(.35, .42, 0.045, .03));
			AbsoluteLayout.SetLayoutBounds(lblSelectSecondhalf,
				new Rectangle(.5, .44, .199, .08));
			AbsoluteLayout.SetLayoutBounds(bothSelectRadio,
				new Rectangle(.72, .42, 0.045, .03));
			AbsoluteLayout.SetLayoutBounds(lblhighlightListView,
				new Rectangle(.9, .44, .16, .08));
			AbsoluteLayout.SetLayoutBounds(allTick1,
				new Rectangle(.44, .499, 0.045, 0.041));
			AbsoluteLayout.SetLayoutBounds(lblAll1stHalf,
				new Rectangle(.61, .517, .199, .08));
			AbsoluteLayout.SetLayoutBounds(allTick11,
				new Rectangle(.73, .499, 0.045, 0.041));

			AbsoluteLayout.SetLayoutBounds(lblAll1stHalf1,
				new Rectangle(.96, .517, .199, .08));
			AbsoluteLayout.SetLayoutBounds(allTick2,
				new Rectangle(.73, .499, 0.045, 0.041));
			AbsoluteLayout.SetLayoutBounds(lblAll2ndHalf,
				new Rectangle(.96, .517, .199, .08));
			AbsoluteLayout.SetLayoutBounds(blankImages123,
				new Rectangle(.5, .83, .999, .44));

			AbsoluteLayout.SetLayoutBounds(listViewStudent,
				new Rectangle(.55, .82, .98, .34));

			AbsoluteLayout.SetLayoutBounds(saveimage,
				new Rectangle(.5, .99, .25, .1));


			AbsoluteLayout.SetLayoutFlags(schoolImg,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(blankImages,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(blankImagess,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(classPicker,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(divisionPicker,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(blankImagepp,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(btntodaysDate,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(fristHalfSelectRadio,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblFristHalf,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(secondHalfSelectRadio,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblSelectSecondhalf,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(bothSelectRadio,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblhighlightListView,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(allTick1,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblAll1stHalf,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(allTick11,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblAll1stHalf1,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(allTick2,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblAll2ndHalf,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(blankImages123,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(listViewStudent,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(saveimage,
				AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(indicator,
				new Rectangle(0.5, 0.5, 0.3, 0.3));
			AbsoluteLayout.SetLayoutFlags(indicator,
				AbsoluteLayoutFlags.All);
			// Zero keeps OnAppearing from reloading when the page first shows; it reloads only at
			// 2.
			TeacherAttendanceEdit.flag = 0;
			// Added after the initializer, so the back image draws above every other child.
			AttendancelayOut.Children.Add(backImage);
			Content = AttendancelayOut;



		}

		/// <summary>
		/// insertAtten is not awaited, so these resets run while it waits its 300 ms; it sends from
		/// the static lists and ids, which the resets leave unchanged, and -1 indexes are ignored
		/// by the picker handlers.
		/// </summary>
		private void buttonTakeAttendance_clicked(object sender, EventArgs e)
		{
			insertAtten();
			classPicker.SelectedIndex = -1;
			divisionPicker.SelectedIndex = -1;
			listViewStudent.ItemsSource = null;
			listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
		}
		/// <summary>
		/// One row per Student: a name label and a button per half showing "P", "A" or blank. It
		/// reads the page's static state only when constructed, so a row reflects Staus and the
		/// tick strings as of its creation.
		/// </summary>
		public class UserCell : ViewCell
		{
			public UserCell()
			{

				// Every new cell replaces these shared lists, so they hold only changes made since
				// the most recent cell was built.
				StudentFristHalflist = new List<String>();
				StudentSecondHalflist = new List<String>();

				var nameLabel = new Label();
				nameLabel.SetBinding(Label.TextProperty, new Binding("student_name"));
				nameLabel.TextColor = Color.White;

				var btnFristHalf = new Button
				{
					Text = "",
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					BorderColor = Color.Blue,
					TextColor = Color.White
				};


				// Binding "." puts the row's Student itself into CommandParameter, which the click
				// handler reads back.
				btnFristHalf.SetBinding(Button.CommandParameterProperty, new Binding("."));

				btnFristHalf.Clicked += (sender, e) =>
				{
					var b = (Button)sender;
					var student = b.CommandParameter as Student;


					// "P" becomes "A" and moves the id from present to absent; any other text,
					// blank or "A", becomes "P" and moves it back. The Contains checks keep each
					// id at most once in the present and absent lists.
					if (b.Text == "P")
					{
						if (StudentFristHalfPresent.Contains(student.student_id))
						{
							StudentFristHalfPresent.Remove(student.student_id);
						}

						if (!StudentFristHalfAbsent.Contains(student.student_id))
						{
							StudentFristHalfAbsent.Add(student.student_id);
						}
						StudentFristHalflist.Remove(student.student_id);



						b.Text = "A";

					}
					else
					{
						if (StudentFristHalfAbsent.Contains(student.student_id))
						{
							StudentFristHalfAbsent.Remove(student.student_id);
						}

						if (!StudentFristHalfPresent.Contains(student.student_id))
						{
							StudentFristHalfPresent.Add(student.student_id);
						}
						StudentFristHalflist.Add(student.student_id);

						b.Text = "P";
					}




				};



				var btnsecondHalf = new Button
				{
					Text = "",
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					BorderColor = Color.Blue,
					TextColor = Color.White

				};


				btnsecondHalf.SetBinding(Button.CommandParameterProperty, new Binding("."));

				// Same toggle rule as the first-half button, applied to the second-half lists.
				btnsecondHalf.Clicked += (sender, e) =>
				{
					var b = (Button)sender;
					var student = b.CommandParameter as Student;

					if (b.Text == "P")
					{
						if (StudentSecondHalfPresent.Contains(student.student_id))
						{
							StudentSecondHalfPresent.Remove(student.student_id);
						}

						if (!StudentSecondHalfAbsent.Contains(student.student_id))
						{
							StudentSecondHalfAbsent.Add(student.student_id);
						}
						StudentSecondHalflist.Remove(student.student_id);



						b.Text = "A";

					}
					else
					{
						if (StudentSecondHalfAbsent.Contains(student.student_id))
						{
							StudentSecondHalfAbsent.Remove(student.student_id);
						}

						if (!StudentSecondHalfPresent.Contains(student.student_id))
						{
							StudentSecondHalfPresent.Add(student.student_id);
						}
						StudentSecondHalflist.Add(student.student_id);

						b.Text = "P";
					}
				};

				// Staus hides the button for the half not in use; with "Both", or any other value,
				// both stay visible.
				if (Staus == "1st Half")
				{
					btnsecondHalf.IsVisible = false;


				}
				else if (Staus == "2nd Half")
				{
					btnFristHalf.IsVisible = false;

				}
				else if (Staus == "Both")
				{
					btnFristHalf.IsVisible = true;
					btnsecondHalf.IsVisible = true;
				}


				// Starting text follows the tick strings: ticked gives "P", unticked gives blank,
				// and an empty string, as after clearDate, keeps the blank text set at creation.
				if (StausAllFristHalTick == "All  Tick1") { btnFristHalf.Text = "P"; }
				if (StausAllSecondHalTick == "All  Tick2") { btnsecondHalf.Text = "P"; }

				if (StausAllFristHalTick == "All  UnTick1") { btnFristHalf.Text = ""; }
				if (StausAllSecondHalTick == "All  UnTick2") { btnsecondHalf.Text = ""; }

				if (StausAllFristHalTick == "All  Tick1" && StausAllSecondHalTick == "All  Tick2")
				{
					btnFristHalf.Text = "P";
					btnsecondHalf.Text = "P";
				}
				if (StausAllFristHalTick == "All  UnTick1" && StausAllSecondHalTick == "All  UnTick2")
				{
					btnFristHalf.Text = "";
					btnsecondHalf.Text = "";
				}

				// Three equal star columns hold the name and the two half buttons; the single Auto
				// row takes the height of its tallest child, which HasUnevenRows lets vary per
				// row.
				var view = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition {
							Width = new GridLength(1, GridUnitType.Star)
						},
						new ColumnDefinition {
							Width = new GridLength(1, GridUnitType.Star)
						},
						new ColumnDefinition {
							Width = new GridLength(1, GridUnitType.Star)
						}
					},
					RowDefinitions =
					{
						new RowDefinition {
							Height = new GridLength(1, GridUnitType.Auto)
						}
					},
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,

				};

				view.Children.Add(nameLabel, 0, 0);

				view.Children.Add(btnFristHalf, 1, 0);
				view.Children.Add(btnsecondHalf, 2, 0);



				View = view;
			}
		}

		/// <summary>
		/// Builds the row collection from a student reply, keeping only rows whose standard_id and
		/// division_id equal the static standardId and divisionId. The ids are converted with
		/// Convert.ToInt32, which throws on non-numeric text and turns a null string into 0.
		/// </summary>
		public class StudentList : System.Collections.ObjectModel.ObservableCollection<Student>
		{
			public StudentList(dynamic json)
			{
				foreach (var obj in json)
				{
					string divisionIdn = obj.division_id;

					string standId = obj.standard_id;

					if (standardId == Convert.ToInt32(standId) && divisionId == Convert.ToInt32(divisionIdn))
						Add(new Student(
							obj.student_id,
							obj.student_name,
							obj.ImagePath,
							obj.CheckImage));

				}
			}
		}

		/// <summary>
		/// Sends the marks for the date on btntodaysDate and the current standardId and divisionId,
		/// then shows the server's answer in an alert. Being async void, callers cannot await it,
		/// so it stops the indicator itself after a 300 ms wait and the send.
		/// </summary>
		public async void insertAtten()
		{
			await Task.Delay(300);

			// All four lists empty means nothing is loaded or marked, and nothing is sent.
			if (StudentFristHalfPresent.Count == 0 && StudentFristHalfAbsent.Count == 0 && StudentSecondHalfPresent.Count == 0 && StudentSecondHalfAbsent.Count == 0)
			{
				await DisplayAlert("Attendance", "Please make a selection", "OK");

			}
			else
			{


				// Each list becomes a comma-separated string in list order, so ids 12 and 15 give
				// "12,15"; an empty list gives an empty string.
				var stringFristHalfPresent = string.Join(",", StudentFristHalfPresent.ToArray());
				string stringFristHalfAbsent = string.Join(",", StudentFristHalfAbsent.ToArray());
				string stringSecondHalfPresent = string.Join(",", StudentSecondHalfPresent.ToArray());
				string stringSecondHalfAbsent = string.Join(",", StudentSecondHalfAbsent.ToArray());

				string s = string.Empty;

				s = await SelleBex.NetOps.NetSync.saveStudentAttendance(btntodaysDate.Text, stringFristHalfPresent, stringFristHalfAbsent, stringSecondHalfPresent, stringSecondHalfAbsent, school_id, standardId, divisionId, mobileNo);

				// Replies are matched exactly and by case: "success" empties the page through
				// clearDate, "Holiday" and "Allready" only show a message, and any other reply
				// reports failure.
				if (s == "success" || s == "Allready"|| s == "Holiday")
				{
					if (s == "success")
					{
						await DisplayAlert("Attendance", "Attendance Sent Successfully", "OK");
						clearDate();
					}
					else
					{
						if (s == "Holiday")
						{
							await DisplayAlert("Attendance", "Selected Date is holiday", "OK");
						}
						else
						{
							await DisplayAlert("Attendance", "Attendance already submitted , you may select another date or Edit attendance", "OK");
						}
					}
				}
				else
				{
					await DisplayAlert("Attendance", "Unable to Send Attendance,Please try again", "OK");
				}

			}
			// Reached on every path that does not throw, so the indicator started by the save tap
			// stops.
			indicator.IsRunning = false;
		}

		/// <summary>
		/// On a class choice, rebuilds the division picker from the divisions fetched in the
		/// constructor, keeping rows whose standard_id text equals the class id from nameToId.
		/// Index -1, set by clearDate and the take-attendance reset, is ignored.
		/// </summary>
		private void classPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (classPicker.SelectedIndex != -1)
			{
				divisionPicker.Items.Clear();
				divisionNameToId.Clear();

				foreach (dynamic divisionRow in dynJsonDiv)
				{
					string divisionName = divisionRow.division;
					// This local string shadows the static divisionId, which this handler leaves
					// unchanged.
					string divisionId = divisionRow.division_id;
					var standid = nameToId[classPicker.Items[classPicker.SelectedIndex]];
					string rowStandardId = divisionRow.standard_id;
					// Compared as text, so class id 7 matches "7" but not "07".
					if (rowStandardId == standid.ToString())
					{
						divisionPicker.Items.Add(divisionName);
						divisionNameToId.Add(divisionName, Convert.ToInt16(divisionId));
					}
					// Setting the division index to -1 fires its handler, which ignores -1; the
					// student list stays empty until a division is chosen.
					divisionPicker.SelectedIndex = -1;
					listViewStudent.ItemsSource = null;
					listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
				}
				this.listViewStudent.ItemsSource = null;
				this.listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
			}
		}

		/// <summary>
		/// On a division choice, stores the class and division ids in the static fields and asks
		/// the server whether attendance is already taken for the date on btntodaysDate. A reply
		/// containing "AllReady", case-sensitive, stops with a message and keeps the previous list;
		/// otherwise the students load.
		/// </summary>
		private async void divisionPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (divisionPicker.SelectedIndex != -1)
			{
				string standardName = classPicker.Items[classPicker.SelectedIndex];
				standardId = nameToId[standardName];
				string divisionName = divisionPicker.Items[divisionPicker.SelectedIndex];
				divisionId = divisionNameToId[divisionName];
				string checkAtteAlreday = await SelleBex.NetOps.NetSync.checkAtteAllready(btntodaysDate.Text, standardId, divisionId);
				if (checkAtteAlreday.Contains("AllReady"))
				{
					await DisplayAlert("", "Attendance already submitted , you may select another date or Edit attendance", "OK");
				}
				else

				{
					// Set before the new template is assigned so the fresh rows show P for both
					// halves.
					StausAllFristHalTick = "All  Tick1";
					StausAllSecondHalTick = "All  Tick2";

					// Students are loaded for the date on btntodaysDate, the date the
					// already-submitted check above uses.
					dynJsonStudent = SelleBex.NetOps.NetSync.GetStudListClassWise_withDate(mobileNo, standardId, divisionId, btntodaysDate.Text);
					StudentList list = new StudentList(dynJsonStudent);
					this.listViewStudent.ItemsSource = list;
					this.listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
					// Every fetched id is added to both present lists, so the default is all
					// present for both halves. The lists are cleared first, so choosing the
					// division again starts them afresh.
					StudentFristHalfPresent.Clear();
					StudentFristHalfAbsent.Clear();
					StudentSecondHalfPresent.Clear();
					StudentSecondHalfAbsent.Clear();
					if (!(dynJsonStudent == null))
					{
						foreach (var obj in dynJsonStudent)
						{
							studentId = Convert.ToInt32(obj.student_id);
							StudentFristHalfPresent.Add(studentId.ToString());
							StudentSecondHalfPresent.Add(studentId.ToString());
							
						}
					}
				}
			}
		}
		/// <summary>
		/// Opens the date popup only once a class and a division are chosen. The flag is set to 1,
		/// and the popup's Disappearing reruns OnAppearing, which reloads only if the flag reads 2
		/// by then.
		/// </summary>
		private async void btntodaysDate_clicked(object sender, EventArgs e)
		{
			if (classPicker.SelectedIndex == -1 || divisionPicker.SelectedIndex == -1)
			{
				await DisplayAlert("Attendance", "Please select Standard", "Ok");
			}
			else
			{
				TeacherAttendanceEdit.flag = 1;
				var popup = new CalanderPopUp(btntodaysDate, TeacherAttendanceEdit.flag, mobileNo, school_id, schoolLogo, "Take");
				popup.Disappearing += MyOnAppearing;
				await Navigation.PushPopupAsync(popup);
				return;
			}

		}

		/// <summary>
		/// Returns the page to its empty state after a successful send: ids to 0, pickers and list
		/// emptied, tick strings blank so rebuilt rows show blank buttons, new empty id lists, and
		/// allTick1 and allTick2 back to unticked when they showed the tick.
		/// </summary>
		public void clearDate()
		{
			divisionId = 0;
			standardId = 0;

			classPicker.SelectedIndex = -1;
			divisionPicker.SelectedIndex = -1;
			listViewStudent.ItemsSource = null;
			listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
			StausAllSecondHalTick = "";
			StausAllFristHalTick = "";
			// New list objects are assigned rather than cleared; the row buttons read the static
			// fields at each click, so they use the new lists.
			StudentFristHalfPresent = new List<String>();

			StudentFristHalfAbsent = new List<String>();
			StudentSecondHalfPresent = new List<String>();
			StudentSecondHalfAbsent = new List<String>();
			if (allTick1.Source is FileImageSource img1)
			{
				ImageSourceName = img1.File;
			}
			if (ImageSourceName.ToString() == "tick.png")
			{
				allTick1.Source = Device.OnPlatform<ImageSource>(
							 ImageSource.FromFile("Untick.png"),
							 ImageSource.FromFile("Untick.png"),
							 ImageSource.FromFile("Images/Untick.png"));
			}

			if (allTick2.Source is FileImageSource img12)
			{
				ImageSourceName = img12.File;
			}
			if (ImageSourceName.ToString() == "tick.png")
			{
				allTick2.Source = Device.OnPlatform<ImageSource>(
							 ImageSource.FromFile("Untick.png"),
							 ImageSource.FromFile("Untick.png"),
							 ImageSource.FromFile("Images/Untick.png"));
			}
		}
		/// <summary>
		/// Lets the popup's Disappearing event rerun OnAppearing.
		/// </summary>
		void MyOnAppearing(object sender, EventArgs e)
		{
			OnAppearing();
		}
		/// <summary>
		/// Runs on each appearance and after the date popup closes. Only with
		/// TeacherAttendanceEdit.flag at 2 does it recheck the date and reload, using the ids
		/// stored by the last division choice; on "AllReady" the list is emptied, otherwise the
		/// steps match the division handler.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();

			if (TeacherAttendanceEdit.flag == 2)
			{
				string checkAtteAlreday = await SelleBex.NetOps.NetSync.checkAtteAllready(btntodaysDate.Text, standardId, divisionId);
				if (checkAtteAlreday.Contains("AllReady"))
				{
					await DisplayAlert("", "Attendance already submitted , you may select another date or Edit attendance", "OK");
					listViewStudent.ItemsSource = null;
				}
				else
				{
					StausAllFristHalTick = "All  Tick1";
					StausAllSecondHalTick = "All  Tick2";

					dynJsonStudent = SelleBex.NetOps.NetSync.GetStudListClassWise_withDate(mobileNo, standardId, divisionId, btntodaysDate.Text);
					StudentList list = new StudentList(dynJsonStudent);
					this.listViewStudent.ItemsSource = list;
					this.listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
					StudentFristHalfPresent.Clear();
					StudentFristHalfAbsent.Clear();
					StudentSecondHalfPresent.Clear();
					StudentSecondHalfAbsent.Clear();
					if (dynJsonStudent != null)
					{
						foreach (var obj in dynJsonStudent)
						{
							studentId = Convert.ToInt32(obj.student_id);
							StudentFristHalfPresent.Add(studentId.ToString());
							StudentSecondHalfPresent.Add(studentId.ToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// Returning true consumes the hardware back press. An open CalanderPopUp is closed first;
		/// otherwise the dashboard is pushed modally and the flag reset to 0.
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
				Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id,schoolLogo));
				TeacherAttendanceEdit.flag = 0;

			}
			return true;
		}
		/// <summary>
		/// Releases the class list, which only the constructor reads, when the page is hidden. The
		/// content, pickers, list, date button, tick images and the replies that the handlers and
		/// OnAppearing read are kept, so the page is whole when it shows again.
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			dynJsonClass = null;
			GC.Collect();

		}

	}
}
