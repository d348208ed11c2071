/*
 * A page whose content comes only from its XAML; the constructor ignores all three arguments.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelleBex
{
    public partial class Knowledge : ContentPage
    {
        public Knowledge(string _mobileNo,int _school_id,int _studentId)
        {
            InitializeComponent();
        }
    }
}
