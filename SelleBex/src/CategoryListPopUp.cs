/*
 * Shows a popup that lists entries fetched for a type and school id, and lets the user tick any of
 * them before confirming. The constructor loads dynamic JSON, wraps each item in a Student inside
 * a StudentList, and binds that list to a ListView whose rows are UserCell. Each UserCell button
 * adds or removes its Student's id in the static selectedRows list, which all cells share. Tapping
 * the bottom image joins those ids into the static selectRows and closes the popup. OnDisappearing
 * then drops the page's references and nulls the shared list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
 
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Plugin.Connectivity;

namespace SelleBex
{
	public class CategoryListPopUp : PopupPage
	{
		ListView listView;
		/// <summary>
		/// Checked ids in tap order; static so every UserCell click handler reaches the same list.
		/// Each constructor call starts a fresh list.
		/// </summary>
		public static List<string> selectedRows;
		/// <summary>
		/// Set only by the confirm tap; for example, ticking ids "4" then "9" yields "4,9", and
		/// ticking none yields an empty string.
		/// </summary>
		public static string selectRows = string.Empty;
		public static List<string> StudentFristHalflist;
		public static bool popup = false;
		dynamic dynJson;

		public CategoryListPopUp()
		{
			
		}

		public CategoryListPopUp(string _type, string _school_id)
		{
			// Stays true until the confirm tap clears it; OnDisappearing does not reset it.
			popup = true;
			this.BackgroundImage = "pribg.png";


			selectedRows = new List <string >();
			listView = new ListView();
			// Each item must expose student_id, student_name, ImagePath and CheckImage, since
			// StudentList reads these members dynamically at runtime.
			dynJson = NetOps.NetSync.Getcategorylist(_type, _school_id);


			var lstStudent = new StudentList(dynJson);
			listView.ItemsSource = lstStudent;



			listView.ItemTemplate = new DataTemplate(typeof(UserCell));

			listView.BackgroundColor = Color.Transparent;

			var Edit = new Image
			{
				Source = Device.OnPlatform(ImageSource.FromFile("select.png"), ImageSource.FromFile("select.png"), ImageSource.FromFile("Images/select.png")),
			};

			var tapGestureRecognizer = new TapGestureRecognizer();

			tapGestureRecognizer.Tapped += async (s, e) => {

				// The join keeps tap order, so an id ticked, cleared and ticked again moves to the
				// end.
				string lst_selected = string.Join(",", selectedRows.ToArray());
				selectRows = lst_selected;
				popup = false;
                await Navigation.PopPopupAsync(true);
			};
			Edit.GestureRecognizers.Add(tapGestureRecognizer);

			var abs = new AbsoluteLayout();



			// Proportional bounds: the list takes 98% of the width and 85% of the height near the
			// top, and the image takes 25% by 10% centred at the bottom.
			AbsoluteLayout.SetLayoutBounds(listView, new Rectangle(.55, .01, .98, .85));
			AbsoluteLayout.SetLayoutBounds(Edit, new Rectangle(.5, .99, .25, .1));

			AbsoluteLayout.SetLayoutFlags(listView, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(Edit, AbsoluteLayoutFlags.All);


			abs.Children.Add(listView);
			abs.Children.Add(Edit);



			Content = abs;

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// After this the page has no content or list, and the parameterless constructor builds
			// none, so showing the popup again needs a new instance.
			Content = null;
			dynJson = null;
			listView = null;
			selectedRows = null;
			StudentFristHalflist = null;
			GC.Collect();
		}

		public class StudentList : ObservableCollection<Student>
		{

			public StudentList(dynamic json)
			{

				foreach (var o in json)
				{
					// Arguments go in constructor order: id, name, image path, check image.
					Add(new Student(o.student_id, o.student_name, o.ImagePath, o.CheckImage));
				}
			}
		}

		public class Student : INotifyPropertyChanged
		{
			public event PropertyChangedEventHandler PropertyChanged;

			public string Student_id;
			public string Student_name;

			public string imagePath;

			public string checkImage;


			/// <summary>
			/// Parameter names do not match the fields they fill; the positions map to id, name,
			/// image path and check image.
			/// </summary>
			public Student(string _fName,
		   string _ProfilePic, string _ImagePath, string _CheckImage)
			{

				Student_id = _fName;
				Student_name = _ProfilePic;
				imagePath = _ImagePath;

				checkImage = _CheckImage;
			}


			public string student_id
			{
				get { return Student_id; }
				set { Student_id = value; OnPropertyChanged("student_id"); }
			}

			public string student_name
			{
				get { return Student_name; }
				set { Student_name = value; OnPropertyChanged("student_name"); }
			}

			public string ImagePath
			{
				get { return imagePath; }
				set { imagePath = value; OnPropertyChanged("ImagePath"); }
			}

			public string CheckImage
			{
				get { return checkImage; }
				set { checkImage = value; OnPropertyChanged("CheckImage"); }
			}

			public void OnPropertyChanged([CallerMemberName]string propertyName = null)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}

			/// <summary>
			/// Returns false and raises no event when the value equals the current one; otherwise
			/// it stores the value and notifies.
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




		public class UserCell : ViewCell
		{
			public UserCell()
			{
				// A cell creates the shared selectedRows list only when none exists, so ids chosen
				// before the ListView builds another cell are kept.
				if (CategoryListPopUp.selectedRows == null)
					CategoryListPopUp.selectedRows = new List<string>();

				var lblUsername = new Label();
				lblUsername.SetBinding(Label.TextProperty, new Binding("student_name"));
				lblUsername.TextColor = Color.Black;

				var btnRoom = new Button()
				{
					Text = "X",
					BackgroundColor = Color.Transparent,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					BorderColor = Color.Blue,
					BorderRadius = 6,
					TextColor = Color.Black
				};


				// Binding to "." passes the row's whole Student to the click handler.
				btnRoom.SetBinding(Button.CommandParameterProperty, new Binding("."));


				btnRoom.Clicked += (sender, e) =>
				{
					Button btn = (Button)sender;
					Student txt = btn.CommandParameter as Student;

					// The button's text doubles as the checked state: the check mark means the id
					// is in selectedRows, so a tap removes it and shows X again.
					if (btn.Text == "✔\uFE0F")
					{
						selectedRows.Remove(txt.student_id);
						btn.Text = "X";
					}
					else
					{
						selectedRows.Add(txt.student_id);
						btn.Text = "✔\uFE0F";
					}
				};


				var nameAndCommandLayout = new StackLayout()
				{
					
					BackgroundColor = Color.Transparent

				};
				nameAndCommandLayout.Orientation = StackOrientation.Horizontal;
				nameAndCommandLayout.HorizontalOptions = LayoutOptions.Fill;
				lblUsername.FontSize = 14;

				nameAndCommandLayout.Children.Add(lblUsername);
				nameAndCommandLayout.Children.Add(btnRoom);

				View = nameAndCommandLayout;
			}
		}
	}
}
