/*
 * Shows a popup list of student names built from a student-list string. The constructor passes the
 * string to NetSync.GetSelectedStudList and wraps the dynamic result in a StudentList of Student
 * items. That list is bound to a ListView whose rows are UserCell labels showing student_name, and
 * a back image above the list pops the popup. The static popstatus, selectedRows and
 * StudentFristHalflist are shared across instances: the constructor sets popstatus and a new
 * selectedRows, and OnDisappearing resets all three along with the content and the parsed JSON.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SelleBex.NetOps;
using XamForms.Controls;

namespace SelleBex
{
    public class PreviewStudListPopUp : PopupPage
    {
        /// <summary>
        /// Builds no content; Content stays unset with this constructor.
        /// </summary>
        public PreviewStudListPopUp()
        {

        }
        ListView listView;
        /// <summary>
        /// Static and shared; the constructor and every UserCell replace it with a new empty list.
        /// </summary>
        public static List<string> selectedRows;
        public static string selectRows = string.Empty;
        public static bool popstatus = false;
        public static List<string> StudentFristHalflist;
        dynamic dynJson;
        public PreviewStudListPopUp(string _studentlist)
        {
            popstatus = true;
            BackgroundImage = "teabg.png";

            selectedRows = new List<string>();
            listView = new ListView();
            listView.BackgroundColor = Color.Transparent;
            // The dynamic result is walked by StudentList, so each item must expose student_id and
            // student_name that bind to the string parameters of Student at runtime.
            dynJson = NetSync.GetSelectedStudList(_studentlist);
            var stud = new StudentList(dynJson);
            listView.ItemsSource = stud;
            // A type-based template creates a new UserCell for each row the list shows.
            listView.ItemTemplate = new DataTemplate(typeof(UserCell));
            Image buttonClose = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"),
                                           ImageSource.FromFile("backbtn.png"),
                                           ImageSource.FromFile("Images/backbtn.png")),
            };
            TapGestureRecognizer closeTGR = new TapGestureRecognizer();
            closeTGR.Tapped += (s, e) =>
            {
                popstatus = false;
                Navigation.PopPopupAsync();
            };
            AbsoluteLayout al = new AbsoluteLayout();
            // Proportions again: 2% across, 5% down, 7.5% of the width and half the height of the
            // header layout.
            AbsoluteLayout.SetLayoutBounds(buttonClose, new Rectangle(0.02, 0.05, 0.075, .5));
            AbsoluteLayout.SetLayoutFlags(buttonClose, AbsoluteLayoutFlags.All);
            al.Children.Add(buttonClose);
            // The vertical stack puts the header with the back button above the list.
            StackLayout stage = new StackLayout
            {
                Children = {
                    al,
                   listView,
                },
            };
            AbsoluteLayout.SetLayoutBounds(listView, new Rectangle(.0, .2, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listView, AbsoluteLayoutFlags.All);
            
            buttonClose.GestureRecognizers.Add(closeTGR);
            Content = stage;
        }
        public class StudentList : ObservableCollection<Student>
        {
            /// <summary>
            /// An empty sequence gives an empty list; a null json fails at the foreach.
            /// </summary>
            public StudentList(dynamic json)
            {
                foreach (var item in json)
                {
                    Add(new Student(
                        item.student_id,
                        item.student_name));
                }
            }
        }
        /// <summary>
        /// Public properties wrap the public fields, since Xamarin bindings resolve properties and
        /// not fields.
        /// </summary>
        public class Student : INotifyPropertyChanged
        {
            public string Student_id;
            public string Student_name;
            public string imagePath, checkImage;
            /// <summary>
            /// The first argument becomes the id and the second the name.
            /// </summary>
            public Student(string _fName, string _ProfilePic)
            {
                Student_id = _fName;
                Student_name = _ProfilePic;
            }

            public string student_id
            {
                get { return Student_id; }
                set
                {
                    Student_id = value;
                    // The raised name matches the lowercase property, which is the name a binding
                    // path uses.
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
            
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// When called from a property without an argument, [CallerMemberName] fills in that
            /// property's name; the setters here pass it explicitly.
            /// </summary>
            public void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            /// <summary>
            /// Returns false and raises nothing when the value is equal; otherwise assigns,
            /// notifies and returns true.
            /// </summary>
            protected bool SetField<T>(ref T field, T value, string propertyName)
            {
                if (EqualityComparer<T>.Default.Equals(field, value)) return false;
                field = value;
                OnPropertyChanged(propertyName);
                return true;
            }
        }
        /// <summary>
        /// Each row is a horizontal stack with one black 14-point label bound to the student_name
        /// of the row's Student.
        /// </summary>
        public class UserCell : ViewCell
        {
            public UserCell()
            {
                // Runs once per created row, so the shared selection list is emptied each time a
                // cell is built.
                selectedRows = new List<string>();
                Label mStudentName = new Label();
                // The binding path reads the property and not the Student_name field, so changes
                // through the setter refresh the label.
                mStudentName.SetBinding(Label.TextProperty, "student_name");
                mStudentName.TextColor = Color.Black;
                StackLayout mLayout = new StackLayout();
                StackLayout layout = new StackLayout
                {
                    BackgroundColor = Color.Transparent,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Fill
                };
                mStudentName.FontSize = 14;
                layout.Children.Add(mStudentName);
                View = layout;               
            }            
        }
        /// <summary>
        /// Resetting the statics lets a later popup start from defaults; the content and parsed
        /// JSON are dropped before the forced collection.
        /// </summary>
        protected override void OnDisappearing()
        {
            this.Content = null;            
            popstatus = false;
            dynJson = null;
            selectedRows = null;
            StudentFristHalflist = null;
            GC.Collect();
        }
    }
}
