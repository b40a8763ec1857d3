/*
 * Draws the SLS stress diagram of one circular load section result, with stress on X against level
 * on Y. Steel is a horizontal line from the homogenized steel stress back to zero at the steel
 * level. Concrete is a closed triangle through the concrete stress, zero and the lower stress. Two
 * dashed vertical lines mark the steel and concrete allowable stresses down to level zero. The
 * bounds are computed from these values and padded unevenly, and four labelled annotations are
 * added before rendering.
 */
using System.Threading.Tasks;
using System.Windows.Media;
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.ObjectModel;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using ViewModels.Shared;
using System.Linq;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace ViewModels.ViewModel.Charts;

public class StressDiagramChartHelper
{
    private readonly IProjectInfos _infos;
    public StressDiagramChartHelper(IProjectInfos infos)
    {
        _infos = infos;
    }

    /// <summary>
    /// wallMaterial is read only for the concrete limit, and slsSituation picks which of its two
    /// allowed stresses is used.
    /// </summary>
    public async Task UpdateStressDiagramAsync(IGraphWithTableViewModel chartVm, ICircularLoadSectionResult loadSectionResult,IWallMaterial wallMaterial,EnumSlsSituation slsSituation)
    {
        var unitStress = DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, _infos.UnitSystem);
        var unitLevel = DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, _infos.UnitSystem);

        chartVm.GraphXTitle = LocalizationProvider.Get("Stress") + " [" + unitStress + "]";
        chartVm.GraphYTitle = LocalizationProvider.Get("Level") + " [" + unitLevel + "]";
        chartVm.ShowMinMaxOnGraph = false;
        chartVm.XUnit = unitStress;
        chartVm.YUnit = unitLevel;

        var series = new SeriesCollection();
        // With no result, the graph is reset after the axis titles and units have already been
        // assigned.
        if (loadSectionResult == null)
        {
            await ChartHelper.ResetGraphAsync(chartVm);
            return;
        }

        // These starting extremes are not accumulated; the Y and X bound calculations below
        // overwrite them directly.
        var minX = double.MaxValue;
        var maxX = double.MinValue;
        var minY = double.MaxValue;
        var maxY = double.MinValue;

        //Steel
        LineSeries serieSteel = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = Color.FromRgb(3, 67, 223),
            LineStyle = LineStyle.Solid,
            Title = LocalizationProvider.Get("Stress")??"",
            ShowInLegend = true,
            Graphlegend = LocalizationProvider.Get("Stress")??""
        };

        // Steel is a single horizontal segment from the homogenized stress to zero stress at the
        // steel level.
        var sigmaS = DataFormatter.Formater(loadSectionResult.SlsCircularResults.SteelHomogenizedStress,
            EnumDataFormat.MegaPascalPressure).GetDouble(_infos.UnitSystem);

        var y = DataFormatter.Formater(loadSectionResult.SlsCircularResults.SteelStressPosition,
            EnumDataFormat.MeterLength).GetDouble(_infos.UnitSystem);

        serieSteel.DataPointValues.Add(new DataPoint(sigmaS, y));
        serieSteel.DataPointValues.Add(new DataPoint(0, y));
        // Concrete serie

        LineSeries serieConcrete = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 2,
            Color = Color.FromRgb(229, 0, 0),
            LineStyle = LineStyle.Solid,
            Title = LocalizationProvider.Get("Stress")??"",
            ShowInLegend = true,
            Graphlegend = LocalizationProvider.Get("Stress")??""
        };

        // The concrete series closes back on its first point to form a triangle: (σc, yc) → (0,
        // yc) → (σc_inf, yLower) → (σc, yc).
        var sigmaC = DataFormatter.Formater(loadSectionResult.SlsCircularResults.ConcreteStress,
            EnumDataFormat.MegaPascalPressure).GetDouble(_infos.UnitSystem);

        var yConcrete = DataFormatter.Formater(loadSectionResult.SlsCircularResults.ConcreteStressPosition,
            EnumDataFormat.MeterLength).GetDouble(_infos.UnitSystem);

        var sigmaC_inf = DataFormatter.Formater(loadSectionResult.SlsCircularResults.LowerStress,
            EnumDataFormat.MegaPascalPressure).GetDouble(_infos.UnitSystem);

        var yConcreteLower = DataFormatter.Formater(loadSectionResult.SlsCircularResults.LowerStressLevel,
            EnumDataFormat.MeterLength).GetDouble(_infos.UnitSystem);

        serieConcrete.DataPointValues.Add(new DataPoint(sigmaC, yConcrete));
        serieConcrete.DataPointValues.Add(new DataPoint(0, yConcrete));
        serieConcrete.DataPointValues.Add(new DataPoint(sigmaC_inf, yConcreteLower));
        serieConcrete.DataPointValues.Add(new DataPoint(sigmaC, yConcrete));

        // The Y bounds come from the steel level and the two concrete levels only.
        minY = Math.Min(y, yConcrete);
        minY = Math.Min(minY, yConcreteLower);
        maxY = Math.Max(y, yConcrete);
        maxY = Math.Max(maxY, yConcreteLower);

        // Limit
        LineSeries serieLimit = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 1,
            Color = Colors.Black,
            LineStyle = LineStyle.Dash,
            Title = LocalizationProvider.Get("StressLimit")??"",
            ShowInLegend = true,
            Graphlegend = LocalizationProvider.Get("StressLimit")??""
        };

        // Two steel limits are read: the homogenized one positions the dashed line, while the
        // plain allowable stress appears only in its label.
        var sigmaS_homogenized = DataFormatter.Formater(loadSectionResult.SlsCircularResults.SteelHomogenizedAllowableStress,
            EnumDataFormat.MegaPascalPressure).GetDouble(_infos.UnitSystem);

        var sigmaS_limit = DataFormatter.Formater(loadSectionResult.SlsCircularResults.SteelAllowableStress,
        EnumDataFormat.MegaPascalPressure).GetDouble(_infos.UnitSystem);

        // The steel limit line runs vertically at the homogenized allowable stress, from the
        // lowest plotted level down to level zero.
        var yLimitSteel = minY;
        var yLimitSteelMin = 0;
        serieLimit.DataPointValues.Add(new DataPoint(sigmaS_homogenized, yLimitSteel));
        serieLimit.DataPointValues.Add(new DataPoint(sigmaS_homogenized, yLimitSteelMin));

        //Limit Concrete
        LineSeries serieLimitConcrete = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
        {
            DataPointValues = new ObservableCollection<DataPoint>(),
            StrokeThickness = 1,
            Color = Colors.Black,
            LineStyle = LineStyle.Dash,
            Title = LocalizationProvider.Get("StressLimit")??"",
            ShowInLegend = false,
            Graphlegend = LocalizationProvider.Get("StressLimit")??""
        };

        // The frequent allowed stress is used for Frequent and the quasi-permanent one for any
        // other situation. The line runs from the highest plotted level down to zero and is hidden
        // from the legend, so only one StressLimit entry appears.
        var sigmaC_limit = slsSituation == EnumSlsSituation.Frequent ? DataFormatter.Formater(wallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value,
            EnumDataFormat.MegaPascalPressure).GetDouble(_infos.UnitSystem) : DataFormatter.Formater(wallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value,
            EnumDataFormat.MegaPascalPressure).GetDouble(_infos.UnitSystem);

 
        var yLimitConcrete = maxY;
        var yLimitConcreteMin = 0;
        serieLimitConcrete.DataPointValues.Add(new DataPoint(sigmaC_limit, yLimitConcrete));
        serieLimitConcrete.DataPointValues.Add(new DataPoint(sigmaC_limit, yLimitConcreteMin));

        // The X bounds cover the steel, concrete and lower stresses and both drawn limits; the
        // non-homogenized allowable steel stress is not included.
        minX = Math.Min(sigmaS, sigmaC);
        minX = Math.Min(minX, sigmaC_inf);
        minX = Math.Min(minX, sigmaS_homogenized);
        minX = Math.Min(minX, sigmaC_limit);

        maxX = Math.Max(sigmaS, sigmaC);
        maxX = Math.Max(maxX, sigmaC_inf);
        maxX = Math.Max(maxX, sigmaS_homogenized);
        maxX = Math.Max(maxX, sigmaC_limit);

        // Padding is 40% of the X span on the right, 5% on the left, 20% of the Y span on top and
        // 15% below. For example, stresses from -2 to 20 give a span of 22, so X runs from -3.1 to
        // 28.8.
        chartVm.GraphXMaxValue = maxX + 0.4 * (maxX - minX);
        chartVm.GraphXMinValue = minX - 0.05 * (maxX - minX);
        chartVm.GraphYMaxValue = maxY + 0.2 * (maxY - minY);
        chartVm.GraphYMinValue = minY - 0.15 * (maxY - minY);
        

        // Series order is steel, concrete, steel limit, then concrete limit.
        series.Add(serieSteel);
        series.Add(serieConcrete);
        series.Add(serieLimit);
        series.Add(serieLimitConcrete);

        chartVm.SeriesCollection = series;

        var annotations = new AnnotationsCollection();

        // The steel label prints SteelStress while its marker sits at the homogenized stress
        // sigmaS, so the printed value and the marker's X position can differ.
        var sigmaS_text = DataFormatter.Formater(loadSectionResult.SlsCircularResults.SteelStress,
            EnumDataFormat.MegaPascalPressure).GetDouble(_infos.UnitSystem);

        annotations.Add(new Annotation
        {
            Color = Colors.Black,
            Fill = Color.FromRgb(3, 67, 223),
            Text = $"{"σs"} = {sigmaS_text:F2} {unitStress}",
            X = sigmaS,
            Y = y,
            TextHorizontalAlignment = HorizontalAlignment.Left,
            TextVerticalAlignment = VerticalAlignment.Top
        });

        // The concrete label prints, to two decimals, the same converted value at which it is
        // placed.
        annotations.Add(new Annotation
        {
            Color = Colors.Black,
            Fill = Color.FromRgb(229, 0, 0),
            Text = $"{"σc"} = {sigmaC:F2} {unitStress}",
            X = sigmaC,
            Y = yConcrete,
            TextHorizontalAlignment = HorizontalAlignment.Left,
            TextVerticalAlignment = VerticalAlignment.Top
        });

        // The steel limit label sits at level zero on the homogenized limit line but prints the
        // non-homogenized allowable stress.
        annotations.Add(new Annotation
        {
            Color = Colors.Black,
            Fill = Colors.Transparent,
            Text = $"{"σs, lim"} = {sigmaS_limit:F2} {unitStress}",
            X= sigmaS_homogenized,
            Y= yLimitSteelMin,
            TextHorizontalAlignment = HorizontalAlignment.Left,
            TextVerticalAlignment =  VerticalAlignment.Top
        });

        // The concrete limit label is centered on its line at level zero, unlike the other three,
        // which are left-aligned.
        annotations.Add(new Annotation
        {
            Color = Colors.Black,
            Fill = Colors.Transparent,
            Text = $"{"σc, lim"} = {sigmaC_limit:F2} {unitStress}",
            X = sigmaC_limit,
            Y = yLimitConcreteMin,
            TextHorizontalAlignment = HorizontalAlignment.Center,
            TextVerticalAlignment = VerticalAlignment.Top
        });

       // Annotations are assigned after the series and before Render, so one redraw uses both.
       chartVm.AnnotationsCollection = annotations;
       chartVm.Render();
    }
}
