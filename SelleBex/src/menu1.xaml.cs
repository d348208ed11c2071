/*
 * ContentPage subclass with an empty constructor, so it shows no content of its own.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;



namespace SelleBex
{
		public partial class menu1:ContentPage
	{


			public menu1 ()
			{
			}
		}



}
