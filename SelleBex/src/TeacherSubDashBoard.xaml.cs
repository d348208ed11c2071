/*
 * Builds a teacher menu page in code: a school logo loaded from the server, three tappable images
 * for taking, showing and editing attendance, and a back image, all placed in one AbsoluteLayout.
 * Each attendance tap starts the indicator, asks NetSync whether the school is a college, and
 * pushes the college or school version of that attendance page modally. The mobile number, school
 * id and logo path are kept in fields and passed to every page this one opens. The back image and
 * the hardware back button both push a new "Teacher" Dashboard modally instead of popping this
 * page.
 */
using SelleBex.NetOps;
using System;
using Xamarin.Forms;


namespace SelleBex
{
	public class TeacherSubDashBoard : ContentPage
	{
		/// <summary>
		/// These fields keep the constructor arguments so the async tap handlers and the back
		/// override can pass them on to the next page.
		/// </summary>
		string schoolLogo = string.Empty;
		string mobileNo = string.Empty;

		int school_id;
		/// <summary>
		/// Holds the last text reply from NetSync.checkisCollege. Branches compare it with exact
		/// strings, so any other reply, including a different casing, takes the else branch.
		/// </summary>
		string iscollege = string.Empty;
		public ActivityIndicator indicator;
		public TeacherSubDashBoard(string _mobileNo, int _school_id,string _schoolLogo)
		{
			this.BackgroundImage = "tea_bg.png";
			indicator = new ActivityIndicator { Color = Color.White };
			// Both bindings read a property named IsBusy from the indicator's binding context. The
			// direct IsVisible and IsRunning assignments set local values on the same properties.
			indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
			AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
			// With PositionProportional, 0.5,0.5 centres the indicator in the layout while its
			// size stays at AutoSize.
			AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			indicator.IsVisible = true;

			Image Mainlogo = new Image()
			{
				Aspect = Aspect.AspectFit,
				Source = ImageSource.FromUri(new Uri(Constants.SERVER_URL + _schoolLogo))

			};
			mobileNo = _mobileNo;
			school_id = _school_id;
			schoolLogo = _schoolLogo;
			Image btnTeacherEditAttendence = new Image()
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
				 ImageSource.FromFile("editattendenceicon.png"),
				 ImageSource.FromFile("editattendenceicon.png"),
				 ImageSource.FromFile("Images/editattendenceicon.png")),
			};

			Image btnTeacherShowAttendence = new Image()
			{
				Source = Device.OnPlatform<ImageSource>(
				 ImageSource.FromFile("showattendenceicon.png"),
				 ImageSource.FromFile("showattendenceicon.png"),
				 ImageSource.FromFile("Images/showattendenceicon.png")),
			};

			Image btnTeacherTakeAttendence = new Image()
			{
				Source = Device.OnPlatform<ImageSource>(
				 ImageSource.FromFile("takeattendenceicon.png"),
				 ImageSource.FromFile("takeattendenceicon.png"),
				 ImageSource.FromFile("Images/takeattendenceicon.png")),
			};
			TapGestureRecognizer tapEditAttendence = new TapGestureRecognizer();
			// The async void method is not awaited, so the tap returns at once. Each further tap
			// starts its own check and push.
			tapEditAttendence.Tapped += delegate {
				indicator.IsRunning = true;
				OnbtnTeacherEditAttendence();
			};
			btnTeacherEditAttendence.GestureRecognizers.Add(tapEditAttendence);

			TapGestureRecognizer tapShowAttendence = new TapGestureRecognizer();
			tapShowAttendence.Tapped += delegate {
				indicator.IsRunning = true;
				OnbtnTeacherShowAttendence();
			};
			btnTeacherShowAttendence.GestureRecognizers.Add(tapShowAttendence);

			TapGestureRecognizer tapTakeAttendence = new TapGestureRecognizer();
			tapTakeAttendence.Tapped += delegate {
				indicator.IsRunning = true;
				OnbtnTeacherTakeAttendence();
			};
			btnTeacherTakeAttendence.GestureRecognizers.Add(tapTakeAttendence);
			AbsoluteLayout mainlayout = new AbsoluteLayout();

