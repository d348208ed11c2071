/*
 * Builds one list row for a produce item. The view model holds name, type and image strings and
 * raises PropertyChanged so bound views refresh. The cell binds its views by property name to
 * whatever object is its BindingContext, lays them out in one olive horizontal row, and reacts to
 * taps and clicks by changing its own views. Both buttons carry the row's whole item as
 * CommandParameter and show an alert naming it on the page found three parents up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices; 
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    public class VeggieViewModel : INotifyPropertyChanged
    {
        private string name;
        private string type;
        private string image;
       
        public event PropertyChangedEventHandler PropertyChanged;
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
       
        public string Type{ get; set; }
    
         public string Image { get; set; }
        private string sImage;
        private bool sImageFlag;
       
        public string SecondImage
        {
            get { return sImage; }
           set {
                if(sImageFlag == true)
                {
                    sImage = "check.png";
                }
                else
                {
                    sImage = "uncheck.png";
                }
                OnPropertyChanged("SecondImage");
                    }
        }

        /// <summary>
        /// With no argument, CallerMemberName fills in the calling member's name, so a call from a
        /// property setter reports that property. The null check skips raising when nothing is
        /// subscribed.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Stores and notifies only on a real change, judged by the type's default equality. For
        /// example, setting "Carrot" twice raises PropertyChanged once and the second call returns
        /// false.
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


    /// <summary>
    /// Row template whose child views take their values from the row item through bindings.
    /// </summary>
    public class CustomVeggieCell : ViewCell
    {
       

        public CustomVeggieCell()
        {
          
             Button check, cross;
          
             Image imgage = new Image();
  
         
            Label label = new Label();
            Label dname = new Label();

            // Binding paths are resolved against the BindingContext when it is set. A path the
            // item does not have leaves the view blank without throwing.
            label.SetBinding(Label.TextProperty, "Name");

            dname.SetBinding(Label.TextProperty, "Type");

            imgage.SetBinding(Image.SourceProperty, "Image");
            Image img = new Image();
            img.SetBinding(Image.SourceProperty, "SecondImage");
            
  TapGestureRecognizer tapGestureRecognizerr = new TapGestureRecognizer();
            // The cast holds because this recognizer is added only to imgage. Setting Source
            // replaces the bound image on screen with the check image.
            tapGestureRecognizerr.Tapped += (sender, e) => {
                
                ((Image)sender).Source = "check.png";
            };
            imgage.GestureRecognizers.Add(tapGestureRecognizerr);

            TapGestureRecognizer tapGestureRecognizerss = new TapGestureRecognizer();
                tapGestureRecognizerss.Tapped += (sender, e) => {
           
                    var tappedImage = ((Image)sender);
                    // `as` gives null for sources that are not files, such as URI images, so the
                    // check avoids reading File from null.
                    FileImageSource source = tappedImage.Source as FileImageSource;

                if (source != null)
                    {
                        var fileName = source.File;
                    }

                    tappedImage.Source = "check.png";

                };
            img.GestureRecognizers.Add(tapGestureRecognizerss);
            StackLayout cellWrapper = new StackLayout { 
                BackgroundColor = Color.Olive
            };
            StackLayout horizontalLayout = new StackLayout();
  check = new Button { BackgroundColor = Color.Gray, HorizontalOptions = LayoutOptions.EndAndExpand, BorderColor=Color.Blue,BorderRadius=6, Image= "uncheck.png", TextColor=Color.Red};
            // Path "." binds to the BindingContext itself, so CommandParameter is the whole row
            // item. String.Format then shows the item's ToString.
            check.SetBinding(Button.CommandParameterProperty, new Binding("."));
            check.Clicked += (sender, e) => {
                var button = (Button)sender;
               button.Image = "check.png";
                object parameter = button.CommandParameter;
                var parent = button.ParentView;
                var parent1 = parent.ParentView;
                var parent2 = parent1.ParentView;
                // Throws InvalidCastException if the third ParentView up is not a ContentPage, and
                // NullReferenceException if any step in the chain is null.
                var page= ((ContentPage)parent2);
                page.DisplayAlert("button Clicked", String.Format("{0} button was clicked", parameter), "OK");
            };


            cross = new Button { BorderRadius = 6, Text = "O", BackgroundColor = Color.Gray,HorizontalOptions = LayoutOptions.EndAndExpand };
            cross.SetBinding(Button.CommandParameterProperty, new Binding("."));
            cross.Clicked += (sender, e) => {
                var button = (Button)sender;
                button.Text = "X";
                object parameter = button.CommandParameter;
                var parent = button.ParentView;
                var parent1 = parent.ParentView;
                var parent2 = parent1.ParentView;
                var page = ((ContentPage)parent2);
                page.DisplayAlert("button  Clicked", String.Format("{0} button was clicked", parameter), "OK");
            };

            // A horizontal stack places children left to right in Add order. EndAndExpand on both
            // buttons moves them to the row's end.
            cellWrapper.Orientation = StackOrientation.Horizontal;
            cellWrapper.HorizontalOptions = LayoutOptions.Fill;
             imgage.HorizontalOptions = LayoutOptions.End;
            label.FontSize = 24;
            horizontalLayout.Children.Add(dname);
            cellWrapper.Children.Add(horizontalLayout);
            cellWrapper.Children.Add(imgage);
            cellWrapper.Children.Add(img);
            cellWrapper.Children.Add(cross);
            cellWrapper.Children.Add(check);
            
            // Becomes the cell's content, and rows take their BindingContext from the list item.
            View = cellWrapper;
        }
    }
}
