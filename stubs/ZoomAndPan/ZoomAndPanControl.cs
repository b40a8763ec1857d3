// Stand-in for the outside package ZoomAndPan (not served here): the members this code calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZoomAndPan
{
    /// <summary>A content control that scales and offsets its content so that a given rectangle fills it.</summary>
    public class ZoomAndPanControl : ContentControl
    {
        /// <summary>Shows the content rectangle <paramref name="contentRect"/> over the whole control, keeping its proportions.</summary>
        public void ZoomTo(Rect contentRect)
        {
            if (contentRect.Width <= 0 || contentRect.Height <= 0 || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            double scale = Math.Min(ActualWidth / contentRect.Width, ActualHeight / contentRect.Height);
            if (Content is UIElement element)
            {
                var transform = new TransformGroup();
                transform.Children.Add(new TranslateTransform(-contentRect.X, -contentRect.Y));
                transform.Children.Add(new ScaleTransform(scale, scale));
                element.RenderTransform = transform;
            }
        }
    }
}
