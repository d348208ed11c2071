/*
 * Builds a page in code where a teacher picks class, division, specialization, subject, date and
 * time, then marks students present for the first half, the second half or both, and saves. The
 * constructor fetches class, holiday and division data through NetOps.NetSync, fills the class,
 * hour and minute pickers, and wires tap handlers onto images that act as radio buttons and "all"
 * ticks. Those handlers share state through fields: the Staus string, the two "all tick" status
 * strings and the four student id lists. Each handler edits the lists for every record in
 * dynJsonStudent and then rebuilds the list view's cells. Tapping the show image calls
 * showstudents and swaps it for the save image, whose tap calls insertAtten. Every control sits in
 * one AbsoluteLayout with proportional bounds, and each rec.png backdrop is added before the
 * control placed on top of it.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelleBex
{
	public partial class CollegeTeacherAttendanceTake_old : ContentPage {
		/// <summary>
		/// Phone number from the caller; passed on again when the back image opens the
		/// sub-dashboard.
		/// </summary>
		private string mobileNo = string.Empty;
		/// <summary>
		/// File name most recently read from a tapped image's FileImageSource. The tap handlers
		/// compare it with a fixed name to pick which way to toggle. Because it is a field, a
		/// tapped image whose source is not a file source leaves the previous tap's name in place,
		/// and that older name is what gets compared.
		/// </summary>
		private string ImageSourceName = string.Empty;
		private string date = string.Empty;
		private string MonthYear = string.Empty;
		/// <summary>
		/// Holds the standard_id text of the last class record read by the constructor loop, before
		/// it is converted to short.
		/// </summary>
		private string standard_id = string.Empty;
		private string status = string.Empty;
		/// <summary>
		/// Logo path appended to Constants.SERVER_URL to load the header image; also handed to the
		/// sub-dashboard on back navigation.
		/// </summary>
		private string schoolLogo = string.Empty;
		/// <summary>
		/// Maps each class name shown in classPicker to its numeric id, so a selected item's text
		/// can be turned back into an id.
		/// </summary>
		Dictionary<string, short> nameToId = new Dictionary<string, short>();
		/// <summary>
		/// Name-to-id lookups of the same shape for the division, specialization and subject
		/// pickers; this constructor leaves all three empty.
		/// </summary>
		Dictionary<string, short> divisionNameToId = new Dictionary<string, short> ();
		Dictionary<string, short> specializationNameToId = new Dictionary<string, short>();
		Dictionary<string, short> subjectNameToId = new Dictionary<string, short>();
		/// <summary>
		/// Hour entries: key and value are the same unpadded text, "0" through "23".
		/// </summary>
		Dictionary <string, string> hourpair = new Dictionary <string, string>();
		/// <summary>
		/// Minute entries keyed by two-digit text, with a colon-prefixed value. For example, 7
		/// gives key "07" and value ":07", and 42 gives "42" and ":42".
		/// </summary>
		Dictionary<string, string> minutepair = new Dictionary<string, string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="T:SelleBex.CollegeTeacherAttendanceTake_old"/> class.
		/// </summary>
		public CollegeTeacherAttendanceTake_old (string _mobileNo, int _school_id,string _schoolLogo)
		{
			

			// Created first because the save and show tap handlers start it. It is laid out over
			// the page centre further down.
			indicator = new ActivityIndicator () {
				Color = Color.White
			};
			// Cleared here and given their ticked values further down, before any handler can run.
			StausAllSecondHalTick = "";
			StausAllFristHalTick = "";
			// The four lists hold student ids as decimal strings, so id 15 is stored as "15". They
			// exist before any handler or the seeding loop adds to or removes from them.
			StudentFristHalfAbsent = new List<string> ();
			StudentFristHalfPresent = new List<string>();
			// schoolid and school_id both receive the same school id.
			schoolid = _school_id;
			StudentSecondHalfAbsent = new List<string> ();
			StudentSecondHalfPresent = new List<string>();
			mobileNo = _mobileNo;
			school_id = _school_id;
			schoolLogo = _schoolLogo;
			var DateList = new List<string> ();
			BackgroundImage = "tea_bg.png";

			var image = new Image ();
			image.Aspect = Aspect.AspectFit;
			// The logo URI is the server base URL with the logo path appended unchanged. The Uri
			// constructor throws if the combined text is not a valid absolute URI.
			image.Source =  ImageSource.FromUri(
				new Uri(Constants.SERVER_URL + _schoolLogo));

			// Class and holiday data are fetched while the page is being built. The class result
			// is enumerated right away to fill the picker, so it must be enumerable when this call
			// returns.
			dynJsonClass = NetOps.NetSync.FetchClasses (_mobileNo, _school_id.ToString ());
			dynJsonHoliday = NetOps.NetSync.HolidayFetch (_mobileNo);
			classPicker = new MyPicker () {
				BackgroundColor = Color.Transparent
			};

			classPicker.Title = "Select Class";
			// Each class record supplies a display name and an id. The name becomes a picker item
			// and is mapped to its id. A repeated name makes Dictionary.Add throw. Convert.ToInt16
			// throws on an id that is not numeric or that lies outside -32768 to 32767, so either
			// case stops the constructor.
			foreach (var m in dynJsonClass) {
				standard = m.standard;
				standard_id = m.standard_id;
				classPicker.Items.Add (standard);
				nameToId.Add(standard, Convert.ToInt16(standard_id));
			}
			classPicker.SelectedIndexChanged += classPicker_SelectedIndexChanged; 

			dynJsonDiv = NetOps.NetSync.FetchDivision (_mobileNo,_school_id.ToString ());
			divisionPicker = new MyPicker () {
				BackgroundColor = Color.Transparent
			};

			divisionPicker.Title = "Select Division";
			divisionPicker.SelectedIndexChanged += divisionPicker_SelectedIndexChanged;

			SpecializationPicker = new MyPicker () {
				BackgroundColor = Color.Transparent
			};

			SpecializationPicker.Title = "Select Specialization";
			SpecializationPicker.SelectedIndexChanged += SpecializationPicker_SelectedIndexChanged; 

			SubjectPicker = new MyPicker () {
				BackgroundColor = Color.Transparent
			};

			SubjectPicker.Title = "Select Subject";

			// Starts with today's date as a two-digit day, the current culture's abbreviated month
			// name and a four-digit year, separated by hyphens.
			btntodaysDate = new Button {
				BackgroundColor = Color.Transparent,

				Text = DateTime.Now.ToString ("dd-MMM-yyyy")
			};
			btntodaysDate.Clicked += btntodaysDate_clicked;

			// Hours are keyed without padding, so the picker shows "0" to "23" and a selected
			// item's text equals its value.
			for (int doubleHourValue = 0; doubleHourValue < 24; doubleHourValue++)
			{
				hourpair.Add("" + doubleHourValue, "" + doubleHourValue);
			}
			TimehourPicker = new MyPicker () {
				BackgroundColor = Color.Transparent,
			};
			TimehourPicker.Title = "Select Hour";

			foreach (var value in hourpair.Keys)
			{
				TimehourPicker.Items.Add(value);
			}

			// Minutes below 10 get a leading zero so every key has two characters. Appending a
			// value to an hour key gives clock text: hour "9" followed by ":05" reads "9:05".
			for (int doubleMinuteValue = 0; doubleMinuteValue < 60; doubleMinuteValue++)
			{
				if(doubleMinuteValue<10){

					minutepair.Add("0"+doubleMinuteValue, ":0" + doubleMinuteValue);
				}
				else{
					minutepair.Add(""+doubleMinuteValue, ":" + doubleMinuteValue);
				}
			}

			TimeminutePicker = new MyPicker () {
				BackgroundColor = Color.Transparent,

			};
			TimeminutePicker.Title = "Select Minutes";

			foreach (var value in minutepair.Keys)
			{
				TimeminutePicker.Items.Add(value);
			}

			var btntakeAtten = new Button{
				Text = "Take Attendance",
				BackgroundColor = Color.White,
				TextColor = Color.Black

			};

			// Wires the take-attendance button to buttonTakeAttendance_clicked.
			btntakeAtten.Clicked += buttonTakeAttendance_clicked;
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order. For
            // the save image the Windows Phone path is under login01/, while most images below use
            // Images/.
            var btnNav = new Image() {
                Source = Device.OnPlatform(

                ImageSource.FromFile("save.png"),
                ImageSource.FromFile("save.png"),
                ImageSource.FromFile("login01/save.png"))
            };

			// Show image. Tapping it loads the student list and replaces itself with the save
			// image in the same rectangle.
			var btnShow = new Image(){
				Source = Device.OnPlatform (

					ImageSource.FromFile ("button_show.png"),
					ImageSource.FromFile ("button_show.png"),
					ImageSource.FromFile ("button_show.png"))
			};

            // radioAttendeceAllSelect section
            var AllTick = new Image()
            {
                Aspect = Aspect.Fill,
                Source =Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            // radioselectAllTick
            var AllTick1 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            // radioAttendeceAllSelect section  1stHalfvisi
            var AllTick2 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            // Each radio image shows its state only through its file name, R1stHalfSelect.png or
            // R1stHalfUnSelect.png. The tap handlers read that name back to decide whether to swap
            // the images.
            var fristHalfSelectRadio = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("R1stHalfUnSelect.png"),
                    
                    ImageSource.FromFile("R1stHalfUnSelect.png"),
                    
                    ImageSource.FromFile("Images/R1stHalfSelect.png"))
            };
            // Label image for the first-half radio. It gets the same tap recognizer, so tapping
            // the label acts exactly like tapping the radio.
            var id = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("friststhalf.png"),
                    
                    ImageSource.FromFile("friststhalf.png"),
                    
                    ImageSource.FromFile("Images/friststhalf.png"))
            };

            // Second-half radio, starting with the unselected file on every platform.
            var secondHalfSelectRadio = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("R1stHalfUnSelect.png"),
                    
                    ImageSource.FromFile("R1stHalfUnSelect.png"),
                    
                    ImageSource.FromFile("Images/R1stHalfUnSelect.png"))
            };

            // Label image for the second-half radio, sharing its tap recognizer.
            var ind = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("Secondndhalf.png"),
                    
                    ImageSource.FromFile("Secondndhalf.png"),
                    
                    ImageSource.FromFile("Images/Secondndhalf.png"))
            };

            // The "both" radio starts with the selected file on every platform.
            var bothSelectRadio = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("R1stHalfSelect.png"),
                    
                    ImageSource.FromFile("R1stHalfSelect.png"),
                    
                    ImageSource.FromFile("Images/R1stHalfSelect.png"))
            };

            // Label image for the "both" radio, sharing its tap recognizer.
            var both1 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("both.png"),
                    
                    ImageSource.FromFile("both.png"),
                    
                    ImageSource.FromFile("Images/both.png"))
            };

            // Master tick for the first half, starting as Untick.png. Its file name flips between
            // Untick.png and tick.png, and that name decides whether the next tap adds every
            // loaded student to the first-half present list or removes them.
            allTick1 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("Untick.png"),
                    
                    ImageSource.FromFile("Untick.png"),
                    
                    ImageSource.FromFile("Images/Untick.png"))
            };

            // Master tick for the second half. It works like allTick1 but drives
            // StudentSecondHalfPresent, and it has no twin image.
            allTick2 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("Untick.png"),
                    
                    ImageSource.FromFile("Untick.png"),
                    
                    ImageSource.FromFile("Images/Untick.png"))
            };

            //TickImage
            var tickImage = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            // Twin of allTick1. The first-half master handler always sets both images to the same
            // file, and tapping either one runs that handler.
            allTick11 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("Untick.png"),
                    
                    ImageSource.FromFile("Untick.png"),
                    
                    ImageSource.FromFile("Images/Untick.png"))
            };

            // Rectangle backdrop. Each tickImage is given the same bounds as one picker or button
            // and is added to the layout before it, so it draws underneath.
            var tickImage3 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            var tickImage2 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            var tickImage1 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            var tickImage4 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            var tickImage5 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            var tickImage6 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("rec.png"),
                    
                    ImageSource.FromFile("Images/rec.png"))
            };

            // Starts with the text "Attendance". The first-half and "both" radio handlers later
            // replace it with "All 1st Half".
            Label lblAll1stHalf = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "Attendance",
            };

            Label lblAll1stHalf1 = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "All 1st Half",
            };

            Label lblAll2ndHalf = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "All 2nd Half",
            };

            Label lblFirstHalf = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "1st Half",

            };

            Label lblSecondHalf = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "2nd Half",

            };

            Label lblBoth = new Label
            {
                FontSize = 14,
                TextColor = Color.White,
                Text = "Both",

            };

            // First-half radio: selects this radio's image, deselects the other two, sets Staus,
            // shows only the first-half master tick, and adjusts the second-half list.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // If the source is not a FileImageSource, ImageSourceName keeps its previous value
                // and the check below uses that value.
                var imgValue = fristHalfSelectRadio.Source as FileImageSource;

                if (imgValue != null)
                    ImageSourceName = imgValue.File;
                // The three radio images are swapped only when this radio currently shows exactly
                // "R1stHalfUnSelect.png". The visibility, status and list updates below run on
                // every tap, whether or not the swap happened.
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfSelect.png"));

                    secondHalfSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                    bothSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                }
                // Shows the first-half master tick and its label and hides the second-half pair.
                // The tick image itself is not reset, so it keeps whatever ticked state it had.
                allTick1.IsVisible = true;
                lblAll1stHalf.IsVisible = true;
                allTick2.IsVisible = false;
                lblAll2ndHalf.IsVisible = false;
                lblAll1stHalf.Text = "All 1st Half";
                // Staus records the chosen half as "1st Half", "2nd Half" or "Both".
                Staus = "1st Half";
                //Dynamic list method
                if (dynJsonStudent != null)
                {
                    // Each loaded student already in the first-half present list loses one entry
                    // from the second-half present list. List.Remove drops only the first match
                    // and does nothing if the id is absent. Example: with "15" in both lists, "15"
                    // stays only in the first-half list afterwards. Students not marked for the
                    // first half are left untouched.
                    foreach (var m in dynJsonStudent)
                    {
                        // studentId is a field, so after the loop it holds the last student's id.
                        studentId = Convert.ToInt32(m.student_id);
                        if (StudentFristHalfPresent.Contains(studentId.ToString()))
                        {
                            StudentSecondHalfPresent.Remove(studentId.ToString());
                        }
                       
                    }
                }
                // Assigning a new item template makes the ListView build new UserCell rows. This
                // runs after the lists have changed.
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };
            fristHalfSelectRadio.GestureRecognizers.Add(tapGestureRecognizer);
            id.GestureRecognizers.Add(tapGestureRecognizer);


            var tapGestureRecognizer1 = new TapGestureRecognizer();
            // Second-half radio: selects this radio, deselects the others, sets Staus, shows only
            // the second-half master tick, and adjusts the first-half list.
            tapGestureRecognizer1.Tapped += (s, e) =>
            {
                var imgValue = secondHalfSelectRadio.Source as FileImageSource;
                if (imgValue != null)
                    ImageSourceName = imgValue.File;
                // Same rule as the first-half radio: the images are swapped only when this radio
                // currently shows exactly "R1stHalfUnSelect.png".
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                    secondHalfSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfSelect.png"));

                    bothSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfUnSelect.png"));
                }
                Staus = "2nd Half";
                //Dynamic list method
                if (dynJsonStudent != null)
                {
                    // For each loaded student found in the first-half present list, one occurrence
                    // of that id is removed from the same list. A student added once therefore
                    // ends up absent for the first half. The second-half list is not touched here.
                    foreach (var m in dynJsonStudent)
                    {
                        studentId = Convert.ToInt32(m.student_id);
                        if (StudentFristHalfPresent.Contains(studentId.ToString()))
                        {
                            StudentFristHalfPresent.Remove(studentId.ToString());
                        }
                      
                    }

                }
                // Hides both first-half tick images and both first-half labels, then shows the
                // second-half master tick and its label.
                allTick11.IsVisible = false;
                lblAll1stHalf1.IsVisible = false;
                allTick1.IsVisible = false;
                lblAll1stHalf.IsVisible = false;
                allTick2.IsVisible = true;
                lblAll2ndHalf.IsVisible = true;
                lblAll2ndHalf.Text = "All 2nd Half";

                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
  
            };

            secondHalfSelectRadio.GestureRecognizers.Add(tapGestureRecognizer1);
            ind.GestureRecognizers.Add(tapGestureRecognizer1);

            // Both status strings start at their ticked values, and the handlers write back these
            // exact strings, including the double space.
            StausAllFristHalTick = "All  Tick1";
            StausAllSecondHalTick = "All  Tick2";

            // Both master ticks stay hidden until a half radio is tapped.
            allTick1.IsVisible = false;
            allTick2.IsVisible = false;

            var tapGestureRecognizer2 = new TapGestureRecognizer();
            // "Both" radio: selects this radio, resets both status strings to ticked, hides every
            // master tick image, and shows both "All" labels. It leaves the present lists
            // unchanged.
            tapGestureRecognizer2.Tapped += (s, e) =>
            {
                var imgValue = bothSelectRadio.Source as FileImageSource;

                if (imgValue != null)
                    ImageSourceName = imgValue.File;
                // Same swap rule as the other radios: the images change only when this radio
                // currently shows exactly "R1stHalfUnSelect.png".
                if (ImageSourceName.ToString() == "R1stHalfUnSelect.png")
                {
                    fristHalfSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                    secondHalfSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfUnSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfUnSelect.png"));

                    bothSelectRadio.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("R1stHalfSelect.png"),
                        
                        ImageSource.FromFile("R1stHalfSelect.png"),
                        
                        ImageSource.FromFile("Images/R1stHalfSelect.png"));
                }
                Staus = "Both";

                StausAllFristHalTick = "All  Tick1";
                StausAllSecondHalTick = "All  Tick2";

                allTick11.IsVisible = false;
                lblAll1stHalf1.IsVisible = false;
                allTick1.IsVisible = false;
                lblAll1stHalf.IsVisible = true;
                allTick2.IsVisible = false;
                lblAll2ndHalf.IsVisible = true;
                lblAll2ndHalf.Text = "All 2nd Half";
                lblAll1stHalf.Text = "All 1st Half";

                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            bothSelectRadio.GestureRecognizers.Add(tapGestureRecognizer2);
            both1.GestureRecognizers.Add(tapGestureRecognizer2);

            var tapGestureRecognizer3 = new TapGestureRecognizer();
            // First-half master tick: a toggle that marks every loaded student present or not
            // present for the first half in one tap.
            tapGestureRecognizer3.Tapped += (s, e) =>
            {
                var imgValue = allTick1.Source as FileImageSource;
                if (imgValue != null)
                    ImageSourceName = imgValue.File;
                // When the image shows "Untick.png", both first-half tick images switch to
                // tick.png and every loaded id is appended. Any other name leads to the else
                // branch. Example: with students 3 and 8 loaded, [] becomes ["3","8"]; the next
                // tap removes one "3" and one "8".
                if (ImageSourceName.ToString() == "Untick.png")
                {
                    allTick1.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("tick.png"),
                        
                        ImageSource.FromFile("tick.png"),
                        
                        ImageSource.FromFile("Images/tick.png"));
                    
                    allTick11.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("tick.png"),
                        
                        ImageSource.FromFile("tick.png"),
                        
                        ImageSource.FromFile("Images/tick.png"));
                    StausAllFristHalTick = "All  Tick1";
                    //Dynamic list method
                    if (dynJsonStudent != null)
                    {
                        foreach (var m in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(m.student_id);
                            // List.Add does not check for existing entries. An id already seeded
                            // by the constructor or added by an earlier tick is added again, and a
                            // later untick then removes only one copy.
                            StudentFristHalfPresent.Add(studentId.ToString());
                            
                        }
                    }
                }
                else
                {
                    allTick1.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("Untick.png"),
                        
                        ImageSource.FromFile("Untick.png"),
                        
                        ImageSource.FromFile("Images/Untick.png"));
                    
                    allTick11.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("Untick.png"),
                        
                        ImageSource.FromFile("Untick.png"),
                        
                        ImageSource.FromFile("Images/Untick.png"));
                    // Untick path: both images go back to Untick.png and one occurrence of each
                    // loaded student's id is removed from the first-half list.
                    StausAllFristHalTick = "All  UnTick1";

                    //Dynamic list method
                    if (dynJsonStudent != null)
                    {
                        foreach (var m in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(m.student_id);
                            StudentFristHalfPresent.Remove(studentId.ToString());
                            
                        }
                    }
                }
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            allTick1.GestureRecognizers.Add(tapGestureRecognizer3);
            allTick11.GestureRecognizers.Add(tapGestureRecognizer3);


            var tapGestureRecognizer4 = new TapGestureRecognizer();
            // Second-half master tick: the same toggle as the first-half one, applied to
            // StudentSecondHalfPresent and to allTick2 alone.
            tapGestureRecognizer4.Tapped += (s, e) =>
            {
                var imgValue = allTick2.Source as FileImageSource;

                if (imgValue != null)
                    ImageSourceName = imgValue.File;
                if (ImageSourceName.ToString() == "Untick.png")
                {

                    allTick2.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("tick.png"),
                        
                        ImageSource.FromFile("tick.png"),
                        
                        ImageSource.FromFile("Images/tick.png"));
                    StausAllSecondHalTick = "All  Tick2";
                    if (dynJsonStudent != null)
                    {
                        foreach (var m in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(m.student_id);
                            // Appends without checking for duplicates, so each tick adds one more
                            // copy of every loaded id.
                            StudentSecondHalfPresent.Add(studentId.ToString());
                            
                        }
                    }
                }
                else
                {
                    allTick2.Source = Device.OnPlatform(
                      
                        ImageSource.FromFile("Untick.png"),
                        
                        ImageSource.FromFile("Untick.png"),
                        
                        ImageSource.FromFile("Images/Untick.png"));
                    StausAllSecondHalTick = "All  UnTick2";

                    //Dynamic list method
                    if (dynJsonStudent != null)
                    {
                        foreach (var m in dynJsonStudent)
                        {
                            studentId = Convert.ToInt32(m.student_id);
                            // Removes one copy of each loaded id. If a student has no entry,
                            // Remove does nothing.
                            StudentSecondHalfPresent.Remove(studentId.ToString());
                            
                        }
                    }
                }
                listViewStudent.ItemTemplate = new DataTemplate(typeof(UserCell));
            };

            allTick2.GestureRecognizers.Add(tapGestureRecognizer4);

            var tapGestureRecognizer5 = new TapGestureRecognizer();
            // Save tap: starts the activity indicator, then calls insertAtten.
            tapGestureRecognizer5.Tapped += (s, e) =>
            {
                indicator.IsRunning = true;
                insertAtten();

            };
            btnNav.GestureRecognizers.Add(tapGestureRecognizer5);

            var tapGestureRecognizer6 = new TapGestureRecognizer();
            // Show tap: starts the indicator and calls showstudents, then hides the show image and
            // reveals save in the same rectangle. Save can only be reached after show has been
            // tapped once.
            tapGestureRecognizer6.Tapped += (s, e) =>
            {
                indicator.IsRunning = true;
                showstudents();
                btnShow.IsVisible = false;
                btnNav.IsVisible = true;

            };
            btnShow.GestureRecognizers.Add(tapGestureRecognizer6);
            // The save image stays hidden until the show image is tapped.
            btnNav.IsVisible = false;

            // Marks every already loaded student present for the first half by default. When
            // dynJsonStudent is still null, the list starts empty.
            if (dynJsonStudent != null)
            {
                foreach (var m in dynJsonStudent)
                {
                    studentId = Convert.ToInt32(m.student_id);
                    StudentFristHalfPresent.Add(studentId.ToString());
                }
            }

            // The handlers above read listViewStudent only when tapped, and by then this
            // assignment has run, so they find the list view.
            listViewStudent = new ListView();
            listViewStudent.ItemsSource = null;
            listViewStudent.BackgroundColor = Color.Transparent;

            allTick11.IsVisible = false;
            lblAll1stHalf1.IsVisible = false;

            indicator.IsVisible = true;

            // With AbsoluteLayoutFlags.All, every rectangle below is proportional. Width and
            // height are fractions of the layout. X and y place the child at that fraction of the
            // space left over. Example: at 400 wide, a 0.49-wide child is 196, and x 1.0 puts its
            // left edge at 1.0 × (400 − 196) = 204, flush right. A 0.46-wide child at x 0.02
            // starts at 0.02 × 216 ≈ 4.3.
            var layout = new AbsoluteLayout();
            #region ButtonLayoutBound
            // Logo centred horizontally at a fifth of the page size. A y of -0.05 gives -0.05 × (H
            // − 0.2H) = -0.04H, so the top of the logo sits 4% of the height above the page top.
            AbsoluteLayout.SetLayoutBounds(image
                , new Rectangle (
                    0.5,
                    -0.05, 
                    0.2, 
                    0.2));
            //classpicker
            AbsoluteLayout.SetLayoutBounds(tickImage3,
                new Rectangle(
                    0.02,
                    0.17,
                    0.46,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(tickImage2,
                new Rectangle(
                    1.0,
                    0.17,
                    0.49,
                    0.095));

            // All six pickers and their backdrops use only these two rectangles at y 0.17: left at
            // x 0.02 with width 0.46, and right at x 1.0 with width 0.49. They occupy the same
            // spots, and a child added later draws above one added earlier.
            AbsoluteLayout.SetLayoutBounds(classPicker,
                new Rectangle(
                    0.02,
                    0.17,
                    0.46,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(divisionPicker,
                new Rectangle(
                    1.0,
                    0.17,
                    0.49,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(tickImage1,
                new Rectangle(
                    0.02,
                    0.17,
                    0.46,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(tickImage4,
                new Rectangle(
                    1.0,
                    0.17,
                    0.49,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(SpecializationPicker,
                new Rectangle(
                    0.02,
                    0.17,
                    0.46,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(SubjectPicker,
                new Rectangle(
                    1.0,
                    0.17,
                    0.49,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(tickImage5,
                new Rectangle(
                    0.02,
                    0.17,
                    0.46,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(tickImage6,
                new Rectangle(
                    1.0,
                    0.17,
                    0.49,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(TimehourPicker,
                new Rectangle(
                    0.02,
                    0.17,
                    0.46,
                    0.095));
            AbsoluteLayout.SetLayoutBounds(TimeminutePicker,
                new Rectangle(
                    1.0,
                    0.17,
                    0.49,
                    0.095));
            // The show and save images share the same bottom-centre rectangle. Save is added to
            // the layout later and stays hidden until show is tapped.
            AbsoluteLayout.SetLayoutBounds(btnShow,
                new Rectangle(
                    0.5,
                    0.99,
                    0.25,
                    0.1));
            // The date button and its backdrop share a near full-width strip at y 0.3, with the
            // backdrop added first.
            AbsoluteLayout.SetLayoutBounds(AllTick2,
                new Rectangle(
                    0.5,
                    0.3,
                    0.999,
                    0.1));
            AbsoluteLayout.SetLayoutBounds(btntodaysDate,
                new Rectangle(
                    0.5,
                    0.3,
                    0.999,
                    0.1));
            // The list fills the lower part of the page. tickImage, set just below with a larger
            // height of 0.44 against 0.34, is added before the list and frames it from behind.
            AbsoluteLayout.SetLayoutBounds(listViewStudent,
                new Rectangle(
                    0.55,
                    0.82,
                    0.98,
                    0.34));
            // The indicator is centred and takes 30% of each dimension. It is added after the
            // list, so it draws over it.
            AbsoluteLayout.SetLayoutBounds(indicator
                , new Rectangle(.5
                    , .5
                    , .3
                    , .3));
            AbsoluteLayout.SetLayoutBounds(tickImage,
                new Rectangle(
                    0.5,
                    0.83,
                    0.999,
                    0.44));
            // Same rectangle as the show image. Only one of the two is visible at any time, as the
            // show tap handler swaps them.
            AbsoluteLayout.SetLayoutBounds(btnNav,
                new Rectangle(
                    0.5,
                    0.99,
                    0.25,
                    0.1));
            #endregion

            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(tickImage3, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(tickImage2, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(tickImage1, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(tickImage4, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(tickImage5, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(tickImage6, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(classPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(divisionPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(SpecializationPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(SubjectPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(TimehourPicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(TimeminutePicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(btnShow, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(AllTick2, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(btntodaysDate, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(fristHalfSelectRadio, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(lblFirstHalf, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(tickImage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(listViewStudent, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(btnNav, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);


            // Children draw in the order they are added. Each rec backdrop precedes the picker or
            // button on top of it, save follows show, and the indicator and back image come late
            // so they draw above the list.
            layout.Children.Add(image);

            layout.Children.Add(tickImage3);
            layout.Children.Add(tickImage2);
            layout.Children.Add(tickImage1);
            layout.Children.Add(tickImage4);
            layout.Children.Add(tickImage5);
            layout.Children.Add(tickImage6);
            layout.Children.Add(classPicker);
            layout.Children.Add(divisionPicker);
            layout.Children.Add(SpecializationPicker);
            layout.Children.Add(SubjectPicker);
            layout.Children.Add(TimehourPicker);
            layout.Children.Add(TimeminutePicker);
            layout.Children.Add(btnShow);
            layout.Children.Add(AllTick2);
            layout.Children.Add(btntodaysDate);
            layout.Children.Add(btnNav);
            layout.Children.Add(fristHalfSelectRadio);
            layout.Children.Add(lblFirstHalf);
            layout.Children.Add(allTick1);
            layout.Children.Add(lblAll1stHalf);
            layout.Children.Add(tickImage);
            layout.Children.Add(listViewStudent);
            layout.Children.Add(indicator);

            // Lets rows take different heights as sized by UserCell.
            listViewStudent.HasUnevenRows = true;
            listViewStudent.VerticalOptions = LayoutOptions.FillAndExpand;

            var image4 = new Image()
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                  
                    ImageSource.FromFile("backbtn.png"),
                    
                    ImageSource.FromFile("backbtn.png"),
                    
                    ImageSource.FromFile("Images/backbtn.png"))
            };

            // The back image pushes a new modal TeacherSubDashBoard with the same phone number,
            // school id and logo, rather than popping this page. The returned task is not awaited.
            var tapBackTeacher = new TapGestureRecognizer();
            tapBackTeacher.Tapped += (s, e) =>
            {
                Navigation.PushModalAsync(new TeacherSubDashBoard(mobileNo, school_id, schoolLogo));
            };
            image4.GestureRecognizers.Add(tapBackTeacher);

            // Back image in the top-left corner, 7.5% of the width and 5% of the height.
            AbsoluteLayout.SetLayoutBounds(image4
                , new Rectangle (
                    0.01,
                    0.04, 
                    0.075, 
                    0.05));
            AbsoluteLayout.SetLayoutFlags(image4, AbsoluteLayoutFlags.All);
            layout.Children.Add(image4);

            // Resets the static flag on TeacherAttendanceEdit to 0 every time this page is built.
            TeacherAttendanceEdit.flag = 0;
            // Content is set last, after every child and handler is in place.
            Content = layout;
        } 
	}
}
