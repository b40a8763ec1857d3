/*
 * Supplies the rectangular-section parts of a design graph card: the horizontal range of the
 * section sketch, the strain or stress diagram drawn beside it, and the labels and dimension
 * arrows placed over the sketch. All three are overrides of the base DesignGraphCardViewModel and
 * work only from their arguments, the Infos unit system and the legends inherited from the base.
 * Heights are measured from mid-thickness, so the top face is at +thickness/2 and the bottom face
 * at -thickness/2. The EnumSlsUls argument selects ULS results, plotted as strains in per mille,
 * or SLS results, plotted as stresses. The sign of the design moment selects the positive or
 * negative flexural results.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Results;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator.Rectangular
{
    public abstract class RectangularDesignGraphCardViewModel : DesignGraphCardViewModel, IRectangularDesignGraphCardViewModel
    {
        /// <summary>
        /// Passes every dependency straight to the base and adds no state; the renderers and chart
        /// view models come as separate SLS and ULS instances.
        /// </summary>
        public RectangularDesignGraphCardViewModel(
            IConcreteCalcDetailedResultsViewModel detailedResults,
            IRectangularAsideDrawRenderer asideDrawRendererSls,
            IRectangularAsideDrawRenderer asideDrawRendererUls,
            IGraphWithTableViewModel asideDrawSls,
            IGraphWithTableViewModel asideDrawUls,
            IGraphWithTableViewModel strainChartUls,
            IGraphWithTableViewModel strainChartSls,
            IScageFile scageFile) : base(detailedResults, asideDrawRendererSls, asideDrawRendererUls, asideDrawSls, asideDrawUls, strainChartUls, strainChartSls, scageFile)
        {
        }

        /// <summary>
        /// The sketch spans the section width plus 20%: for a width of 1.00 m this gives -0.60 to
        /// 0.60, which leaves room for the dimension arrows drawn at ±0.55.
        /// </summary>
        protected override double GetAsideDrawXMaxValue(ICalculationParameters calcParameters) => calcParameters.RectangularSectionGeometry.Width.Meters / 2 * 1.2;
        protected override double GetAsideDrawXMinValue(ICalculationParameters calcParameters) => -calcParameters.RectangularSectionGeometry.Width.Meters / 2 * 1.2;

        /// <summary>
        /// Builds one line series that draws both steel levels as horizontal bars and the
        /// compressed concrete zone as a trapezoid, with X as the strain or stress value and Y as
        /// the height in the section. It also writes the X axis title and X range into chartModel,
        /// so chartModel must not be null. Returns an empty series when results is null or any
        /// checked value is NaN.
        /// </summary>
        protected override ISeries? GetStrainsSeries(ISectionResults? results, ICalculationParameters calcParameters, ISectionCalculationParameters? designParameters, IGraphWithTableViewModel? chartModel, EnumSlsUls selectedGraph)
        {
            // The title is set before any early return, so even an empty diagram shows its unit:
            // per mille for ULS, or the MPa unit of the current unit system for SLS.
            chartModel!.GraphXTitle = selectedGraph == EnumSlsUls.Uls ? LocalizationProvider.Get("Strains") + " [‰]" : LocalizationProvider.Get("Stress") + " (" + DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, Infos.UnitSystem) + ")";

            LineSeries res = new(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = LineStyle.Solid,
                StrokeThickness = 2,
                Color = Colors.CornflowerBlue,
            };

            // With no results the series stays empty and the axis range is left as it was.
            if (results == null) return res;

            IRectangularSectionGeometry rectangularGeometry = calcParameters.RectangularSectionGeometry;

            // Bar heights measured from mid-thickness, which requires designParameters to be
            // non-null: for a thickness of 0.30 m, Dtop 0.05 and Dbottom 0.04, the top bars sit at
            // 0.10 and the bottom bars at -0.11.
            double steelTop = (rectangularGeometry.Thickness.Meters / 2) - designParameters!.SteelPositionModule1.Dtop.Meters;
            double steelBottom = (-rectangularGeometry.Thickness.Meters / 2) + designParameters.SteelPositionModule1.Dbottom.Meters;

            // concreteTop and concreteTopLimit hold the Y heights of the two edges of the
            // compressed zone, while concreteBottom and concreteBottomLimit hold the X values
            // plotted at those heights.
            double espSteelTop;
            double espSteelBottom;
            double concreteTop;
            double concreteTopLimit;
            double concreteBottom;
            double concreteBottomLimit;

            if (selectedGraph == EnumSlsUls.Uls)
            {
                // A positive ULS moment uses the positive flexural results, with the compressed
                // zone starting at the top face. Otherwise, including a zero moment, the negative
                // flexural results are used and the zone starts at the bottom face.
                if (designParameters.LoadSection.Uls.MPos.Value > 0)
                {
                    // Strains are multiplied by 1000 to plot in per mille. The top steel value
                    // turns negative only when the section is fully compressed, while the bottom
                    // steel value is always negated.
                    espSteelTop = results.Design.Uls.PositiveFlexural.EpsilonS2 * 1000 * (results.Design.Uls.PositiveFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressed ? -1 : 1);
                    espSteelBottom = -results.Design.Uls.PositiveFlexural.EpsilonS1 * 1000;
                    concreteTop = rectangularGeometry.Thickness.Meters / 2;
                    // The compressed zone ends CompressedConcreteHeightReal below the top face,
                    // e.g. 0.15 - 0.06 = 0.09 for a 0.30 m section.
                    concreteTopLimit = (rectangularGeometry.Thickness.Meters / 2) - results.Design.Uls.PositiveFlexural.CompressedConcreteHeightReal.Meters;

                    concreteBottom = results.Design.Uls.PositiveFlexural.EpsilonConcreteMax * 1000;
                    concreteBottomLimit = results.Design.Uls.PositiveFlexural.EpsilonConcreteMin * 1000;
                }
                else
                {
                    // In the negative case both steel strains are negated together when the
                    // section is partially compressed rectangular or fully compressed, and stay
                    // positive otherwise.
                    espSteelTop = results.Design.Uls.NegativeFlexural.EpsilonS2 * 1000 * (results.Design.Uls.NegativeFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.PartialyCompressedRectangularSection || results.Design.Uls.NegativeFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressed ? -1 : 1);
                    espSteelBottom = results.Design.Uls.NegativeFlexural.EpsilonS1 * 1000 * (results.Design.Uls.NegativeFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.PartialyCompressedRectangularSection || results.Design.Uls.NegativeFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressed ? -1 : 1);
                    concreteTop = -rectangularGeometry.Thickness.Meters / 2;
                    // Mirrors the positive case: the zone starts at the bottom face and reaches up
                    // by the compressed height, e.g. -0.15 + 0.06 = -0.09.
                    concreteTopLimit = (-rectangularGeometry.Thickness.Meters / 2) + results.Design.Uls.NegativeFlexural.CompressedConcreteHeightReal.Meters;

                    concreteBottom = results.Design.Uls.NegativeFlexural.EpsilonConcreteMax * 1000;
                    concreteBottomLimit = results.Design.Uls.NegativeFlexural.EpsilonConcreteMin * 1000;
                }
            }
            else
            {
                if (designParameters.LoadSection.Sls.MPos.Value > 0)
                {
                    // SLS steel values are the steel stresses in MPa divided by AlphaE. The top
                    // value is negated for PcOnTop or FullyCompressed, and the bottom value for
                    // PcOnBottom or FullyCompressed; for example, SigmaS2 = 150 MPa with AlphaE =
                    // 15 and status PcOnTop gives -10.
                    espSteelTop = results.Design.Sls.PositiveFlexural.SigmaS2.Megapascals / results.Design.Sls.PositiveFlexural.AlphaE * (results.Design.Sls.PositiveFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.PcOnTop || results.Design.Sls.PositiveFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.FullyCompressed ? -1 : 1);
                    espSteelBottom = results.Design.Sls.PositiveFlexural.SigmaS1.Megapascals / results.Design.Sls.PositiveFlexural.AlphaE * (results.Design.Sls.PositiveFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.PcOnBottom || results.Design.Sls.PositiveFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.FullyCompressed ? -1 : 1);
                    concreteTop = (rectangularGeometry.Thickness.Meters / 2);
                    // At SLS the zone depth is X, measured down from the top face.
                    concreteTopLimit = (rectangularGeometry.Thickness.Meters / 2) - results.Design.Sls.PositiveFlexural.X.Meters;

                    concreteBottom = results.Design.Sls.PositiveFlexural.SigmaConcreteMax.Megapascals;
                    concreteBottomLimit = results.Design.Sls.PositiveFlexural.SigmaConcreteMin.Megapascals;
                }
                else
                {
                    // For a negative moment, SigmaS1 feeds the top bars and SigmaS2 the bottom
                    // bars, the reverse of the positive case. The sign tests remain tied to
                    // PcOnTop for the top and PcOnBottom for the bottom.
                    espSteelTop = results.Design.Sls.NegativeFlexural.SigmaS1.Megapascals / results.Design.Sls.NegativeFlexural.AlphaE * (results.Design.Sls.NegativeFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.PcOnTop || results.Design.Sls.NegativeFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.FullyCompressed ? -1 : 1);
                    espSteelBottom = results.Design.Sls.NegativeFlexural.SigmaS2.Megapascals / results.Design.Sls.NegativeFlexural.AlphaE * (results.Design.Sls.NegativeFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.PcOnBottom || results.Design.Sls.NegativeFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.FullyCompressed ? -1 : 1);
                    concreteTop = -(rectangularGeometry.Thickness.Meters / 2);
                    // The zone is measured up from the bottom face by X.
                    concreteTopLimit = -(rectangularGeometry.Thickness.Meters / 2) + results.Design.Sls.NegativeFlexural.X.Meters;

                    concreteBottom = results.Design.Sls.NegativeFlexural.SigmaConcreteMax.Megapascals;
                    concreteBottomLimit = results.Design.Sls.NegativeFlexural.SigmaConcreteMin.Megapascals;
                }
            }

            // Any NaN among these inputs leaves the series empty and the axis range untouched,
            // while the title has already been set.
            if (
                double.IsNaN(steelBottom)
                || double.IsNaN(steelTop)
                || double.IsNaN(espSteelBottom)
                || double.IsNaN(espSteelTop)
                || double.IsNaN(concreteTop)
                || double.IsNaN(concreteTopLimit)
                || double.IsNaN(concreteBottom)
            ) return res;

            // Each steel level adds three points: the zero axis at the bar height, the steel value
            // at the same height, and a point with NaN as X that lies between this bar and the
            // next group of points.
            res.DataPointValues.Add(new(0, steelBottom));
            res.DataPointValues.Add(new(espSteelBottom, steelBottom));
            res.DataPointValues.Add(new(double.NaN, steelBottom));

            res.DataPointValues.Add(new(0, steelTop));
            res.DataPointValues.Add(new(espSteelTop, steelTop));
            res.DataPointValues.Add(new(double.NaN, steelTop));

            // The concrete zone is four points: along the compressed face from 0 out to
            // concreteBottom, across to concreteBottomLimit at the inner edge of the zone, then
            // back to 0 there. This gives a trapezoid that is open on the axis side.
            res.DataPointValues.Add(new(0, concreteTop));
            res.DataPointValues.Add(new(concreteBottom, concreteTop));
            res.DataPointValues.Add(new(concreteBottomLimit, concreteTopLimit));
            res.DataPointValues.Add(new(0, concreteTopLimit));

            // The X range spans zero, concreteBottom and both steel values, so the axis always
            // includes 0.
            var xMax = Math.Max(0, Math.Max(Math.Max(concreteBottom, espSteelBottom), espSteelTop));
            var xMin = Math.Min(0, Math.Min(Math.Min(concreteBottom, espSteelBottom), espSteelTop));

            // Both ends are pushed 10% further from zero: xMax 3.5 becomes 3.85 and xMin -10
            // becomes -11. A side that is exactly 0 gets no margin.
            chartModel.GraphXMaxValue = xMax + (0.1 * xMax);
            chartModel.GraphXMinValue = xMin + (0.1 * xMin);

            return res;
        }

        /// <summary>
        /// Builds the labels and dimension arrows over the section sketch: reinforcement areas at
        /// each steel level, the depth to the steel on the right, both covers on the left, and the
        /// two legends at the faces. Returns an empty collection when results is null; otherwise
        /// designParameters must be non-null.
        /// </summary>
        protected override IAnnotationsCollection? GetAsideDrawAnnotations(ISectionResults? results, ICalculationParameters calcParameters, ISectionCalculationParameters? designParameters, EnumSlsUls slsUls)
        {
            AnnotationsCollection res = [];

            if (results != null)
            {
                var designResultsUls = results.Design.Uls;
                var designResultsSls = results.Design.Sls;

                // Areas are in cm², rounded to two decimals and taken from the ULS or SLS design
                // results to match the selected graph. asRight labels the top steel and asLeft the
                // bottom steel.
                double asLeft = slsUls == EnumSlsUls.Uls ? Math.Round(designResultsUls.AsLeft.SquareCentimeters, 2) : Math.Round(designResultsSls.AsLeft.SquareCentimeters, 2);
                double asRight = slsUls == EnumSlsUls.Uls ? Math.Round(designResultsUls.AsRight.SquareCentimeters, 2) : Math.Round(designResultsSls.AsRight.SquareCentimeters, 2);

                var geo = calcParameters.RectangularSectionGeometry;
                // zeroPoint is half the thickness, so +zeroPoint is the top face and -zeroPoint
                // the bottom face.
                double zeroPoint = geo.Thickness.Meters / 2;
                ArrowAnnotation arrow;

                res.Add(new Annotation()
                {
                    Color = Colors.ForestGreen,
                    Fill = Colors.ForestGreen,
                    Y = zeroPoint - designParameters!.SteelPositionModule1.Dtop.Meters,
                    X = 0,
                    Text = $"{asRight} {Providers.DataFormater.SquareCentimeterAreaDataFormater.GetUnit(Infos.UnitSystem)}"
                });
                res.Add(new Annotation()
                {
                    Color = Colors.DarkBlue,
                    Fill = Colors.DarkBlue,
                    Y = -zeroPoint + designParameters!.SteelPositionModule1.Dbottom.Meters,
                    X = 0,
                    Text = $"{asLeft} {Providers.DataFormater.SquareCentimeterAreaDataFormater.GetUnit(Infos.UnitSystem)}"
                });

                // A non-zero negative moment for the selected limit state draws the right-hand
                // arrow from the bottom face up to the top steel. Otherwise the arrow runs from
                // the top face down to the bottom steel. Either way it sits at 0.55 times the
                // width, inside the ±0.6 range of the sketch.
                if (designParameters.LoadSection.Uls.MNeg.KilonewtonMeters != 0 && slsUls == EnumSlsUls.Uls
                    || designParameters.LoadSection.Sls.MNeg.KilonewtonMeters != 0 && slsUls == EnumSlsUls.Sls)
                {
                    arrow = new ArrowAnnotation()
                    {
                        Color = Colors.Black,
                        StartPoint = new(geo.Width.Meters * 1.1 / 2, -zeroPoint),
                        EndPoint = new(geo.Width.Meters * 1.1 / 2, zeroPoint - designParameters!.SteelPositionModule1.Dtop.Meters),
                    };
                    // The label shows thickness minus Dtop, e.g. 0.30 - 0.05 = 0.25, placed at
                    // mid-height beside the arrow.
                    res.Add(new Annotation()
                    {
                        Color = Colors.Black,
                        Fill = Colors.Transparent,
                        Y = 0,
                        X = geo.Width.Meters * 1.1 / 2,
                        TextHorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        TextVerticalAlignment = System.Windows.VerticalAlignment.Top,
                        Text = $"{Math.Round(geo.Thickness.Meters - designParameters!.SteelPositionModule1.Dtop.Meters, 2)} {Providers.DataFormater.MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}"
                    });
                    res.Add(arrow);
                }
                else
                {
                    arrow = new ArrowAnnotation()
                    {
                        Color = Colors.Black,
                        StartPoint = new(geo.Width.Meters * 1.1 / 2, zeroPoint),
                        EndPoint = new(geo.Width.Meters * 1.1 / 2, -zeroPoint + designParameters!.SteelPositionModule1.Dbottom.Meters),
                    };
                    // The label shows thickness minus Dbottom, e.g. 0.30 - 0.04 = 0.26, placed at
                    // mid-height beside the arrow.
                    res.Add(new Annotation()
                    {
                        Color = Colors.Black,
                        Fill = Colors.Transparent,
                        Y = 0,
                        X = geo.Width.Meters * 1.1 / 2,
                        TextHorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        TextVerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                        Text = $"{Math.Round(geo.Thickness.Meters - designParameters!.SteelPositionModule1.Dbottom.Meters, 2)} {Providers.DataFormater.MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}"
                    });
                    res.Add(arrow);
                }

                // The left-hand arrows dimension the top cover Dtop and the bottom cover Dbottom.
                // Each is labelled at the midpoint of its span, with the text right-aligned at
                // -0.55 times the width; a Dtop of 0.05 puts its label at 0.15 - 0.025 = 0.125.
                arrow = new ArrowAnnotation()
                {
                    Color = Colors.Black,
                    StartPoint = new(-geo.Width.Meters * 1.1 / 2, zeroPoint),
                    EndPoint = new(-geo.Width.Meters * 1.1 / 2, zeroPoint - designParameters!.SteelPositionModule1.Dtop.Meters),
                };
                res.Add(new Annotation()
                {
                    Color = Colors.Black,
                    Fill = Colors.Transparent,
                    Y = zeroPoint - designParameters!.SteelPositionModule1.Dtop.Meters / 2,
                    X = -geo.Width.Meters * 1.1 / 2,
                    TextHorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    TextVerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Text = $"{Math.Round(designParameters!.SteelPositionModule1.Dtop.Meters, 2)} {Providers.DataFormater.MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}"
                });
                res.Add(arrow);
                arrow = new ArrowAnnotation()
                {
                    Color = Colors.Black,
                    StartPoint = new(-geo.Width.Meters * 1.1 / 2, -zeroPoint + designParameters!.SteelPositionModule1.Dbottom.Meters),
                    EndPoint = new(-geo.Width.Meters * 1.1 / 2, -zeroPoint),
                };
                res.Add(new Annotation()
                {
                    Color = Colors.Black,
                    Fill = Colors.Transparent,
                    Y = -zeroPoint + designParameters!.SteelPositionModule1.Dbottom.Meters / 2,
                    X = -geo.Width.Meters * 1.1 / 2,
                    TextHorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    TextVerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Text = $"{Math.Round(designParameters!.SteelPositionModule1.Dbottom.Meters, 2)} {Providers.DataFormater.MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}"
                });
                res.Add(arrow);
                // The inherited legends sit on the faces: RightLegend at the top face, beside the
                // asRight steel label, and LeftLegend at the bottom face.
                res.Add(new Annotation()
                {
                    Color = Colors.Black,
                    Fill = Colors.Transparent,
                    Y = geo.Thickness.Meters / 2,
                    X = 0,
                    TextHorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    TextVerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                    Text = RightLegend
                });
                res.Add(new Annotation()
                {
                    Color = Colors.Black,
                    Fill = Colors.Transparent,
                    Y = -geo.Thickness.Meters / 2,
                    X = 0,
                    TextHorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    TextVerticalAlignment = System.Windows.VerticalAlignment.Top,
                    Text = LeftLegend
                });
            }

            // When results is null, the collection is returned with no annotations.
            return res;
        }
    }
}
