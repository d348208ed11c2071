/*
 * Centers an activity indicator in an absolute layout and adds a Register button on top of it.
 * Each button click flips whether the indicator is visible.
 */
using System;

using Xamarin.Forms;

using System.Net.Http;
using Newtonsoft.Json;



namespace SelleBex
{
	public partial class testpage : ContentPage
	{
		public Button btntodaysDate;
		public ActivityIndicator indicator;
		public testpage()
		{
			var btntodaysDate = new Button { Text = "Register",BorderColor = Color.White, TextColor = Color.Black,};
			btntodaysDate.Clicked += this.btntodaysDate_clicked;

			var slTest = new AbsoluteLayout();

			indicator = new ActivityIndicator
			{

				Color = Color.Blue,
			};
			indicator.SetBinding(IsVisibleProperty, "IsBusy");
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

			AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
			// Proportional position .5, .5 with automatic size keeps the indicator centered.
			AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			slTest.Children.Add(indicator);
			// Added after the indicator, so the button is drawn above it.
			slTest.Children.Add(btntodaysDate);
			Content = slTest;

			indicator.IsRunning = true;
		}

			
		/// <summary>
		/// Toggles visibility: a visible indicator is hidden, and a hidden one is shown.
		/// </summary>
		private void btntodaysDate_clicked(object sender,EventArgs e)
		{

			if(!indicator.IsVisible)
			{
				indicator.IsVisible = true;
			}
			else
			{
				indicator.IsVisible = false;
			}
		}

	
	}
}
