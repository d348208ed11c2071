/*
 * Shows a popup that lists the students of one standard and division and lets the user toggle each
 * one. The student data comes from NetSync with today's date, and each row is a UserCell bound to
 * a Student. A cell's button adds or removes that student's student_id in the static selectedRows
 * list. Tapping the select image joins that list with commas into the static selectRows string and
 * closes the popup. selectRows outlives the page, while OnDisappearing nulls selectedRows and the
 * page's own references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using SelleBex.NetOps;
using PCLStorage;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    public class StudListPopUp : PopupPage
    {
        ListView listView;
        /// <summary>
        /// Static, so every UserCell and the page share one list of selected student_id strings.
        /// </summary>
        public static List<string> selectedRows;
        public static List<string> StudentFristHalflist;
        /// <summary>
        /// Comma-joined ids set when the popup closes; for selections "12" then "40" it becomes
        /// "12,40", and with nothing selected String.Join yields an empty string.
        /// </summary>
        public static string selectRows = string.Empty;
        dynamic dynJson;
        public StudListPopUp()
        {
        }
       
        public StudListPopUp(string _type, int _standard_id, int _division_id, string _Text, string _mobileNo, int _school_id, string filepath, string _Media)
        {
            var type = _type;
            this.BackgroundImage = "teabg.png";
            // The field is static, so it is reset here to stop ids from an earlier popup carrying
            // over.
            selectedRows = new List<string>();

            listView = new ListView();
            // The date is formatted with the current culture, so the abbreviated month name
            // depends on the device locale.
            dynJson = NetSync.GetStudListClassWise_withDate(_mobileNo, _standard_id, _division_id, DateTime.Now.ToString("dd-MMM-yyyy"));
            StudentList _items = new StudentList(dynJson);

            listView.ItemsSource = _items;
            listView.ItemTemplate = new DataTemplate(typeof(UserCell));
            listView.BackgroundColor = Color.Transparent;

          // Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so only
          // the third platform loads the image from the Images folder.
          Image rowButton = new Image(){Source = Device.OnPlatform(ImageSource.FromFile("select.png"), ImageSource.FromFile("select.png"), ImageSource.FromFile("Images/select.png"))};
            TapGestureRecognizer rowImg = new TapGestureRecognizer();
            rowImg.Tapped += async (s, e) =>
            {
                // Ids appear in the order they were ticked, because toggling on appends and
                // toggling off removes the id wherever it sits.
                selectRows = String.Join(",", selectedRows.ToArray());
                if (type == "Notification")
                {
                    await Navigation.PopPopupAsync();
                }
                else
                {
                    await Navigation.PopPopupAsync();
                }
            };
            rowButton.GestureRecognizers.Add(rowImg);

            Button setStudFirstHalf = new Button()
            {
                Text = "Set Child",
                BorderColor = Color.White,
                TextColor = Color.Black,
            };
            setStudFirstHalf.Clicked += async (sender, e) =>
            {
                selectRows = String.Join(",", selectedRows.ToArray());
                await Navigation.PopPopupAsync();
            };

            AbsoluteLayout al = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All every bound is proportional: the list fills 98% of the
            // width and 85% of the height near the top, and the select image sits bottom-centre at
            // 25% by 10%.
            AbsoluteLayout.SetLayoutBounds(listView, new Rectangle(.55, .01, .98, 0.85));
            AbsoluteLayout.SetLayoutBounds(rowButton, new Rectangle(0.50, 0.99, 0.25, 0.1));
            AbsoluteLayout.SetLayoutFlags(listView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(rowButton, AbsoluteLayoutFlags.All);
            al.Children.Add(listView);
            al.Children.Add(rowButton);

            this.Content = al;
        }

      
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Content = null;
            dynJson = null;
            listView = null;
            // Nulling the static list means the next constructor or UserCell must recreate it
            // before any toggle can run.
            selectedRows = null;
            StudentFristHalflist = null;
            GC.Collect();
        }

        /// <summary>
        /// Each element of the dynamic json must expose student_id, student_name, ImagePath and
        /// CheckImage; these are resolved at runtime, so a missing member throws a binder exception
        /// rather than failing at compile time.
        /// </summary>
        public class StudentList : ObservableCollection<Student>
        {
            public StudentList(dynamic json)
            {
                foreach (var item in json)
                {
                    this.Add(new Student(item.student_id, item.student_name, item.ImagePath, item.CheckImage));
                }
            }
        }

        public class Student : INotifyPropertyChanged
        {
            public string Student_id, Student_name, imagePath,checkImage;
            public event PropertyChangedEventHandler PropertyChanged;
     
            /// <summary>
            /// Arguments map in order to id, name, image path and check image, whatever the
            /// parameter names say.
            /// </summary>
            public Student(string _fName, string _ProfilePic, string _ImagePath, string _CheckImage)
            {
                this.Student_id = _fName;
                this.Student_name = _ProfilePic;
                this.imagePath = _ImagePath;
                this.checkImage = _CheckImage;
            }

            /// <summary>
            /// Each setter raises PropertyChanged under the property's own name, which is the name
            /// UserCell's "student_name" binding listens for.
            /// </summary>
            public string student_id { set { this.Student_id = value; OnPropertyChanged("student_id"); } get { return this.Student_id; } }
            public string student_name { set { this.Student_name = value; OnPropertyChanged("student_name"); } get { return this.Student_name; } }
            public string ImagePath { set { this.imagePath = value; OnPropertyChanged("ImagePath"); } get { return this.imagePath; } }
            public string CheckImage { set { this.checkImage = value; OnPropertyChanged("CheckImage"); } get { return this.checkImage; } }

            public void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                var changed = PropertyChanged;
                if (changed != null)
                {
                    changed(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Returns false without raising an event when the value is unchanged, so listeners
            /// only hear about real changes.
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


        public class UserCell : ViewCell
        {
            public UserCell()
            {
                // This runs for every cell the ListView creates, and each run keeps the shared
                // static list if it already exists.
                selectedRows = selectedRows ?? new List<string>();
                Label lbllName = new Label();
                lbllName.SetBinding(Label.TextProperty, new Binding("student_name"));
                lbllName.TextColor = Color.Black;

                Button chkbox = new Button()
                {
                    Text = "X",
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BorderColor = Color.Blue,
                    BorderRadius = 6,
                    TextColor = Color.Black
                };
                // Binding to "." passes the whole Student as the parameter, which lets the click
                // handler read its id.
                chkbox.SetBinding(Button.CommandParameterProperty, new Binding("."));
                chkbox.Clicked += (object sender, EventArgs e) =>
                {
                    Button btn = (Button)sender;
                    Student student = btn.CommandParameter as Student;
                    // The button's text is the only record of selection state: the check mark
                    // followed by the U+FE0F variation selector means selected, and anything else
                    // is treated as unselected.
                    if (btn.Text == "✔\uFE0F")
                    {
                        selectedRows.Remove(student.student_id);
                        btn.Text = "X";
                    }
                    else
                    {                      
                        selectedRows.Add(student.student_id);
                        btn.Text = "✔\uFE0F";
                    }
                };

                StackLayout stClassInfo = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Fill
                };
                lbllName.FontSize = 14;
                stClassInfo.Children.Add(lbllName);
                stClassInfo.Children.Add(chkbox);
                // One horizontal row per student: the name label, then the toggle button pushed to
                // the right end.
                View = stClassInfo;
            }
        }
    }
}
