/*
 * Shows a list of assignments fetched through NetOps.NetSync, from which the user can open one or
 * leave. The constructor fetches a Teacher's list by mobile number and any other type's list by
 * student id, then binds it to a ListView of AssignmentCell rows. Selecting a row opens
 * AssignmentDescription modally with that row's id. The back image and the hardware back button
 * use the same rule, which relies on the constructor arguments kept in fields, and OnDisappearing
 * drops the page's views and data.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace SelleBex
{
	public class Assignment : ContentPage
	{
        private int school_id,studentId;
        dynamic dynJson;
        AbsoluteLayout layout;
        ListView listView;
        string schoolLog = string.Empty;
        string mobileNo = string.Empty;
        String type = string.Empty;
        Image schoolLogo;
        Label eventLabel;
        public Assignment(string _type, string _mobileNo,int _school_id, int _studentId, string _schoolLogo)
		{
            studentId = _studentId;
            schoolLog = _schoolLogo;
          
		 school_id = _school_id;
         type = _type;
         mobileNo = _mobileNo;
         schoolLogo = new Image
         {

             Aspect = Aspect.AspectFit,
             Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo + ""))

         };
         eventLabel = new Label
         {
             Text = "Assignment Archives",
             Font = Font.SystemFontOfSize(NamedSize.Large),
             FontSize = 20,
             BackgroundColor = Color.Transparent,
             TextColor = Color.White,
             VerticalOptions = LayoutOptions.Center, 
             HorizontalOptions = LayoutOptions.Center
         };
         // Only the exact string Teacher takes this branch; every other type, not just Parent,
         // gets the student-based list and the shorter title.
         if (_type == "Teacher")
         {
             BackgroundImage = "tea_bg.png";
             dynJson = NetOps.NetSync.GetTeacherAssignmentList(_mobileNo);
           
         }
         else
         {
             eventLabel.Text = "Assignment";
             BackgroundImage = "bgblack.png";
             dynJson = NetOps.NetSync.GetAssignmentList(_studentId);
         }
         listView = new ListView
         {
          

             BackgroundColor = Color.Transparent,
             ItemsSource = dynJson,
             ItemTemplate = new DataTemplate(typeof(AssignmentCell)),
             SeparatorVisibility = SeparatorVisibility.Default,
             SeparatorColor = Color.FromHex("C8C7CC"),

             HasUnevenRows = true,
             RowHeight = -1

         };
         listView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
             {
                 // ItemSelected also fires with null when a selection is cleared, so that case is
                 // ignored.
                 if (e.SelectedItem == null)
                     return;

                 // Items must be NetOps.NetSync.ItemClass, because any other item type makes this
                 // cast throw.
                 var id =((NetOps.NetSync.ItemClass)e.SelectedItem).id;
                 Navigation.PushModalAsync(new AssignmentDescription(_type, id,_schoolLogo,_mobileNo,  _school_id, _studentId));
             };
         layout = new AbsoluteLayout();
         // With AbsoluteLayoutFlags.All every value is a proportion of the layout: on a layout 600
         // units high the logo is 120 high, and y -0.05 puts its top at (600 - 120) × -0.05, which
         // is 24 units above the top edge.
         AbsoluteLayout.SetLayoutBounds(schoolLogo, new Rectangle(0.5, -0.05, 0.2, 0.2));
         AbsoluteLayout.SetLayoutBounds(eventLabel, new Rectangle(0.5, 0.093, 0.8, 0.2));
         AbsoluteLayout.SetLayoutBounds(listView, new Rectangle(0.55, 0.8, 0.98, 0.65));
       
         AbsoluteLayout.SetLayoutFlags(schoolLogo, AbsoluteLayoutFlags.All);
         AbsoluteLayout.SetLayoutFlags(eventLabel, AbsoluteLayoutFlags.All);
         AbsoluteLayout.SetLayoutFlags(listView, AbsoluteLayoutFlags.All);
        
         // Later children draw on top, so the logo and title sit over the list, and the back
         // image, added last, sits over everything.
         layout.Children.Add(listView);
         layout.Children.Add(schoolLogo);
         layout.Children.Add(eventLabel);
      


         var imageBack = new Image
         {
             Source = Device.OnPlatform(
              ImageSource.FromFile("backbtn.png"),
              ImageSource.FromFile("backbtn.png"),
              ImageSource.FromFile("Images/backbtn.png")
                     ),

             Aspect = Aspect.Fill,
         };
         var tapImageBack = new TapGestureRecognizer();


         tapImageBack.Tapped += (s, e) => {

             if (type == "Teacher") { Navigation.PushModalAsync(new TeacherAssignmentPost(mobileNo, school_id, "", 0, 0, "", "", "", "")); };
             if (type == "Parent") { Navigation.PushModalAsync(new Dashboard(type, mobileNo, school_id, studentId, schoolLog, "")); }

         };
         imageBack.GestureRecognizers.Add(tapImageBack);


         AbsoluteLayout.SetLayoutBounds(imageBack, new Rectangle(0.01, 0.04, 0.075, 0.05));
         AbsoluteLayout.SetLayoutFlags(imageBack, AbsoluteLayoutFlags.All);
         layout.Children.Add(imageBack);

		
			Content= layout;


       
	}

    void OnAppearing(EventArgs e)
    {
   
    }

	




    public class AssignmentCell : ViewCell
    {
        public const int RowHeight = 55;


        public AssignmentCell()
        {


            var titleLabel = new Label
            {
               
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
            };
            // Each binding path names a property on the bound item, and title, created_at,
            // teacher_name and url1 must exist there for the labels to show text.
            titleLabel.SetBinding(Label.TextProperty, "title");





            var description = new Label
            {
               
                TextColor = Color.White,
            };


            description.SetBinding(Label.TextProperty, "teacher_name");

            var dayLabel = new Label
            {
              
                TextColor = Color.White,

            };
            dayLabel.SetBinding(Label.TextProperty, "created_at");

            var urlLabel = new Label
            {
                TextColor = Color.FromHex("#FFC300"),
            };


            urlLabel.SetBinding(Label.TextProperty, "url1");


            // Rows show the title, then the date, then the teacher name, then the url in amber,
            // which is not the order in which the labels are declared.
            var stackLayout = new StackLayout
            {
                Padding = 5,
                Spacing = 2,
                Children = {
			titleLabel ,
			dayLabel ,
			description,
               
			urlLabel 

			}
            };

            View = stackLayout;



        }


    }

    protected override bool OnBackButtonPressed()
    {
        if (type == "Teacher") { Navigation.PushModalAsync(new TeacherAssignmentPost(mobileNo, school_id, "", 0, 0, "", "", "", "")); };
        if (type == "Parent") { Navigation.PushModalAsync(new Dashboard(type, mobileNo, school_id, studentId, schoolLog, "")); }
        // Returning true stops the default back action, so the page never pops itself; for a type
        // other than Teacher or Parent, the press is swallowed and no navigation happens.
        return true;
    }

    protected override void OnDisappearing()
    {
        // References to the view tree and the fetched data are released first, so that the forced
        // collection can reclaim them.
        Content = null;
        dynJson = null;
        layout = null;
        listView = null;
        schoolLogo = null;
        eventLabel = null;
        GC.Collect();
        base.OnDisappearing();

    }

	}
}
