/*
 * Picker subclass with an empty constructor, so it behaves like Picker while being a separate
 * type.
 */
using Xamarin.Forms;

namespace SelleBex
{
	public class MyPicker: Picker
	{
		public MyPicker ()
		{

		}
	}
}
