/*
 * Shows a popup page that lists people as image rows and lets the user tick or untick each one,
 * keeping a list of the ticked ids. Each row's image is bound to its Person's ImagePath, so the
 * tap handler can flip the icon just by changing that property. The Register button joins the
 * collected ids into one comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Dynamic;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using System.Linq;

namespace SelleBex
{
	class ListViewDemoPage : PopupPage
	{
		ListView listView;
		List<String> selectedRows = new List<String>();
		dynamic dynJson;

		public ListViewDemoPage()
		{
			Label header = new Label
			{
				Text = "ListView",
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
				HorizontalOptions = LayoutOptions.Center,
			};	

			// PersonList reads student_id, student_name and ImagePath from each JSON item, in that
			// order.
			PersonList personlist = new PersonList(dynJson);

			listView = new ListView()
			{
				ItemsSource = personlist,
				ItemTemplate = new DataTemplate(typeof(ImageCell)){
					 Bindings = 
					{
						{ ImageCell.ImageSourceProperty, new Binding("ImagePath") },
						{ ImageCell.TextProperty, new Binding("student_name") }
					}

				}

			};


			// Any ImagePath other than "check.png", null included, counts as unticked, so a tap
			// adds the id.
			listView.ItemSelected += (sender, e) => 
			{
				var object1 = e.SelectedItem as Person;
				if (object1 == null)
					return;

				if(object1.ImagePath == "check.png")
				{
					// Only the first matching id is removed.
					selectedRows.Remove(object1.student_id);
					object1.ImagePath = "uncheck.png";
				} else {								 
					selectedRows.Add(object1.Student_id);
					object1.ImagePath = "check.png";

				}

				// Clearing the selection lets the same row be tapped again. This raises
				// ItemSelected once more with a null item, which the null check above ignores.
				listView.SelectedItem = null;

			};


			Button saveChanges = new Button
			{
				Text = "Register",
				BorderColor = Color.White,
				TextColor = Color.Black,
			};
			saveChanges.Clicked += OnSubmitClicked;

			// Build the page.

				var stackLayout = new StackLayout{};

				var label = new Label
				{
					Text = "Knowledge",
					VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Center,
				};

				stackLayout.Children.Add(listView);
				stackLayout.Children.Add(saveChanges);

				stackLayout.Spacing = 10;
				this.Content = stackLayout;
		}

		private void OnSubmitClicked(object sender, EventArgs e)
		{

			// For example, ticking ids "12" then "15" gives "12,15", in the order they were
			// ticked.
			var selectedString = String.Join(",", selectedRows.ToArray());
		
		}




		public class PersonList : ObservableCollection<Person>
		{
			public PersonList(dynamic json)
			{
			    foreach(var item in json)
					Add(new Person((item.student_id), (item.student_name),(item.ImagePath)));
			}
		}


		/// <summary>
		/// Setting a property raises PropertyChanged with the binding's path, so the bound
		/// ImageCell redraws.
		/// </summary>
		public class Person: INotifyPropertyChanged
		{ 
					public string Student_id;
					public string Student_name;
					public string imagePath;

					public event PropertyChangedEventHandler PropertyChanged;

					public Person(string _fName, string _ProfilePic, string _ImagePath){
						 Student_id = _fName;
						 Student_name = _ProfilePic;
						 imagePath = _ImagePath;
					}

					public string student_id {
						get 
						{
							return Student_id;
						}

						set 
						{
							Student_id = value;
							OnPropertyChanged ("student_id");
						}
					}

					public string student_name {
						get 
						{
							return Student_name;
						}

						set 
						{
							Student_name = value;
							OnPropertyChanged ("student_name");
						}
					}

					public string ImagePath {
						get 
						{
							return imagePath;
						}

						set 
						{
							imagePath = value;
							OnPropertyChanged ("ImagePath");
						}
					}

					/// <summary>
					/// Does nothing when no handler is attached.
					/// </summary>
					public  void OnPropertyChanged([CallerMemberName] string propertyName = null)
					{
						if (PropertyChanged != null)
						{
							PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
						}
					}

					/// <summary>
					/// Equal values leave the field alone, raise no event and return false.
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
	}
}
