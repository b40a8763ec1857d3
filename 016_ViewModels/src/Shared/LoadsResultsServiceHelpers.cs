/*
 * Adds minimum steel-section reference lines to the envelope graphs and records the minima in the
 * result bounds. The circular variant reads its minima from precomputed cage results. The
 * rectangular variant computes them from geometry, materials and steel positions. Each minimum is
 * drawn as a dashed vertical line spanning the depth range zMin to zMax.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using Common;
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using ViewModels.Shared.MinimumSteelSection;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.Shared
{
    public static class LoadsResultsServiceHelpers
    {
        public static void AddCircularAsTransLongMinMax(EnvelopeGraphResult envelopeResult, ICircularCageResults? circularResults, double zMin, double zMax, IProjectInfos infos, ISeriesCollection asLong, ISeriesCollection asTrans)
        {
            // Without circular results, neither the bounds nor the series are changed.
            if (circularResults == null)
                return ;

            double asLongMin = circularResults.MinimalLongitudinalSteelSection.Formater(EnumDataFormat.SquareCentimeterArea).GetDouble(infos.UnitSystem);
            double asTransMin = circularResults.MinimalTransversalSteelSection.Formater(EnumDataFormat.SquareCentimeterArea).GetDouble(infos.UnitSystem);

            // NaN minima leave the bounds untouched, but a series is still added for them below.
            if (!double.IsNaN(asLongMin))
            {
                // A circular section has one longitudinal minimum, and it is stored as the top
                // value; the bottom bound is not set here.
                envelopeResult.Bounds.MinRequiredAsLongTop = asLongMin;
            }

            if (!double.IsNaN(asTransMin))
            {
                envelopeResult.Bounds.MinRequiredAsTrans = asTransMin;
            }

            AddVerticalSeries(asLong, asLongMin, zMin, zMax);
            AddVerticalSeries(asTrans, asTransMin, zMin, zMax);
        }

        public static void AddAsTransLongMinMax(IRectangularSectionGeometry geometry, EnvelopeGraphResult envelopeResult, double zMin, double zMax, SteelDesign ulsSteelDesign, IProjectInfos infos, ConcreteDesign ulsConcreteDesign, UnitsNet.Length dRight, UnitsNet.Length dLeft,
            ISeriesCollection asLong, ISeriesCollection asTrans)
        {
            // The left cover distance is passed as the bottom position and the right one as the
            // top position.
            DesignRectangularSectionMinimumSteelSection steelDesigner = new(geometry, ulsConcreteDesign, ulsSteelDesign, new SteelPositions() { Dbottom = dLeft, Dtop = dRight});
            var minimumSteelSection = steelDesigner.Calculate();

            // The top minimum is negated so it appears on the left side of the axis, like an
            // inverted diagram. For example, a top minimum of 4 is stored and drawn at -4.
            double asLongMinTop = - (minimumSteelSection.AsLongitudinalMinimumTop.Formater(EnumDataFormat.SquareCentimeterArea).GetDouble(infos.UnitSystem));
            double asLongMinBottom = minimumSteelSection.AsLongitudinalMinimumBottom.Formater(EnumDataFormat.SquareCentimeterArea).GetDouble(infos.UnitSystem);
            double asTransMin = minimumSteelSection.AsTransversalMinimum.Formater(EnumDataFormat.SquareCentimeterArea).GetDouble(infos.UnitSystem);

            if (!double.IsNaN(asLongMinTop))
            {
                envelopeResult.Bounds.MinRequiredAsLongTop = asLongMinTop;
            }

            if (!double.IsNaN(asLongMinBottom))
            {
                envelopeResult.Bounds.MinRequiredAsLongBottom = asLongMinBottom;
            }

            if (!double.IsNaN(asTransMin))
            {
                envelopeResult.Bounds.MinRequiredAsTrans = asTransMin;
            }

            // The top and bottom longitudinal lines go into the same asLong collection, giving two
            // vertical lines there.
            AddVerticalSeries(asLong, asLongMinTop, zMin, zMax);
            AddVerticalSeries(asLong, asLongMinBottom, zMin, zMax);
            AddVerticalSeries(asTrans, asTransMin, zMin, zMax);
        }

        private static void AddVerticalSeries(ISeriesCollection collection, double value, double zMin, double zMax)
        {
            ISeries series = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                LineStyle = LineStyle.Dash,
                Color = Colors.Black,
                ShowInTable =  false,
                Graphlegend = LocalizationProvider.Get("ASMin") ?? "",
                ShowInLegend = true,
            };
            // Two points with the same area and the depth extremes form a vertical line. The
            // series is excluded from the table and only drawn.
            series.DataPointValues.Add(new DataPoint(value, zMin));
            series.DataPointValues.Add(new DataPoint(value, zMax));
            collection.Add(series);
        }

        /// <summary>
        /// Positive or negative infinity becomes NaN; every other value, NaN included, is returned
        /// unchanged.
        /// </summary>
        public static double SecuriseInfinity(double value)
        {
            if (double.IsInfinity(value))
            {
                return double.NaN;
            }
            return value;
        }
    }
}
