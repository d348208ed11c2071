/*
 * Fetches the students linked to a school and mobile number, shows their names in a picker, and
 * opens the next page for the chosen student. The constructor does the network fetch, fills the
 * picker and a name-to-id map, lays out the controls and wires the selection handler. That handler
 * blocks students flagged as left; otherwise it pushes a Welcome page if the local database
 * returns any welcome hint status row, or a ToolTip page if it returns none. Both the back button
 * and the back image close the app through a platform service.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Com.OneSignal;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq.Expressions;
using Newtonsoft.Json;

using System.Dynamic;
using SelleBex.App_Code;
using SelleBex.SkoolSQLite;
using SelleBex.NetOps;

namespace SelleBex
{
    public partial class StudentSelection : ContentPage
    {
        Skooldb database;
        Picker pkrStudentName;
        /// <summary>
        /// Keys are display names, so they must be unique: Add throws on a duplicate key, and two
        /// students with the same name stop the constructor.
        /// </summary>
        Dictionary<string, Int16> nameToId = new Dictionary<string, Int16>();
        int school_id;
        int  student_id;
        String studentName = string.Empty;
        String mobileNo = string.Empty;
        String schoolLogo = string.Empty;
        public StudentSelection ( int _id,  string _mobileNo, string _schoolLogo)
        {
            schoolLogo = _schoolLogo;
            mobileNo = _mobileNo;
            school_id = _id;
            // The fetch runs synchronously inside the constructor, and the result is kept for the
            // selection handler, which reads student_id and isLeft from it again.
            dynamic dynJson = NetSync.FetchStudentName(school_id, mobileNo);

            MyPicker pkrStudentName = new MyPicker
            {
                Title = "Select Student",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

			BackgroundImage = "bg.png";     

            // Each record overwrites the student_id and studentName fields, so after the loop they
            // hold the last student's values.
            foreach (var stu in dynJson)
            {
                student_id = stu.student_id;
                studentName = stu.student_name;
                pkrStudentName.Items.Add(studentName);
                // Convert.ToInt16 throws an OverflowException for any id above 32767.
                nameToId.Add(studentName, Convert.ToInt16(student_id));
            }            
            Label lblSelectStudent = new Label
            {
                Text = "Select Student ",
                Font = Font.SystemFontOfSize(NamedSize.Large),
                FontSize = 20,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White
            };
            Image img = new Image
            {
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform(ImageSource.FromFile("rec.png"), ImageSource.FromFile("rec.png"), ImageSource.FromFile("Images/rec.png")),
            };
            AbsoluteLayout layout = new AbsoluteLayout();
            // With AbsoluteLayoutFlags.All every value is proportional: centred horizontally, 52%
            // down, 90% of the page width and 10% of its height.
            AbsoluteLayout.SetLayoutBounds(pkrStudentName, new Rectangle(0.5, 0.52, 0.9, 0.1));
			AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0.5, 0.52, 0.9, 0.1));
			AbsoluteLayout.SetLayoutBounds(lblSelectStudent, new Rectangle(0.51, 0.5, 0.4, 0.18));
			AbsoluteLayout.SetLayoutFlags(pkrStudentName, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(lblSelectStudent, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.All);
			layout.Children.Add(lblSelectStudent);
			layout.Children.Add(pkrStudentName);


            Image btnBackImag = new Image
            {
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform(ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("backbtn.png"), ImageSource.FromFile("Images/backbtn.png")),
			};
            TapGestureRecognizer back = new TapGestureRecognizer();
            // If no ICloseApplication implementation is registered, Get returns null and the tap
            // does nothing.
            back.Tapped += (s, e) =>
            {
                var exit = DependencyService.Get<ICloseApplication>();
                if (exit != null) exit.closeApplication();
            };
            btnBackImag.GestureRecognizers.Add(back);
            AbsoluteLayout.SetLayoutBounds(btnBackImag, new Rectangle(0.01, .04, .075, .05));
            AbsoluteLayout.SetLayoutFlags(btnBackImag, AbsoluteLayoutFlags.All);
            layout.Children.Add(btnBackImag);


			Content = layout;
            pkrStudentName.SelectedIndexChanged += new EventHandler((sender, args) =>
            {
                // An index of -1 means nothing is selected, so there is no name to look up.
                if(pkrStudentName.SelectedIndex != -1)
                {
                    Boolean isLeft = false;
                    int flag = 0;
                    database = new Skooldb();
                    var selectedName = pkrStudentName.Items[pkrStudentName.SelectedIndex];
                    Int16 studentId = nameToId[selectedName];
                    // The ids are compared as strings; if no record matches, isLeft stays false,
                    // and if several match, the last one wins.
                    foreach (dynamic stud in dynJson)
                    {
                        if (stud.student_id == studentId.ToString())
                        {
                            isLeft = stud.isLeft;
                        }
                    }
                    if (isLeft)
                    {
                        DisplayAlert("", "Your access has been restricted kindly contact your school Administrator", "OK");
                    }
                    else
                    {
                        // Only whether at least one row exists matters: the loop stops after the
                        // first row, and flag records that it ran.
                        IEnumerable<HintStatus> hints = database.fetchWelcomeHintStatus();
                        foreach (HintStatus hint in hints)
                        {
                            flag = 1;
                            // PushModalAsync is not awaited, so the handler returns before the
                            // page is shown.
                            Navigation.PushModalAsync(new Welcome(mobileNo, school_id, studentId, selectedName, schoolLogo));
                            break;
                        }
                        if (flag == 0)
                        {
                            Navigation.PushModalAsync(new ToolTip("Child Details", mobileNo, school_id, studentId, selectedName, schoolLogo));
                        }
                    }
                }
            });
         }
		/// <summary>
		/// Makes the same Welcome-or-ToolTip choice as the constructor's handler, but skips the
		/// isLeft check and reads the pkrStudentName field.
		/// </summary>
		void pkrStudentName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int flag = 0;
            database = new Skooldb();
			var selectedName = pkrStudentName.Items[pkrStudentName.SelectedIndex];
			Int16 studentId = nameToId[selectedName];
			IEnumerable<HintStatus> hints = database.fetchWelcomeHintStatus();
			foreach (HintStatus hint in hints)
			{
				flag = 1;
				Navigation.PushModalAsync(new Welcome(mobileNo, school_id, studentId, selectedName, schoolLogo));
				break;
			}
			if (flag == 0)
			{
				Navigation.PushModalAsync(new ToolTip("Child Details", mobileNo, school_id, studentId, selectedName, schoolLogo));
			}

		}
		protected override bool OnBackButtonPressed()
        {
            var exit = DependencyService.Get<ICloseApplication>();
            if (exit != null) exit.closeApplication();
            // Returning true tells Xamarin.Forms the press was handled, so the page is not popped
            // if the app does not close.
            return true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The content is kept, so the page is whole when it shows again.
            pkrStudentName = null;
            // Forces a full garbage collection after the field reference is dropped.
            GC.Collect();
        }
	}
}
