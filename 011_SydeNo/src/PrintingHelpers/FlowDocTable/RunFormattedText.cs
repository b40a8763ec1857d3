/*
 * Settable text, size, brush, weight and baseline for one text run, copied into WPF text elements
 * when a table is rendered.
 */
using System.Windows;
using System.Windows.Media;

namespace SydeNo.PrintingHelpers.FlowDocTable;

public class RunFormattedText : IRunFormattedText
{
    public string? Text { get; set; }
    public double FontSize { get; set; }
    public Brush? Foreground { get; set; }
    public FontWeight FontWeight { get; set; }
    public BaselineAlignment BaseLineAlignment { get; set; }

    public RunFormattedText() {}
}
