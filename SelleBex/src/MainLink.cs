/*
 * Menu button whose command replaces the detail of the shared master-detail page held on Login and
 * closes the menu pane.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace SelleBex
{
	public class MainLink : Button
	{
		public MainLink (string name)
		{

			this.Text = name;
			ContentPage pageToLoad = null;


			this.Command = new Command (
				                          o => {

					Login.masterDetailPage.Detail = new NavigationPage (pageToLoad);
					Login.masterDetailPage.IsPresented = false;
				}
			                          );
		}
	}
}
