/*
 * Shows a page holding a stack layout with one fixed "Hello Page" label.
 */
using Xamarin.Forms;

namespace SelleBex
{
	public class FruitDetailPage : ContentPage
	{
		public FruitDetailPage ()
		{
			var stackLayout = new StackLayout ();

			stackLayout.Children.Add (new Label{ Text = "Hello Page" });

			Content = stackLayout;
		}
	}
}
