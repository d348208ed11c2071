/*
 * Lists a student's events. The constructor fetches them through NetSync.GetEventList by student
 * id and hands the result straight to a ListView whose rows come from the nested EventCell. It
 * then stacks the list, logo, title and back button in one AbsoluteLayout. Picking a row opens an
 * EventDescription page modally for that item's id, carrying the logo, mobile number, school and
 * student so that page can come back here. The back image pushes a Dashboard page instead.
 */
using System;

using Xamarin.Forms;
using SelleBex.NetOps;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Newtonsoft.Json;
using System.Linq;

namespace SelleBex
{
    public class Events : ContentPage
    {
        private  dynamic dynJson;
        private string schoolName = string.Empty;
        private string studentName = string.Empty;
        private string schoolLog = string.Empty;
        private string mobileNo = string.Empty;
        private int school_id;
        private int studentId;
        private string division_id = string.Empty;
        private string standard_id = string.Empty;
        public Events(string _mobileNo, int _school_id, int _studentId, string _schoolLogo)
        {
            schoolLog = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _school_id;
            studentId = _studentId;
            BackgroundImage = "bgblack.png";

            Image imgSchootLogo = new Image();
            imgSchootLogo.Aspect = Aspect.AspectFit;
            imgSchootLogo.Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo + ""));
            dynJson = NetSync.GetEventList(studentId);
            // HasUnevenRows with RowHeight -1 lets each row take its cell's own height rather than
            // a fixed one.
            ListView listView = new ListView{ BackgroundColor=Color.Transparent,
                ItemsSource = dynJson,
                ItemTemplate = new DataTemplate(typeof(EventCell)),
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor =Color.FromHex("C8C7CC"),
                HasUnevenRows = true,
                RowHeight = -1
            };
            listView.ItemSelected += (sender, e) =>
            {
                // ItemSelected also fires with a null item when the selection is cleared, and that
                // must not open a page.
                if (e.SelectedItem == null) return;
                // The cast requires every list item to be a NetSync.ItemClass; any other type
                // throws here.
                NetSync.ItemClass item = (NetSync.ItemClass)e.SelectedItem;
                var id = item.id;
                Navigation.PushModalAsync(new EventDescription(id, _schoolLogo, mobileNo, school_id, studentId));



            };

            var eventLabel = new Label
            {
                Text = "Events",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center

            };
            AbsoluteLayout abslayout = new AbsoluteLayout();
            // All bounds are proportional under AbsoluteLayoutFlags.All; the logo's y of -0.05
            // puts it slightly above the top edge, and the list spans 98% of the width and 65% of
            // the height toward the bottom.
            AbsoluteLayout.SetLayoutBounds(imgSchootLogo, new Rectangle( 0.5,-0.05,0.2,0.2));
            AbsoluteLayout.SetLayoutBounds(eventLabel, new Rectangle(0.5, 0.093, 0.8, 0.2));
            AbsoluteLayout.SetLayoutBounds(listView, new Rectangle(0.55, 0.8, 0.98, 0.65));

            AbsoluteLayout.SetLayoutFlags(imgSchootLogo, (AbsoluteLayoutFlags.All));
            AbsoluteLayout.SetLayoutFlags(eventLabel, (AbsoluteLayoutFlags.All));
            AbsoluteLayout.SetLayoutFlags(listView, (AbsoluteLayoutFlags.All));
            // Children added later draw on top, so the logo, title and back button sit over the
            // list where they overlap.
            abslayout.Children.Add(listView);
            abslayout.Children.Add(imgSchootLogo);
            abslayout.Children.Add(eventLabel);
            Image backBtn = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"))
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // Pushes a new Dashboard modally rather than popping this page, passing the role
                // string "Parent" and an empty last argument.
                Navigation.PushModalAsync(new Dashboard("Parent", mobileNo, school_id,studentId,schoolLog, ""));

            };
            backBtn.GestureRecognizers.Add(tapGestureRecognizer);
            AbsoluteLayout.SetLayoutBounds(backBtn, new Rectangle(0.01, 0.040, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(backBtn, (AbsoluteLayoutFlags.All));
            abslayout.Children.Add(backBtn);
            Content = abslayout;
        }


        /// <summary>
        /// Nulling dynJson drops only this field's reference; the ListView still holds the same
        /// list as its ItemsSource, so the rows are still there when the page returns.
        /// </summary>
        protected override void OnDisappearing()
        {
            // The content is kept: the page shows again when its event's details are closed.
            dynJson = null;

            GC.Collect();
            base.OnDisappearing();
        }

        /// <summary>
        /// Builds one row of bold name, date and amber link, each bound by property name to that
        /// row's item.
        /// </summary>
        public class EventCell : ViewCell
        {
            public const int RowHeight = 55;
            public EventCell()
            {
                var nameLabel = new Label
                {
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold
                };
                nameLabel.SetBinding(Label.TextProperty, "event_name");

                Label datalabel = new Label
                {
                    TextColor = Color.White,
                };
                datalabel.SetBinding(Label.TextProperty, "event_date");

                Label urlLabel = new Label
                {
                    TextColor = Color.FromHex("#FFC300"),
                };
                urlLabel.SetBinding(Label.TextProperty, "url");

                // Padding of 5 and spacing of 2 wrap the three labels, so with uneven rows each
                // row's height follows their text.
                var layout = new StackLayout
                {
                    Padding = new Thickness(5, 5),
                    Spacing = 2,
                    Children = { nameLabel, datalabel, urlLabel}
                };
                View = layout;
            }
        }
    }

}
