/*
 * Contract for a positioned text label with a tooltip, a colour, text alignment and a fill colour,
 * all settable so a view can bind to and edit it.
 */
using System.Windows;
using System.Windows.Media;

namespace SydeNo.GraphWithTable.ViewModel;

public interface IAnnotation
{
    string Text { get; set; }
    string ToolTip { get; set; }
    double X { get; set; }
    double Y { get; set; }
    Color Color { get; set; }
    HorizontalAlignment TextHorizontalAlignment { get; set; }
    VerticalAlignment TextVerticalAlignment { get; set; }
    Color Fill { get; set; }
}
