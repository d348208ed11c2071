using System;
using Xamarin.Forms;

namespace SelleBex
{
    /// <summary>
    /// An image that a pinch enlarges, never below its own size.
    /// </summary>
    public class ZoomImage : Image
    {
        public ZoomImage()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += (sender, e) =>
            {
                if (e.Status == GestureStatus.Running)
                    Scale = Math.Max(1, Scale * e.Scale);
            };
            GestureRecognizers.Add(pinch);
        }
    }

    public static class DoubleExtensions
    {
        /// <summary>
        /// The value held between min and max, as the pinch handlers use it.
        /// </summary>
        public static double Clamp(this double value, double min, double max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }
}
