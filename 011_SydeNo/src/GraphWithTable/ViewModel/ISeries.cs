/*
 * Read-mostly description of one plotted line: OxyPlot data points plus WPF colours, stroke,
 * dashes, visibility flags and per-axis formatters.
 */
using OxyPlot;
using System.Collections.Generic;

namespace SydeNo.GraphWithTable.ViewModel;

public interface ISeries
{
    IList<DataPoint> DataPointValues { get; }
    string Title { get; }
    double StrokeThickness { get; }
    OxyPlot.LineStyle LineStyle { get; }
    System.Windows.Media.Color Color { get; }
    bool Filled { get; }
    System.Windows.Media.Color FillColor { get; }
    double[] Dashes { get; }
    /// <summary>
    /// Only ShowInGraph, ShowInLegend, ShowInTable and UsedForMinMax have setters; ShowOnClipboard
    /// and the styling stay read-only.
    /// </summary>
    bool ShowInGraph { get; set; }
    bool ShowInLegend { get; set; }
    bool ShowOnClipboard { get; }
    string Graphlegend { get; }
    bool ShowInTable { get; set; }
    bool UsedForMinMax { get; set; }
    /// <summary>
    /// Each formatter maps a raw X or Y double to its display text.
    /// </summary>
    System.Func<double, string> XDataFormatter { get; }
    System.Func<double, string> YDataFormatter { get; }
}
