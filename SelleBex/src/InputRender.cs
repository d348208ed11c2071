/*
 * An Entry subclass that adds nothing; its constructor is empty.
 */
using Xamarin.Forms;

namespace SelleBex
{
   public class InputRender : Entry
    {
        public InputRender()
        {
        }
    }
}
