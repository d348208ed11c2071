/*
 * Builds the rows of a student attendance list in which each row shows a name and one or two
 * toggle buttons that mark the student present ("P") or absent ("A") for a first and a second
 * half. Each tap moves the student's id between that half's present and absent collections and
 * adds it to or removes it from a static list of ids for that half. All cells share those
 * collections through static members of the page, so ids gathered in any row stay together for the
 * whole page. StudentList turns a JSON array into the Student items the rows bind to, keeping only
 * entries that match the current standardId and divisionId.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;

namespace SelleBex
{
    public partial class CollegeTeacherAttendanceTake_old : ContentPage
    {
        /// <summary>
        /// Each row reads the page-wide Staus and tick-all fields only in its constructor, so a
        /// change to them shows only in rows created afterwards.
        /// </summary>
        public class UserCell : ViewCell
        {
            public UserCell()
            {
                // These two lists are created here only when they do not exist yet, so ids
                // gathered by earlier rows are kept whenever the list view creates another cell.
                StudentFristHalflist = StudentFristHalflist ?? new List<string>();
                StudentSecondHalflist = StudentSecondHalflist ?? new List<string>();
                var ctrl = new Label();
                ctrl.SetBinding(Label.TextProperty, "student_name");
                ctrl.TextColor = Color.White;
                Button button = new Button { Text = "", BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.EndAndExpand, BorderColor = Color.Blue, TextColor = Color.White };
                // Binding to "." puts the row's own item in CommandParameter, which both click
                // handlers read back as a Student.
                button.SetBinding(Button.CommandParameterProperty, new Binding("."));
                button.Clicked += (sender, e) =>
                {
                    var click = (Button)sender;
                    var select = (click.CommandParameter as Student);
                    // Text "P" switches to "A", and any other text ("" or "A") switches to "P".
                    // For example, a row starting with "" becomes "P" on the first tap and "A" on
                    // the second.
                    if (click.Text == "P")
                    {
                        // The Contains checks keep each id at most once in the present and absent
                        // collections, however often the button is tapped.
                        if (StudentFristHalfPresent.Contains(select.student_id))
                        {
                            StudentFristHalfPresent.Remove(select.student_id);
                        }
                        if (!StudentFristHalfAbsent.Contains(select.student_id))
                        {
                            StudentFristHalfAbsent.Add(select.student_id);
                        }
                        // List.Remove drops only the first matching id and does nothing when the
                        // id is absent, while the Add on the other branch has no duplicate check.
                        StudentFristHalflist.Remove(select.student_id);
                        click.Text = "A";
                    }
                    else
                    {
                        if (StudentFristHalfAbsent.Contains(select.student_id))
                        {
                            StudentFristHalfAbsent.Remove(select.student_id);
                        }
                        if (!StudentFristHalfPresent.Contains(select.student_id))
                        {
                            StudentFristHalfPresent.Add(select.student_id);
                        }
                        StudentFristHalflist.Add(select.student_id);
                        click.Text = "P";
                    }
                };
                Button button1 = new Button { Text = "", BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.EndAndExpand, BorderColor = Color.Blue, TextColor = Color.White };
                button1.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // Mirrors the first-half handler but updates the second-half collections and
                // StudentSecondHalflist.
                button1.Clicked += (sender, e) =>
                {
                    var click = (Button)sender;
                    var select = (click.CommandParameter as Student);
                    if (click.Text == "P")
                    {
                        if (StudentSecondHalfPresent.Contains(select.student_id))
                        {
                            StudentSecondHalfPresent.Remove(select.student_id);
                        }
                        if (!StudentSecondHalfAbsent.Contains(select.student_id))
                        {
                            StudentSecondHalfAbsent.Add(select.student_id);
                        }
                        StudentSecondHalflist.Remove(select.student_id);
                        click.Text = "A";
                    }
                    else
                    {
                        if (StudentSecondHalfAbsent.Contains(select.student_id))
                        {
                            StudentSecondHalfAbsent.Remove(select.student_id);
                        }
                        if (!StudentSecondHalfPresent.Contains(select.student_id))
                        {
                            StudentSecondHalfPresent.Add(select.student_id);
                        }
                        StudentSecondHalflist.Add(select.student_id);
                        click.Text = "P";
                    }
                };
                // If Staus matches none of the three values, both buttons keep their default
                // visibility, which is visible.
                if (Staus == "1st Half")
                {
                    button1.IsVisible = false;
                }
                else if (Staus == "2nd Half")
                {
                    button.IsVisible = false;
                }
                else if (Staus == "Both")
                {
                    button.IsVisible = true;
                    button1.IsVisible = true;
                }

                // These checks set the starting labels: "P" when the tick-all value for that half
                // is set, and an empty label when it is cleared. Otherwise the label stays "", so
                // the first tap marks the student present.
                if (StausAllFristHalTick == "All  Tick1")
                {
                    button.Text = "P";
                }
                if (StausAllSecondHalTick == "All  Tick2")
                {
                    button1.Text = "P";
                }
                if (StausAllFristHalTick == "All  UnTick1")
                {
                    button.Text = "";
                }
                if (StausAllSecondHalTick == "All  UnTick1")
                {
                    button1.Text = "";
                }
                // Runs after the single-half checks and sets the same labels again when both
                // tick-all values hold together.
                if (StausAllFristHalTick == "All  Tick1" && StausAllSecondHalTick == "All  Tick2")
                {
                    button.Text = "P";
                    button1.Text = "P";
                }

                if (StausAllFristHalTick == "All  UnTick1" && StausAllSecondHalTick == "All  UnTick1")
                {
                    button.Text = "";
                    button1.Text = "";
                }
                // Three equal star columns hold the name, the first-half button and the
                // second-half button. The single Auto row sizes itself to the tallest of them.
                var subLayout = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,

                    ColumnDefinitions =
                      {
                          new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                          new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                          new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}


                     },
                    RowDefinitions =
                      {
                       new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                     }
                };
                subLayout.Children.Add(ctrl, 0, 0);
                subLayout.Children.Add(button, 1, 0);
                subLayout.Children.Add(button1, 2, 0);
                this.View = subLayout;

            }
        }

        public class StudentList : ObservableCollection<Student>
        {
            /// <summary>
            /// Loops over the JSON array and adds a Student only when both standard_id and
            /// division_id match the page's standardId and divisionId. Convert.ToInt32 turns a null
            /// id into 0 and throws FormatException for text that is not a number.
            /// </summary>
            public StudentList(dynamic json)
            {
                foreach (var topic in json)
                {
                    string division = topic.division_id;
                    string student = topic.standard_id;
                    if (standardId == Convert.ToInt32(student) && divisionId == Convert.ToInt32(division))
                        Add(new Student(topic.student_id, topic.student_name, topic.ImagePath, topic.CheckImage));
                }
            }
        }

        /// <summary>
        /// Static fields hold one list for each half, shared by every row and every instance of the
        /// page. Ids are added here when a row switches to "P" and removed when it switches to "A".
        /// </summary>
        public static List<string> StudentFristHalflist;
        public static List<string> StudentSecondHalflist;
    }
}
