/*
 * Page whose layout comes entirely from its XAML, loaded by InitializeComponent.
 */
using Xamarin.Forms;

namespace SelleBex
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
				}



	}
}
