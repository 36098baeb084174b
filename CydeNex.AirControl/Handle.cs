using System;
using System.Windows;
using System.Windows.Media;

namespace CydeNex.AirControl
{
    /// <summary>
    /// The stick's round base, drawn between the channel sliders of HandleStatus.
    /// </summary>
    public class Handle : FrameworkElement
    {
        protected override void OnRender(DrawingContext drawingContext)
        {
            double radius = Math.Max(0, Math.Min(ActualWidth, ActualHeight) / 2 - 1);
            Point center = new Point(ActualWidth / 2, ActualHeight / 2);
            drawingContext.DrawEllipse(Brushes.WhiteSmoke, new Pen(Brushes.Gray, 2), center, radius, radius);
            drawingContext.DrawEllipse(Brushes.Gray, null, center, radius / 5, radius / 5);
        }
    }
}
