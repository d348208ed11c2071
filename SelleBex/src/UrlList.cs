/*
 * Shows a popup listing links fetched from NetSync, with two header labels that switch what
 * selecting a row does. A principal fetch passes "Principal" where others pass their mobile
 * number, each with the school id. The private flag picks the mode: in the default select mode the
 * chosen row's url is written to TeacherAssignmentPost.url and the popup closes, while view mode
 * opens the link on the device. Static fields record whether the popup is open and hold row lists
 * that OnDisappearing clears along with the page content.
 */
using SelleBex.NetOps;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelleBex
{
    public class UrlList : Rg.Plugins.Popup.Pages.PopupPage
    {
        ListView listView;
        /// <summary>
        /// Static, so all instances share one list: the constructor replaces it with an empty list
        /// and OnDisappearing sets it to null.
        /// </summary>
        public static List<string> selectedRows;
        public static List<string> StudentFristHalflist;
        dynamic dynJson;
        /// <summary>
        /// Set true whenever a popup is built and set false only on the two closing paths in this
        /// class, a select-mode pick and the back image.
        /// </summary>
        public static bool popUpOpenFlag = false;
        public static string selectRows = string.Empty;
        /// <summary>
        /// Zero, the int default, means select mode and one means view mode; the labels start
        /// coloured to match select mode.
        /// </summary>
        int flag;

        public UrlList(string _type,string _mobileNo,string _schoolid)
        {
            popUpOpenFlag = true;
            selectedRows = new List<string>();
            if (_type == "Principal")
            {
                this.BackgroundImage = "pribg.png";
                // The result becomes ItemsSource directly, and the selection handler casts each
                // item to NetSync.ItemClass, so the list must hold that type.
                dynJson = NetSync.GetUrlListByStd("Principal", _schoolid);
            }
            else
            {
                this.BackgroundImage = "teabg.png";
                dynJson= NetSync.GetUrlListByStd(_mobileNo, _schoolid);
                
            }
            var lblUserCount = new Label
            {
                Text = "Url",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };

            var LabelPass = new Label
            {
                Text = "Select",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 18,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("#FFC300")
            };

            var LabelEmail = new Label
            {
                Text = "View",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 18,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };

            // RowHeight -1 together with HasUnevenRows lets each UserCell size itself to its two
            // labels.
            listView = new ListView
            {
                ItemsSource = dynJson,
                ItemTemplate = new DataTemplate(typeof(UserCell)),
                HasUnevenRows = true,
                RowHeight = -1,
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.FromHex("C8C7CC")
            };
            listView.ItemSelected += (sender, e) =>
            {
                // The label taps set SelectedItem to null, which raises this event with a null
                // item that must be ignored.
                if (e.SelectedItem == null)
                {
                    return;
                }
                
                NetSync.ItemClass s = (NetSync.ItemClass)e.SelectedItem;
                var idd = s.id;
                var url = s.url;
                
                if (flag == 1)
                {
                    if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        Device.OpenUri(new Uri(url));
                    }
                    else
                    {
                        Device.OpenUri(new Uri("http://" + url ?? ""));
                    }
                }
                else
                {
                   // Stores the pick in a static on TeacherAssignmentPost so that page can read it
                   // after the popup closes.
                   TeacherAssignmentPost.url = url;
                    popUpOpenFlag = false;
                    Navigation.PopPopupAsync(true);
                }
            };

            var tapGestureRecognizer = new TapGestureRecognizer();

            tapGestureRecognizer.Tapped += (s, e) => {
                // Clearing the selection lets the same row be picked again after a mode change,
                // since ItemSelected fires only when the selection changes.
                listView.SelectedItem = null;
                flag = 0;
                                // The active mode's label turns gold #FFC300 and the other turns
                                // white, as the View tap below does in reverse.
                                LabelPass.TextColor =Color.FromHex("#FFC300");
                LabelEmail.TextColor = Color.White;
            };

            LabelPass.GestureRecognizers.Add(tapGestureRecognizer);

            var tapGestureRecognizer1 = new TapGestureRecognizer();

            tapGestureRecognizer1.Tapped += (s, e) => {
                listView.SelectedItem = null;
                flag = 1;
                LabelEmail.TextColor = Color.FromHex("#FFC300");
                LabelPass.TextColor = Color.White;
            };

            LabelEmail.GestureRecognizers.Add(tapGestureRecognizer1);
            AbsoluteLayout absoluteLayout = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All the list takes 98 percent of the width and 85 percent
            // of the height; y 0.95 of the 15 percent left over puts its top at 14.25 percent,
            // near the bottom.
            AbsoluteLayout.SetLayoutBounds(listView, new Rectangle(0.55, 0.95, .98, 0.85));
            AbsoluteLayout.SetLayoutBounds(LabelPass, new Rectangle(0.1, 0.1, 0.6, 0.2));
            AbsoluteLayout.SetLayoutBounds(LabelEmail, new Rectangle(0.9, 0.1, .2, 0.2));
            AbsoluteLayout.SetLayoutBounds(lblUserCount, new Rectangle(0.6, 0.01, .25, .1));
            AbsoluteLayout.SetLayoutFlags(listView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(LabelPass, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(LabelEmail, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(lblUserCount, AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(LabelPass);
            absoluteLayout.Children.Add(LabelEmail);
            absoluteLayout.Children.Add(lblUserCount);
            absoluteLayout.Children.Add(listView);
            var img = new Image
            {
				Aspect = Aspect.Fill,
                Source = Device.OnPlatform(
                    iOS: ImageSource.FromFile("backbtn.png"),
                    Android: ImageSource.FromFile("backbtn.png"),
                    WinPhone: ImageSource.FromFile("Images/backbtn.png")),
            };
            var tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (s, e) =>
            {
                // Resets the open flag before popping with animation, as the select path does.
                popUpOpenFlag = false;
                Navigation.PopPopupAsync(true);
            };
            img.GestureRecognizers.Add(tapGestureRecognizer2);
            AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0.01, 0.01, 0.075, 0.05));
            AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(img);
            this.Content = absoluteLayout;
        }

        /// <summary>
        /// The static lists are shared, so nulling them affects every instance; a later UrlList
        /// constructor recreates selectedRows but leaves StudentFristHalflist null.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.Content = null;
            dynJson = null;
            listView = null;
            selectedRows = null;
            StudentFristHalflist = null;
            System.GC.Collect();
        }

        /// <summary>
        /// Each row binds a bold white label to the item's msg property and a gold label to its url
        /// property, stacked with spacing 2 and padding 5.
        /// </summary>
        public class UserCell : ViewCell
        {
            public UserCell()
            {
                var lblUser = new Label
                {
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold
                };
                lblUser.SetBinding(Label.TextProperty, "msg");

                var lblEmailType = new Label
                {
                    TextColor = Color.FromHex("#FFC300"),
                    FontAttributes = FontAttributes.Bold
                };
                lblEmailType.SetBinding(Label.TextProperty, "url");

                StackLayout box = new StackLayout { Spacing = 2 };
                box.Padding = 5.0;
                box.Children.Add(lblUser);
                box.Children.Add(lblEmailType);
                this.View = box;
            }
        }
    }
}
