/*
 * Plots N–M interaction diagrams for a list of results onto a graph-with-table view model. Callers
 * supply selector delegates that pull diagram segments, equivalent torsors and an optional ratio
 * out of each result. UpdateInteractionDiagramAsync walks the results and turns every segment into
 * a colored line series and every torsor into a marker annotation. Running min/max values are
 * shared with AddInteractionSeries through ref parameters, so the axis ranges enclose everything
 * plotted. Any selector left null is skipped.
 */
using System.Threading.Tasks;
using System.Windows.Media;
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using UnitsNet;
using ViewModels.Shared;
using ScageBusinessLibrary.Results.Circular;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace ViewModels.ViewModel.Charts;

public class InteractionDiagramChartHelper<TInput>
    where TInput : class
{
    private readonly IProjectInfos _infos;

    /// <summary>
    /// Region colors are picked by segment index modulo 5, so region 6 reuses the first color, and
    /// a solid curve and a dashed curve with the same region index share a color.
    /// </summary>
    private readonly List<Color> _interactionDiagramColors =
    [
        Color.FromRgb(101, 55, 0),
        Color.FromRgb(3, 67, 223),
        Color.FromRgb(229, 0, 0),
        Color.FromRgb(21, 176, 26),
        Color.FromRgb(255, 127, 80)
    ];

    public InteractionDiagramChartHelper(IProjectInfos infos)
    {
        _infos = infos;
    }

    /// <summary>
    /// Each selector maps one result to the segments of one diagram; full diagrams are drawn solid
    /// and concrete-only diagrams dashed.
    /// </summary>
    public Func<TInput, List<IInteractionDiagramSegment>> GetPositiveInteractionDiagram { get; set; }
    public Func<TInput, List<IInteractionDiagramSegment>> GetNegativeInteractionDiagram { get; set; }
    public Func<TInput, List<IInteractionDiagramSegment>> GetPositiveInteractionDiagramOnlyConcrete { get; set; }
    public Func<TInput, List<IInteractionDiagramSegment>> GetNegativeInteractionDiagramOnlyConcrete { get; set; }
    public Func<TInput, List<Tuple<Force, Torque>>> GetEquivalentTorsor { get; set; }
    /// <summary>
    /// Shown as a percentage label at the start of the first positive segment; when set, it also
    /// widens the lower Y margin from 5% to 10%.
    /// </summary>
    public Func<TInput, double> GetRatio { get; set; }



    public async Task UpdateInteractionDiagramAsync(IGraphWithTableViewModel chartVm,
        List<TInput> results)
    {
        // Units come from the project unit system and are assigned to titles before the null
        // check, so both the reset path and the plotting path set them.
        var unitN = DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, _infos.UnitSystem);
        var unitM = DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, _infos.UnitSystem);

        chartVm.GraphXTitle = "N [" + unitN + "]";
        chartVm.GraphYTitle = "M [" + unitM + "]";
        chartVm.ShowMinMaxOnGraph = false;
        chartVm.XUnit = unitN;
        chartVm.YUnit = unitM;

        var series = new SeriesCollection();
        if (results == null)
        {
            await ChartHelper.ResetGraphAsync(chartVm);
            return;
        }

        // The bounds start inverted so the first plotted value replaces them, and they are
        // extended both by AddInteractionSeries and by the torsor markers.
        var minX = double.MaxValue;
        var maxX = double.MinValue;
        var minY = double.MaxValue;
        var maxY = double.MinValue;

        var annotations = new AnnotationsCollection();
        for (var i = 0; i < results.Count; i++)
        {
            var modelResult = results[i];

            if (GetPositiveInteractionDiagram != null)
            {
                var diagrams = GetPositiveInteractionDiagram(modelResult);
                AddInteractionSeries(diagrams, ref minX, ref maxX, ref minY, ref maxY, r => r.M, LineStyle.Solid, series,
                    true);

                // A ratio label is attached only when the positive diagram has at least one
                // segment.
                if (diagrams.Count > 0 && GetRatio != null)
                {
                    // With up to 10 results, even indices sit above their point, odd ones below,
                    // and every label shows text. With more than 10, all sit above, and only the
                    // first, the last and every fourth index show text. For 12 results, text
                    // appears at i = 0, 4, 8 and 11.
                    var ratioAnnotation = GetRatioAnnotation(modelResult, diagrams, r => r.M,
                        results.Count > 10 || i % 2 == 0, results.Count <= 10 || i == 0 || i == results.Count - 1 || i % 4 == 0);
                    if (ratioAnnotation != null)
                    {
                        annotations.Add(ratioAnnotation);
                    }
                }
            }

            if (GetPositiveInteractionDiagramOnlyConcrete != null)
                AddInteractionSeries(GetPositiveInteractionDiagramOnlyConcrete(modelResult),
                    ref minX, ref maxX, ref minY, ref maxY,
                    r => r.M, LineStyle.Dash, series, true);

            if (GetNegativeInteractionDiagram != null)
                AddInteractionSeries(GetNegativeInteractionDiagram(modelResult),
                    ref minX, ref maxX, ref minY, ref maxY,
                    r => r.M, LineStyle.Solid, series, true);

            if (GetNegativeInteractionDiagramOnlyConcrete != null)
                AddInteractionSeries(GetNegativeInteractionDiagramOnlyConcrete(modelResult),
                    ref minX, ref maxX, ref minY, ref maxY,
                    r => r.M, LineStyle.Dash, series, true);

            // Each torsor is converted through the force and torque formats of the project unit
            // system. It widens the bounds so it stays in view and becomes a filled marker whose
            // tooltip repeats N and M.
            if (GetEquivalentTorsor != null)
            {
                foreach (var t in GetEquivalentTorsor(modelResult))
                {
                    var x = DataFormatter.Formater(t.Item1, EnumDataFormat.KiloNewtonForce)
                        .GetDouble(_infos.UnitSystem);
                    var y = DataFormatter.Formater(t.Item2, EnumDataFormat.KiloNewtonMeterTorque)
                        .GetDouble(_infos.UnitSystem);

                    minX = Math.Min(minX, x);
                    maxX = Math.Max(maxX, x);
                    minY = Math.Min(minY, y);
                    maxY = Math.Max(maxY, y);

                    annotations.Add(new Annotation
                    {
                        Color = Colors.Black,
                        Fill = Colors.DarkSlateBlue,
                        ToolTip = $"{LocalizationProvider.Get("EquivalentTorsor")} : N = {x} {unitN}, M = {y} {unitM}",
                        Y = y,
                        X = x,
                        TextHorizontalAlignment = HorizontalAlignment.Center,
                        TextVerticalAlignment = VerticalAlignment.Top
                    });
                }
            }
        }

        // Each axis gets 5% of its span as padding. For example, N from -1000 to 3000 gives a span
        // of 4000, so X runs from -1200 to 3200. The bottom of Y gets 10% instead when GetRatio is
        // set.
        chartVm.GraphXMaxValue = maxX + 0.05 * (maxX - minX);
        chartVm.GraphXMinValue = minX - 0.05 * (maxX - minX);
        chartVm.GraphYMaxValue = maxY + 0.05 * (maxY - minY);
        var marginDown = GetRatio != null ? 0.1 : 0.05;
        chartVm.GraphYMinValue = minY - marginDown * (maxY - minY);

        chartVm.AnnotationsCollection = annotations;
        chartVm.SeriesCollection = series;
        chartVm.Render();

    }

    /// <summary>
    /// A non-null result is wrapped in a one-element list; null is passed on so the main overload
    /// resets the graph.
    /// </summary>
    public async Task UpdateInteractionDiagramAsync(IGraphWithTableViewModel chartVm,TInput? results)
    {
       await UpdateInteractionDiagramAsync(chartVm, results == null ? null : new List<TInput> { results });
    }


    /// <summary>
    /// Places the ratio marker at the first point of the first segment, converted like the plotted
    /// points, and returns null when no such point exists. The ratio is rounded to two decimals and
    /// followed by a percent sign, and with showText false the label is empty. GetRatio must be
    /// set, as the caller checks.
    /// </summary>
    private Annotation GetRatioAnnotation(
        TInput modelResult,
        List<IInteractionDiagramSegment> diagram,
        Func<IResistantResultantTorsor, Torque> getM, 
        bool isAlignedTop,
        bool showText)
    {
        if (diagram == null || diagram.Count == 0 || diagram[0].Points == null || diagram[0].Points.Count == 0)
        {
            return null;
        }

        var firstPoint = diagram[0].Points[0];

        var x = DataFormatter.Formater(firstPoint.N, EnumDataFormat.KiloNewtonForce)
            .GetDouble(_infos.UnitSystem);

        var y = DataFormatter.Formater(getM(firstPoint), EnumDataFormat.KiloNewtonMeterTorque)
            .GetDouble(_infos.UnitSystem);

        return new Annotation
        {
            Color = Colors.Black,
            Fill = Colors.Transparent,
            Y = y,
            X = x,
            Text = showText ? $"{DataFormatter.Getter(Math.Round(GetRatio(modelResult), 2))} %" : "",
            TextHorizontalAlignment = HorizontalAlignment.Center,
            TextVerticalAlignment = isAlignedTop ? VerticalAlignment.Top : VerticalAlignment.Bottom
        };
    }

    /// <summary>
    /// Adds one line series per segment, titled "Region n" with n starting at 1, and pushes every
    /// converted point into both the series and the shared bounds. Dashed series stay out of the
    /// legend, so concrete-only curves add no entries, and getM picks the moment plotted on Y.
    /// </summary>
    private void AddInteractionSeries(List<IInteractionDiagramSegment> modelResult, ref double minX, ref double maxX,
        ref double minY, ref double maxY,
        Func<IResistantResultantTorsor, Torque> getM, LineStyle lineStyle, SeriesCollection series, bool showOnClipboard)
    {
        for (var i = 0; i < modelResult.Count; i++)
        {
            var region = modelResult[i];

            var serie = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = _interactionDiagramColors[i % 5],
                LineStyle = lineStyle,
                Title = $"{LocalizationProvider.Get("Region")} {i + 1}",
                ShowOnClipboard = showOnClipboard,
                ShowInLegend = lineStyle != LineStyle.Dash,
                Graphlegend = $"{LocalizationProvider.Get("Region")} {i + 1}"
            };

            foreach (var p in region.Points)
            {
                var x = DataFormatter.Formater(p.N, EnumDataFormat.KiloNewtonForce)
                    .GetDouble(_infos.UnitSystem);

                var y = DataFormatter.Formater(getM(p), EnumDataFormat.KiloNewtonMeterTorque)
                    .GetDouble(_infos.UnitSystem);

                serie.DataPointValues.Add(new DataPoint(x, y));
                minX = Math.Min(minX, x);
                maxX = Math.Max(maxX, x);
                minY = Math.Min(minY, y);
                maxY = Math.Max(maxY, y);
            }

            series.Add(serie);
        }
    }
}