			// With AbsoluteLayoutFlags.All, a proportional y is applied as (parentHeight -
			// childHeight) * y. For a 1000-high page the logo is 200 high, so y = 800 * -0.05 =
			// -40, which puts it slightly above the top edge.
			AbsoluteLayout.SetLayoutBounds(Mainlogo, new Rectangle(0.5, -0.05, 0.2, 0.2));
			double btnwidth = 0.4, btnheight = 0.4;
			// For a page 1000 wide, each button is 400 wide. Take starts at (1000-400)*0.18 = 108
			// and Show at 600*0.87 = 522, which leaves a 14-unit gap between them.
			AbsoluteLayout.SetLayoutBounds(btnTeacherTakeAttendence, new Rectangle(0.18, 0.19, btnwidth, btnheight));
			AbsoluteLayout.SetLayoutBounds(btnTeacherShowAttendence, new Rectangle(0.87, 0.19, btnwidth, btnheight));
			// Only iOS and Android set bounds for the edit button, with slightly different
			// heights. On other platforms it keeps its default bounds.
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					AbsoluteLayout.SetLayoutBounds(btnTeacherEditAttendence, new Rectangle(0.48, 0.59, btnwidth, 0.23));
					break;
				case Device.Android:
					AbsoluteLayout.SetLayoutBounds(btnTeacherEditAttendence, new Rectangle(0.48, 0.59, btnwidth, 0.25));
					break;
			}
			AbsoluteLayout.SetLayoutFlags(Mainlogo, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(btnTeacherTakeAttendence, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(btnTeacherShowAttendence, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags(btnTeacherEditAttendence, AbsoluteLayoutFlags.All);

			// Children are drawn in the order they are added, so the later images sit above the
			// indicator where they overlap.
			mainlayout.Children.Add(indicator);
			mainlayout.Children.Add(Mainlogo);
			mainlayout.Children.Add(btnTeacherTakeAttendence);
			mainlayout.Children.Add(btnTeacherShowAttendence);
			mainlayout.Children.Add(btnTeacherEditAttendence);

			Image backbutton = new Image()
			{
				Aspect = Aspect.Fill,
				Source = Device.OnPlatform<ImageSource>(
					 ImageSource.FromFile("backbtn.png"),
					 ImageSource.FromFile("backbtn.png"),
					 ImageSource.FromFile("Images/backbtn.png")),
			};
			TapGestureRecognizer tapBack = new TapGestureRecognizer();
			tapBack.Tapped += delegate {
				// The Dashboard is built from the constructor's own arguments, with role
				// "Teacher", 0 and an empty string. The push is not awaited.
				Navigation.PushModalAsync(new Dashboard("Teacher", _mobileNo, _school_id,0, _schoolLogo,""));
			};
			backbutton.GestureRecognizers.Add(tapBack);
			AbsoluteLayout.SetLayoutBounds(backbutton, new Rectangle(0.01, 0.04, 0.075, 0.05));
			AbsoluteLayout.SetLayoutFlags(backbutton, AbsoluteLayoutFlags.All);
			mainlayout.Children.Add(backbutton);
			Content = mainlayout;

		}

		async void OnbtnTeacherEditAttendenceClicked(object sender, EventArgs e)
		{
			iscollege = await NetSync.checkisCollege(school_id.ToString());
			if (iscollege == "False")
				await Navigation.PushModalAsync(new CollegeTeacherAttendanceEdit(mobileNo, school_id,schoolLogo));
			else
				await Navigation.PushModalAsync(new TeacherAttendanceEdit(mobileNo, school_id,schoolLogo));


		}

		async void OnbtnTeacherShowAttendenceClicked(object sender, EventArgs e)
		{
			iscollege = await NetSync.checkisCollege(school_id.ToString());
			if (iscollege == "False")
				await Navigation.PushModalAsync(new CollegeTeacherAttendanceShow(mobileNo, school_id, schoolLogo));
			else
				await Navigation.PushModalAsync(new TeacherAttendanceShow(mobileNo, school_id, schoolLogo));

		}

		async void OnbtnTeacherTakeAttendenceClicked(object sender, EventArgs e)
		{
			iscollege = await NetSync.checkisCollege(school_id.ToString());
			if (iscollege == "False")
				await Navigation.PushModalAsync(new CollegeTeacherAttendanceTake(mobileNo, school_id,schoolLogo));
			else
				await Navigation.PushModalAsync(new TeacherAttendanceTake(mobileNo, school_id,schoolLogo));


		}

		/// <summary>
		/// Waits for the college check first: "True" opens the college edit page and anything else
		/// opens the school edit page.
		/// </summary>
		async void OnbtnTeacherEditAttendence()
		{
			iscollege = await NetSync.checkisCollege(school_id.ToString());

			if (iscollege == "True")
				await Navigation.PushModalAsync(new CollegeTeacherAttendanceEdit(mobileNo, school_id,schoolLogo));
			else
				await Navigation.PushModalAsync(new TeacherAttendanceEdit(mobileNo, school_id,schoolLogo));

		}
		/// <summary>
		/// Follows the same check-then-push pattern for the show pages.
		/// </summary>
		async void OnbtnTeacherShowAttendence()
		{
			iscollege = await NetSync.checkisCollege(school_id.ToString());

			if (iscollege == "True")
				await Navigation.PushModalAsync(new CollegeTeacherAttendanceShow(mobileNo, school_id, schoolLogo));
			else
				await Navigation.PushModalAsync(new TeacherAttendanceShow(mobileNo, school_id, schoolLogo));

		}
		/// <summary>
		/// Follows the same check-then-push pattern for the take pages.
		/// </summary>
		async void OnbtnTeacherTakeAttendence()
		{
			iscollege = await NetSync.checkisCollege(school_id.ToString());

			if (iscollege == "True")
				await Navigation.PushModalAsync(new CollegeTeacherAttendanceTake(mobileNo, school_id,schoolLogo));
			else
				await Navigation.PushModalAsync(new TeacherAttendanceTake(mobileNo, school_id,schoolLogo));



		}
		protected override bool OnBackButtonPressed()
		{
			// Returning true marks the press as handled, so Xamarin.Forms skips its default pop. A
			// new Dashboard is pushed from the stored fields instead, without being awaited.
			Navigation.PushModalAsync(new Dashboard("Teacher", mobileNo, school_id,0, schoolLogo,""));
			return true;     //disable back button
		}

		protected override void OnDisappearing()
		{

			// Forces a full garbage collection each time the page disappears, before the base
			// handler runs.
			System.GC.Collect();
			base.OnDisappearing();
		}
	}
}
