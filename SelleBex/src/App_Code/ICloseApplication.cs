
/*
 * Declares a one-method contract for closing the application, with no state of its own.
 */
using Xamarin.Forms;

using Rg.Plugins.Popup.Pages;
using System.Runtime.CompilerServices;

namespace SelleBex.App_Code
{
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
