/*
 * Xamarin.Forms content page whose constructor is empty, so no setup runs here.
 */
using Xamarin.Forms;

namespace SelleBex
{
    public partial class TeacherOfficeNotificationPost : ContentPage
    {
        public TeacherOfficeNotificationPost()
        {
        }
    }
}
