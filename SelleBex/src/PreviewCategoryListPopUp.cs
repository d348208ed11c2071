/*
 * Shows a popup page that lists the names returned by a network lookup for the given selection
 * string. The constructor fetches either the category list or the teacher list, depending on
 * NotificationFromPrincipal.notificationtype. It wraps the dynamic result in a StudentList of
 * Student items and binds that to a ListView whose rows are UserCell instances showing
 * student_name. Tapping the back image clears popstatus and pops the popup. OnDisappearing nulls
 * the static lists that other code shares through this class.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using System.Runtime.CompilerServices;


namespace SelleBex
{
    public class PreviewCategoryListPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Methodname		        :	PreviewCategoryListPopUp
        /// Purpose			        :	this is constructor of Category listView 
        /// Input parameters		:	selected students list
        /// OutPut parameters		:	return listView itemSource.
        /// </summary>
        /// <returns>The preview category list pop up.</returns>
        /// <param name="_studentlist">Studentlist.</param>

        Xamarin.Forms.ListView listView;
        /// <summary>
        /// Static and shared. The constructor and every UserCell constructor set it to a new empty
        /// list, and OnDisappearing sets it to null, so readers after the popup closes get null.
        /// </summary>
        public static List<string> selectedRows;
        public static string selectRows = string.Empty;
        /// <summary>
        /// True from construction until the back image is tapped.
        /// </summary>
        public static bool popstatus = false;

        public static List<string> StudentFristHalflist;

        /// <summary>
        /// Holds the dynamic network result. StudentList reads student_id and student_name from
        /// each element, and these members are resolved only at run time.
        /// </summary>
        dynamic dynJson;

        public PreviewCategoryListPopUp(string _studentlist)
        {

            popstatus = true;
            this.BackgroundImage = "pribg.png";
            selectedRows = new List<string>();
            listView = new ListView();
            listView.BackgroundColor = Color.Transparent;
            // This is an exact, case-sensitive match. Any other value, including null, fetches the
            // teacher list.
            if (NotificationFromPrincipal.notificationtype == "Parent")
                dynJson = NetOps.NetSync.GetSelectedCategoryList(_studentlist);
            else
                dynJson = NetOps.NetSync.GetSelectedTeacherList(_studentlist);

            // StudentList enumerates dynJson right away in its constructor, so the list is fully
            // built before it is bound.
            var StudentObj = new StudentList(dynJson);

            listView.ItemsSource = StudentObj;
            listView.ItemTemplate = new DataTemplate(typeof(UserCell));


            Image arrow_backImg = new Image { Aspect = Aspect.Fill };
            // The arguments are in iOS, Android, WinPhone order, so only the third platform loads
            // the image from the Images folder.
            arrow_backImg.Source = Device.OnPlatform(
                        ImageSource.FromFile("backbtn.png"),
                        ImageSource.FromFile("backbtn.png"),
                        ImageSource.FromFile("Images/backbtn.png")
                    );

            TapGestureRecognizer tapPopPopup = new TapGestureRecognizer();
            // PopPopupAsync is not awaited, so popstatus is already false before the popup
            // finishes closing.
            tapPopPopup.Tapped += (s, e) => {

                popstatus = false;
                Navigation.PopPopupAsync(true);

            };
            AbsoluteLayout lay_backbtn = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All every value is proportional: x is 2% and y is 5% of the
            // free space, and the image is 7.5% of the layout's width and half its height.
            AbsoluteLayout.SetLayoutBounds(arrow_backImg, new Rectangle(0.02, 0.05, 0.075, 0.5));
            AbsoluteLayout.SetLayoutFlags(arrow_backImg, AbsoluteLayoutFlags.All);
            lay_backbtn.Children.Add(arrow_backImg);

            StackLayout mainStack_RelativeLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(listView, new Rectangle(0, 0.2, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listView, AbsoluteLayoutFlags.All);
            mainStack_RelativeLayout.Children.Add(lay_backbtn);
            mainStack_RelativeLayout.Children.Add(listView);
            arrow_backImg.GestureRecognizers.Add(tapPopPopup);
            Content = mainStack_RelativeLayout;
        }

        /// <summary>
        /// Clears the page content and the shared statics. popstatus is not reset here, only by the
        /// back tap.
        /// </summary>
        protected override void OnDisappearing()
        {
            Content = null;
            dynJson = null;
            selectedRows = null;
            StudentFristHalflist = null;
            GC.Collect();
        }

        /// <summary>
        /// Filled once from the dynamic JSON. An empty sequence yields an empty list.
        /// </summary>
        public class  StudentList : ObservableCollection<Student>
        {
            public StudentList(dynamic json)
            {
                foreach (var count in json)
                {
                    // The dynamic student_id and student_name values are bound at run time to the
                    // constructor's string parameters, in that order.
                    Add(new Student(count.student_id, count.student_name)
                    { 
                    });

                }
            }
        }

        /// <summary>
        /// The public fields back the lowercase properties. Bindings use the properties, so writing
        /// a field directly raises no change notification.
        /// </summary>
        public class Student : INotifyPropertyChanged
        {
            public string Student_id;
            public string Student_name;
            public string imagePath;
            public string checkImage;


            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The first argument becomes Student_id and the second becomes Student_name.
            /// </summary>
            public Student(string _fName, string _ProfilePic)
            {
              
                this.Student_id = _fName;
                this.Student_name = _ProfilePic;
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
           
            /// <summary>
            /// CallerMemberName fills in the caller's name only when no name is passed. The setters
            /// here pass it explicitly.
            /// </summary>
            public void OnPropertyChanged([CallerMemberName]string propertyName = null)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            /// <summary>
            /// Returns false and raises nothing when the new value equals the old one. For example,
            /// setting "A" over "A" leaves the field and listeners untouched.
            /// </summary>
            protected bool SetField<T>(ref T field, T value,
    string propertyName)
            {
                if (EqualityComparer<T>.Default.Equals(field, value)) return false;
                field = value;
                OnPropertyChanged(propertyName);
                return true;
            }
        }

        /// <summary>
        /// Each row is a horizontal stack holding one black 14-point label bound to the row
        /// Student's student_name.
        /// </summary>
        public class UserCell : ViewCell
        {
            public UserCell()
            {
                selectedRows = new List<string>();
                var usernameLabel = new Label();

                usernameLabel.SetBinding(Label.TextProperty, "student_name");
                usernameLabel.TextColor = Color.Black;
                StackLayout contentStackLayout = new StackLayout();
                StackLayout rowViewStackLayout = new StackLayout()
                {
                    BackgroundColor = Color.Transparent,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Fill
                };

                usernameLabel.FontSize = 14;
                rowViewStackLayout.Children.Add(usernameLabel);

                View = (View)rowViewStackLayout;
            }
        }
    }
}
