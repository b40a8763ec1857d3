/*
 * Text run with its own font size, foreground brush, weight and baseline alignment, used by table
 * cells and column titles.
 */
using System.Windows;
using System.Windows.Media;

namespace SydeNo.PrintingHelpers.FlowDocTable
{
    public interface IRunFormattedText
    {
        string Text { get; set; }
        double FontSize { get; set; }
        Brush Foreground { get; set; }
        FontWeight FontWeight { get; set; }
        BaselineAlignment BaseLineAlignment { get; set; }
    }
}
