/*
 * Lets the user pick English, Marathi or Hindi, records that a language was chosen, and then
 * navigates on. An empty role string hides the back image and sends a selection to Main. Any other
 * role gets a back image and returns to Dashboard with the same user arguments.
 */
using System;
using Xamarin.Forms;

namespace SelleBex
{
    public class LanguageSelection : ContentPage
    {
        public LanguageSelection(string _type, string _mobileNo, int _school_id, int _studentId, string _schoolLogo, string _emailId)
        {

            if (_type == "Teacher")
            {
                this.BackgroundImage = "tea_bg.png";
            }
            else if (_type == "Principal")
            {
                this.BackgroundImage = "pribg.png";
            }
            else
            {
                this.BackgroundImage = "bgblack.png";
            }

            MyPicker languagePicker = new MyPicker
            {
                Title = "Select Language",

                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            languagePicker.Items.Add("English");
            languagePicker.Items.Add("मराठी");
            languagePicker.Items.Add("हिंदी");
            Label lblLanguage = new Label
            {
                Text = "Select Language ",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };

           
            AbsoluteLayout absolute = new AbsoluteLayout();
            // Both controls use proportional bounds near the page centre. The label is added
            // first, so the picker draws over it where they overlap.
            AbsoluteLayout.SetLayoutBounds(languagePicker, new Rectangle(0.5, 0.52, 0.9, 0.1));
            AbsoluteLayout.SetLayoutBounds(lblLanguage, new Rectangle(0.53, 0.50, 0.5, 0.18));
            AbsoluteLayout.SetLayoutFlags(languagePicker, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(lblLanguage, AbsoluteLayoutFlags.All);
            absolute.Children.Add(lblLanguage);
            absolute.Children.Add(languagePicker);
            // A null _type also passes this test; only the exact empty string hides the back
            // image.
            if(_type!="")
            {
                Image img = new Image { Aspect = Aspect.Fill };
                img.Source = Device.OnPlatform(
                        ImageSource.FromFile("backbtn.png"),
                        ImageSource.FromFile("backbtn.png"),
                        ImageSource.FromFile("Images/backbtn.png"));
                var backTap = new TapGestureRecognizer();
                backTap.Tapped += (s, e) =>
                {
                    Navigation.PushModalAsync(new Dashboard(_type, _mobileNo, _school_id, _studentId, _schoolLogo, _emailId));
                };
                img.GestureRecognizers.Add(backTap);
                AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0.01, 0.04, 0.075, 0.05));
                AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.All);
                absolute.Children.Add(img);
            }
            Content = absolute;

            // The handler does not read SelectedIndex, so picking any of the three items runs the
            // same steps.
            languagePicker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                // DisplayAlert is not awaited, so navigation starts without waiting for OK.
                DisplayAlert("Language", "Language selected successfully", "OK");

                // Only a true flag is passed to SaveLanguageStatus.
                new NetOps.NetSync().SaveLanguageStatus(true);
                // Uses the same empty-role test as the back image: an empty role goes to Main, any
                // other role goes to Dashboard.
                if (_type != "")
                {
                    Navigation.PushModalAsync(new Dashboard(_type, _mobileNo, _school_id, _studentId, _schoolLogo, _emailId));
                }
                else
                {
                    Navigation.PushModalAsync(new Main());
                }
            };
        }
        /// <summary>
        /// Drops the view tree and forces a collection; the content is built only in the
        /// constructor, so this instance is blank if it is shown again.
        /// </summary>
        protected override void OnDisappearing()
        {

            Content = null;
            GC.Collect();
            base.OnDisappearing();
        }
    }
}
