using Xamarin.Forms;

namespace SelleBex
{
    /// <summary>
    /// Gray horizontal rule, 2 units high at half opacity, inset 20 units on both sides.
    /// </summary>
    public sealed class Separator: BoxView
	{
        public Separator()
        {
			this.Color = Color.Gray;
			this.HeightRequest = 2;
			this.Opacity = 0.5;
			this.Margin = new Thickness(20, 0, 20, 0);

        }
    }
}
