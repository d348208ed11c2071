/*
 * Menu page listing eight MainLink buttons, one per app section, in a padded vertical stack on a
 * pale aqua background.
 */
using SelleBex.SkoolSQLite;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace SelleBex
{
	public partial class MenuPage : ContentPage
	{
		
		

		Skooldb database;

		public MenuPage() 
		{
			var titlePage = new StackLayout
			{
				Spacing = 20,
				Padding = 30,
				Children = {
					            new MainLink ("Attendance"),
					            new MainLink ("Scores"),
					            new MainLink ("Holidays"),
					            new MainLink ("Events"),
					            new MainLink ("TimeTable"),
					            new MainLink ("Knowledge"),
					            new MainLink ("Notification"),
					            new MainLink("Assignment")
				}
			};

			this.Content = titlePage;
			this.Title = "Menu";
			var grayColor = Color.Aqua;
			// WithLuminosity keeps aqua's hue and saturation but sets lightness to 0.9, which
			// gives a near-white tint behind the links.
			this.BackgroundColor = grayColor.WithLuminosity (0.9);


		}
	}
}
