/*
 * Shows one event's details on a full page. The constructor asks NetSync.GetEventDetails for the
 * event by id and copies its name, date, description and link into fields. It then builds a stack
 * of the school logo, headings and labels from those fields, adding a tappable link label only
 * when a link came back. The back image pushes a fresh Events page modally, passing on the mobile
 * number, school, student and logo it was given. OnDisappearing tears the content down.
 */
using System;
using Xamarin.Forms;
using SelleBex.NetOps;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace SelleBex
{
    public class EventDescription : ContentPage
    {
        private string event_name = string.Empty;
        private string event_date = string.Empty;
        private string event_discription = string.Empty;
        /// <summary>
        /// Holds whatever GetEventDetails returns; it is read only once, in the constructor, and
        /// released in OnDisappearing.
        /// </summary>
        private  dynamic dynJson;
        private string schoolLog = string.Empty;
        private string mobileNo = string.Empty;
        private int school_id;
        private int studentId;
        private string url1 = string.Empty;

        /// <summary>
        /// The fetch runs before any view is built, so the labels are created with their final
        /// text; the ids and logo are kept only to rebuild the Events page on back.
        /// </summary>
        public EventDescription(string _eventId,string _schoolLogo,string _mobileNo, int _school_id, int _studentId)
        {
            schoolLog = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _school_id;
            studentId = _studentId;
            dynJson = NetSync.GetEventDetails(_eventId);
            // Each item overwrites the four fields, so with several items the last one wins; with
            // none the fields stay empty and the labels show only their captions.
            foreach (var item in dynJson)
            {
                event_name = item.event_name;
                event_date = item.event_date;
                event_discription = item.event_discription;
                // If url1 ends up null or empty, the test below is false and the link stays
                // hidden.
                url1 = item.url1;
            }

            BackgroundImage = "bgblack.png";

            // SERVER_URL plus the logo path must form an absolute URI, or the Uri constructor
            // throws here.
            var imgSchootLogo = new Image
            {

                Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo + "")),
                WidthRequest = 70,
                HeightRequest = 70,
                MinimumHeightRequest = 70,
                MinimumWidthRequest = 70,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };
            var lblEventDescription = new Label
            {
                Text = "Event Description",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            var lblEventName = new Label
            {
                Text = "Event Name :" + event_name + "",
                TextColor = Color.White,
                Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            var lblEventdate = new Label
            {
                Text = "Event Date :" + event_date + "",
                TextColor = Color.White,
                Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            var lblEventdisc = new Label
            {
                Text = "Events Description :"+event_discription+"",
                TextColor = Color.White,
                Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };

            AbsoluteLayout abslayout = new AbsoluteLayout();

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // only Windows Phone loads the image from the Images folder.
            Image backBtn = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform<ImageSource>(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png"))
            };
            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += (s, e) =>
            {
                // Pushes a new Events page rather than popping this one, so the event list is
                // fetched again and another modal page goes on the stack.
                Navigation.PushModalAsync(new Events(mobileNo, school_id, studentId, schoolLog));
            };
            backBtn.GestureRecognizers.Add(tapGestureRecognizer1);
            // Under AbsoluteLayoutFlags.All all four numbers are proportional: the image is 7.5%
            // of the layout's width and half its height, near the left edge.
            AbsoluteLayout.SetLayoutBounds(backBtn, new Rectangle(0.01, 1.1, 0.075, 0.5));
            AbsoluteLayout.SetLayoutFlags(backBtn, (AbsoluteLayoutFlags.All));
            abslayout.Children.Add(backBtn);

            var nav = new StackLayout();
            nav.Children.Add(abslayout);
            nav.Children.Add(imgSchootLogo);
            nav.Children.Add(lblEventDescription);
            nav.Children.Add(lblEventName);
            nav.Children.Add(lblEventdate);
            nav.Children.Add(lblEventdisc);
            if (!string.IsNullOrEmpty(url1))
            {
                var lblEventurl = new Label
                {
                    Text = "Link:-" + url1 + "",
                    TextColor = Color.FromHex("#FFC300"),
                    Font = Font.SystemFontOfSize(16).WithAttributes(FontAttributes.None),
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    if (url1.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        Device.OpenUri(new Uri(url1));
                    }
                    else
                    {
                        Device.OpenUri(new Uri("http://" + url1 + ""));
                    }
                };
                lblEventurl.GestureRecognizers.Add(tapGestureRecognizer);
                nav.Children.Add(lblEventurl);
            }
            Content = nav;

        }
        protected override void OnDisappearing()
        {
            // Dropping Content and the data, then forcing a collection, frees the views once the
            // page is hidden; nothing rebuilds them, so the page would be blank if shown again.
            Content = null;

            dynJson = null;

            GC.Collect();
            base.OnDisappearing();
        }

    }
}
