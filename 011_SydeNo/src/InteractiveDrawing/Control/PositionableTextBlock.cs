/*
 * A TextBlock that carries its own canvas position and display flags. The constructor builds a
 * style based on the current one, setting Arial and a font size scaled by sizeRatio.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SydeNo.InteractiveDrawing.Control
{
    public class PositionableTextBlock : TextBlock
    {
        public bool IsBoldOnMouseOver { get; set; } = true;
        public PositionableTextBlock(double sizeRatio, double fontSize)
        {
            var style = new Style(typeof(TextBlock), Style);
            style.Setters.Add(new Setter()
            {
                Property = FontSizeProperty,
                Value = !Double.IsNaN(sizeRatio) && sizeRatio > 0 ? fontSize * sizeRatio : fontSize,
            });
            style.Setters.Add(new Setter()
            {
                Property = FontFamilyProperty,
                Value = new FontFamily("Arial"),
            });
            Style = style;
        }
        public double X { get; set; }
        public double Y { get; set; }

        public bool AlwaysShowOnDrawing { get; set; }
    }
}
