/*
 * Holds one series' points, colours and display flags, which GraphWithTableViewModel reads when
 * building the chart and the table, along with two constructor-supplied formatters that turn X and
 * Y values into table text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using OxyPlot;

namespace SydeNo.GraphWithTable.ViewModel;

public class LineSeries : ISeries
{
    public double StrokeThickness { get; set; } = 1;

    public string Title { get; set; } = string.Empty;

    public string Graphlegend { get; set; } = string.Empty;

    public bool ShowInTable { get; set; } = true;

    public bool ShowInGraph { get; set; } = true;

    public bool UsedForMinMax { get; set; } = true;

    public LineSeries(Func<double, string> xDataFormatter, Func<double, string> yDataFormatter) 
    {
        XDataFormatter = xDataFormatter;
        YDataFormatter = yDataFormatter;
    }

    public IList<DataPoint> DataPointValues { get; set; }

    public LineStyle LineStyle { get; set; }

    public double[] Dashes { get; set; }

    public Color Color { get; set; }

    public bool Filled { get; set; }

    public Color FillColor { get; set; }

    public bool ShowOnClipboard { get; set; }

    /// <summary>
    /// Defaults to false, so a line series gets no legend title unless this is set.
    /// </summary>
    public bool ShowInLegend { get; set; }

    public Func<double, string> XDataFormatter { get; }

    public Func<double, string> YDataFormatter { get; }
}
