/*
 * Builds a school picker page for a stored user and opens the next screen for the chosen school.
 * The constructor reads the first saved mobile number from the local database, starts listening
 * for push ids, fetches school records from NetSync for that number and account type, and fills
 * the picker while mapping each name to its numeric id. Picking a school finds its record for a
 * picture name and status. A false status shows a suspension alert; otherwise a Teacher account
 * opens Dashboard and any other account opens StudentSelection. Logout and Change Profile labels
 * push their own pages, and the back button closes the app through a platform service.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using SelleBex.NetOps;
using SelleBex.App_Code;
using SelleBex.SkoolSQLite;
using PCLStorage;
using System.Net.Http;
using Newtonsoft.Json;


namespace SelleBex
{
    public partial class SchoolSelect : ContentPage
    {
        Picker pkrschoolName;
        Skooldb database;
        string schoolName= string.Empty;
        string studentName = string.Empty;
        string mobileNo = string.Empty;
        string school_id = string.Empty;
        string accountType = string.Empty;
        /// <summary>
        /// Replaced by the result of FetchSchoolDetail. It is then enumerated as records that carry
        /// school_id, school_name, profile_pictureName and status.
        /// </summary>
        dynamic dynJson = string.Empty;

        /// <summary>
        /// Maps the name shown in the picker to the id that is passed to the next page.
        /// </summary>
        Dictionary<string, int> nameToId = new Dictionary<string, int>();
        public SchoolSelect(string _accountType)
        {
            if (_accountType == "Teacher")
            {
                this.BackgroundImage = "tea_bg.png";
            }
            else
            {
                this.BackgroundImage = "bg.png";
            }
            accountType = _accountType;
            database = new Skooldb();
            // Only the first registration row is read. With no rows, mobileNo stays empty and the
            // fetch below gets an empty number.
            foreach (RegistrationTable objRegistrationTable in database.fetcmobileNoDetails())
            {
                mobileNo = objRegistrationTable.mobileNo;
                break;
            }
            // The callback reads the mobileNo field when it fires. Setting the number above makes
            // it available to the push registration.
            ListenForPushIds();
            dynJson = NetSync.FetchSchoolDetail(mobileNo, accountType);
            // This local picker, not the field of the same name, is the one added to the layout
            // and wired to the selection lambda below.
            var pkrschoolName = new MyPicker { Title = "Select School", VerticalOptions = LayoutOptions.CenterAndExpand };
            foreach (var item in dynJson)
            {
                school_id =  item.school_id ;
                schoolName = item.school_name;
                pkrschoolName.Items.Add(schoolName);
                // A later school with the same name replaces the earlier entry, and Convert.ToInt32
                // throws if school_id is not numeric.
                nameToId[schoolName] = Convert.ToInt32(school_id);
            }

            Label Label1 = new Label()
            {
                Text = "Select School ",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };
            Image imgRectangle = new Image
            {
                Aspect = Aspect.Fill,
                Source = Device.OnPlatform(ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("rec.png"),
                ImageSource.FromFile("Images/rec.png"))
            };

            Label Label0Logout = new Label()
            {
                Text = "Logout",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                TextColor = Color.White,
                FontSize = 22
            };
            var logoutTap = new TapGestureRecognizer();
            // Clears the stored registration and starts again from the splash screen. The push is
            // not awaited.
            logoutTap.Tapped += (s, e) =>
            {
                var database = new Skooldb();
                database.Deleteregistrationdetails();
                database.Deleteregistrationdetails();
                Navigation.PushModalAsync(new SplashScreen());
            };
            Label0Logout.GestureRecognizers.Add(logoutTap);

            Label LabelProfile = new Label()
            {
                Text = "Change Profile",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                TextColor = Color.White,
                FontSize = 22
            };
            var gestureChangeProfileRecognizer = new TapGestureRecognizer();
            gestureChangeProfileRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushModalAsync(new ChangeProfile(mobileNo, accountType));
            };
            LabelProfile.GestureRecognizers.Add(gestureChangeProfileRecognizer);

            var absLO = new AbsoluteLayout();

            // With AbsoluteLayoutFlags.All every bound is proportional. The picker's .5, .52, .9,
            // .1 centres it horizontally, sizes it to 90% of the width and 10% of the height, and
            // places it just past the vertical middle.
            var width = .3;
            var height = .3;
            AbsoluteLayout.SetLayoutBounds(Label0Logout, new Rectangle(.05, .41, width, height));
            AbsoluteLayout.SetLayoutBounds(LabelProfile, new Rectangle(.99, .31, .5, .1));
            AbsoluteLayout.SetLayoutBounds(pkrschoolName, new Rectangle(.5, .52, .9, .1));
            AbsoluteLayout.SetLayoutBounds(imgRectangle, new Rectangle(.5, .52, .9, .1));
            AbsoluteLayout.SetLayoutBounds(Label1, new Rectangle(.58, .5, .4, .18));

            AbsoluteLayout.SetLayoutFlags(Label0Logout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(LabelProfile, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(pkrschoolName, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(Label1, AbsoluteLayoutFlags.All);

            absLO.Children.Add(Label0Logout);
            absLO.Children.Add(Label1);
            absLO.Children.Add(LabelProfile);
            absLO.Children.Add(pkrschoolName);
            this.Content = absLO;

            pkrschoolName.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                bool authenticateUser = false;
                // SelectedIndex is -1 when nothing is chosen, so the lookups below run only for a
                // real selection.
                if (pkrschoolName.SelectedIndex != -1)
                {
                    string profile_pictureName = string.Empty;
                    string selectedSchool = pkrschoolName.Items[pkrschoolName.SelectedIndex];
                    // The key always exists because every picker item was added together with its
                    // map entry.
                    int selectedSchool_Id = nameToId[selectedSchool];
                    foreach (dynamic obj in dynJson)
                    {
                        // Matches by string, so school_id must read the same as the int's ToString
                        // form. For example, "7" matches id 7 but "07" does not.
                        if (obj.school_id == selectedSchool_Id.ToString())
                        {
                            profile_pictureName = obj.profile_pictureName;
                            // If several records match, the last one sets both the picture name
                            // and the status. If none match, the status stays false and the user
                            // is blocked.
                            authenticateUser = (obj.status);
                        }
                    }
                    if (!authenticateUser)
                    {
                        DisplayAlert("", "Your access has been suspended kindly contact your Administrator", "OK");
                        return;
                    }

                    if (accountType == "Teacher")
                    {
                        // Teachers go straight to the dashboard for the school; the 0 and empty
                        // string fill the remaining Dashboard parameters.
                        Navigation.PushModalAsync(new Dashboard(accountType, mobileNo, selectedSchool_Id, 0, profile_pictureName, ""));
                    }
                    else
                    {
                        Navigation.PushModalAsync(new StudentSelection(selectedSchool_Id, mobileNo, profile_pictureName));
                    }
                }
            };
        }
        /// <summary>
        /// Performs the same lookup and navigation as the constructor's lambda but skips the status
        /// check. It reads records only when dynJson is not null.
        /// </summary>
        private void pkrschoolName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pkrschoolName.SelectedIndex != -1)
            {
                string profile_pictureName = string.Empty;
                string selectedSchool = pkrschoolName.Items[pkrschoolName.SelectedIndex];
                int selectedSchool_Id = nameToId[selectedSchool];
                if (dynJson != null)
                {
                    foreach (dynamic obj in dynJson)
                    {
                        if (obj.school_id == selectedSchool_Id.ToString())
                        {
                            profile_pictureName = obj.profile_pictureName;
                        }
                    }
                }
            
                if (accountType == "Teacher")
                {
                    Navigation.PushModalAsync(new Dashboard(accountType, mobileNo, selectedSchool_Id, 0, profile_pictureName, ""));
                }
                else
                {
                    Navigation.PushModalAsync(new StudentSelection(selectedSchool_Id, mobileNo, profile_pictureName));
                }
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the page is not popped. The app
        /// closes only if a platform ICloseApplication is registered.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var service = DependencyService.Get<ICloseApplication>();
            if (service != null)
                service.closeApplication();
            return true;
        }
        private void ListenForPushIds()
        {
            // OneSignal calls IdsAvailable once the user id and push token are known.
            Com.OneSignal.OneSignal.Current.IdsAvailable(IdsAvailable);
        }
        private void IdsAvailable(string userID, string pushToken)
        {
            // Sends the push user id along with the mobile number, using an empty string when the
            // number is null, and the account type.
            NetSync.UpdateGcmid(userID, mobileNo ?? "", accountType);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Dropping Content releases the view tree and its handlers before the forced
            // collection.
            Content = null;
            pkrschoolName = null;
            GC.Collect();
        }
    }
}
