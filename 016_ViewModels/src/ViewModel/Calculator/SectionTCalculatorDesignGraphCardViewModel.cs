/*
 * Builds the calculator's chart content for a T-section: labelled annotations for the side drawing
 * of the section, and a line series for the strain diagram (ULS) or stress diagram (SLS). The base
 * card calls these overrides with the section results, the global calculation parameters and the
 * per-section design parameters, and chooses SLS or ULS through EnumSlsUls. Both drawings put y =
 * 0 at mid-height, so the top face is at +H/2 and the bottom face at -H/2. Steel layers sit Dtop
 * below the top face and Dbottom above the bottom face. Data changes are broadcast as a
 * DataChangedCalculatorMessage.
 */
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Results;
using ViewModels.ViewModel.Shared;
using DataPoint = OxyPlot.DataPoint;
using LineStyle = OxyPlot.LineStyle;

namespace ViewModels.ViewModel.Calculator
{
    public class SectionTCalculatorDesignGraphCardViewModel(IConcreteCalcDetailedResultsViewModel detailedResults, ISectionTAsideDrawRenderer asideDrawRendererSls, ISectionTAsideDrawRenderer asideDrawRendererUls, IGraphWithTableViewModel asideDrawSls, IGraphWithTableViewModel asideDrawUls, IGraphWithTableViewModel strainChartUls, IGraphWithTableViewModel strainChartSls, IScageFile scageFile) :
        DesignGraphCardViewModel(detailedResults, asideDrawRendererSls, asideDrawRendererUls, asideDrawSls, asideDrawUls, strainChartUls, strainChartSls, scageFile), ISectionTCalculatorDesignGraphCardViewModel
    {

        #region Properties
        /// <summary>
        /// The getter always returns true and the setter discards the value, so a binding cannot
        /// switch the SLS graphs off in the calculator.
        /// </summary>
        public override bool EnableSlsGraphs
        {
            get
            {
                return true;
            }

            set
            {
                // On laisse toujours actif 
            }
        } 

        /// <summary>
        /// Same rule as EnableSlsGraphs, applied to the ULS graphs.
        /// </summary>
        public override bool EnableUlsGraphs
        {
            get
            {
                return true;
            }

            set
            {
                // On laisse toujours actif 
            }
        }

        /// <summary>
        /// The left legend labels the bottom face and the right legend the top face. Both fall back
        /// to an empty string when no translation is found, and GetAsideDrawAnnotations reuses them
        /// as the face labels at -H/2 and +H/2.
        /// </summary>
        public override string LeftLegend => LocalizationProvider.Get("Bottom") ?? "";
        
        public override string RightLegend => LocalizationProvider.Get("Top") ?? ""; 
        #endregion

        #region Methods
        #region Abstract Methods
        protected override bool IsCalculator => true;
        
        /// <summary>
        /// The axis extent is half the flange width Bt scaled by 1.9, and the min value mirrors it.
        /// For Bt = 0.40 m the axis runs from -0.38 to 0.38, which keeps the dimension arrows drawn
        /// at ±0.22 inside the view.
        /// </summary>
        protected override double GetAsideDrawXMaxValue(ICalculationParameters calcParameters)
        {
            return calcParameters.TSectionGeometry.Bt.Meters / 2 * 1.9;
        }

        protected override double GetAsideDrawXMinValue(ICalculationParameters calcParameters)
        {
            return -calcParameters.TSectionGeometry.Bt.Meters / 2 * 1.9;
        }

        /// <summary>
        /// Returns an empty collection when there are no results. Otherwise it labels the top and
        /// bottom steel areas in cm², rounded to two decimals. The areas come from the SLS or ULS
        /// design as requested, with AsRight shown at the top steel and AsLeft at the bottom steel.
        /// </summary>
        protected override IAnnotationsCollection GetAsideDrawAnnotations(ISectionResults? results, ICalculationParameters calcParameters, ISectionCalculationParameters designParameters, EnumSlsUls slsUls)
        {
            var vm = new AnnotationsCollection();
            if (results != null)
            {
                var design = results.Design.Uls;
                var designSls = results.Design.Sls;
                double dtop = Math.Round((slsUls == EnumSlsUls.Sls ? designSls.AsRight : design.AsRight).SquareCentimeters, 2);
                double dbottom = Math.Round((slsUls == EnumSlsUls.Sls ? designSls.AsLeft : design.AsLeft).SquareCentimeters, 2);
                ITSectionGeometry tsection = calcParameters.TSectionGeometry;
                // FORCE SECTION PAR RAPPORT AU CENTRE DE LA PIECE
                double y = tsection.H.Meters / 2 ;
                // Section beton Comp # Section acier
                vm.Add(new Annotation { Color = Colors.ForestGreen, Fill = Colors.ForestGreen, Y = y - designParameters.SteelPositionModule1.Dtop.Meters, X = 0, Text = dtop + " " + SquareCentimeterAreaDataFormater.GetUnit(Infos.UnitSystem) });
                vm.Add(new Annotation { Color = Colors.DarkBlue, Fill = Colors.DarkBlue, Y = -y + designParameters.SteelPositionModule1.Dbottom.Meters, X = 0, Text = dbottom + " " + SquareCentimeterAreaDataFormater.GetUnit(Infos.UnitSystem) });
                // Compression √

                if (designParameters.LoadSection.Uls.MNeg.KilonewtonMeters != 0 && slsUls == EnumSlsUls.Uls
                    || designParameters.LoadSection.Sls.MNeg.KilonewtonMeters != 0 && slsUls == EnumSlsUls.Sls)
                {
                    // The right-hand arrow at x = 0.55·Bt depends on the moment for the selected
                    // state. With a non-zero negative moment it runs from the bottom face up to
                    // the top steel and shows H - Dtop. Otherwise it runs from the top face down
                    // to the bottom steel and shows H - Dbottom. For H = 0.50 m and Dtop = 0.05 m
                    // the first label reads 0.45.
                    var arrow = new ArrowAnnotation { Color = Colors.Black, StartPoint = new (tsection.Bt.Meters * 1.1 / 2 , -y), EndPoint = new (tsection.Bt.Meters * 1.1 / 2, y - designParameters.SteelPositionModule1.Dtop.Meters) };
                    vm.Add(new Annotation { Color = Colors.Black, Fill = Colors.Transparent, Y = 0, X = tsection.Bt.Meters * 1.1 / 2, TextHorizontalAlignment = HorizontalAlignment.Left, TextVerticalAlignment = VerticalAlignment.Top, Text = $"{Math.Round(tsection.H.Meters - designParameters.SteelPositionModule1.Dtop.Meters, 2)} {MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}" });
                    vm.Add(arrow);

                }
                else
                {
                    var arrow = new ArrowAnnotation { Color = Colors.Black, StartPoint = new(tsection.Bt.Meters * 1.1 / 2, y), EndPoint = new(tsection.Bt.Meters * 1.1 / 2, -y + designParameters.SteelPositionModule1.Dbottom.Meters) };
                    vm.Add(new Annotation { Color = Colors.Black, Fill = Colors.Transparent, Y = 0, X = tsection.Bt.Meters * 1.1 / 2, TextHorizontalAlignment = HorizontalAlignment.Left, TextVerticalAlignment = VerticalAlignment.Bottom, Text = $"{Math.Round(tsection.H.Meters - designParameters.SteelPositionModule1.Dbottom.Meters, 2)} {MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}" });
                    vm.Add(arrow);
                }

                // Tension
                {
                    // On the left at x = -0.55·Bt, two arrows are always drawn, whatever the
                    // moment sign. They show Dtop from the top face and Dbottom from the bottom
                    // face, each labelled at its midpoint.
                    var arrow = new ArrowAnnotation { Color = Colors.Black, StartPoint = new(-tsection.Bt.Meters * 1.1 / 2, y), EndPoint = new(-tsection.Bt.Meters * 1.1 / 2, y - designParameters.SteelPositionModule1.Dtop.Meters) };
                    vm.Add(new Annotation { Color = Colors.Black, Fill = Colors.Transparent, Y = y - designParameters.SteelPositionModule1.Dtop.Meters / 2, X = -tsection.Bt.Meters * 1.1 / 2, TextHorizontalAlignment = HorizontalAlignment.Right, TextVerticalAlignment = VerticalAlignment.Center, Text = $"{Math.Round(designParameters.SteelPositionModule1.Dtop.Meters, 2)} {MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}" });
                    vm.Add(arrow);
                }
                {
                    var arrow = new ArrowAnnotation { Color = Colors.Black, StartPoint = new(-tsection.Bt.Meters * 1.1 / 2, -y + designParameters.SteelPositionModule1.Dbottom.Meters), EndPoint = new(-tsection.Bt.Meters * 1.1 / 2, -y) };
                    vm.Add(new Annotation { Color = Colors.Black, Fill = Colors.Transparent, Y = -y + designParameters.SteelPositionModule1.Dbottom.Meters / 2, X = -tsection.Bt.Meters * 1.1 / 2, TextHorizontalAlignment = HorizontalAlignment.Right, TextVerticalAlignment = VerticalAlignment.Center, Text = $"{Math.Round(designParameters.SteelPositionModule1.Dbottom.Meters, 2)} {MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}" });
                    vm.Add(arrow);
                }

                // Flèche hauteur
                vm.Add(new Annotation { Color = Colors.Black, Fill = Colors.Transparent, Y = tsection.H.Meters / 2, X = 0, TextHorizontalAlignment = HorizontalAlignment.Center, TextVerticalAlignment = VerticalAlignment.Bottom, Text = RightLegend });
                vm.Add(new Annotation { Color = Colors.Black, Fill = Colors.Transparent, Y = -tsection.H.Meters / 2, X = 0, TextHorizontalAlignment = HorizontalAlignment.Center, TextVerticalAlignment = VerticalAlignment.Top, Text = LeftLegend });
  
            }

            return vm;
        }

        /// <summary>
        /// Builds one series for the selected state: ULS plots strains in per mille and SLS plots
        /// stresses in MPa, and the X-axis title is set to match. Values come from the
        /// positive-flexure results when the positive design moment is above zero, and from the
        /// negative-flexure results otherwise. The series is returned without points when there are
        /// no results yet or when a needed value is NaN.
        /// </summary>
        protected override ISeries GetStrainsSeries(ISectionResults? results, ICalculationParameters calcParameters, ISectionCalculationParameters designParameters, IGraphWithTableViewModel chartModel, EnumSlsUls selectedGraph)
        {
            chartModel.GraphXTitle = selectedGraph == EnumSlsUls.Uls ? LocalizationProvider.Get("Strains") + " [‰]" : LocalizationProvider.Get("Stress") + " (" + DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, Infos.UnitSystem) + ")";
            var series = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = LineStyle.Solid,
                StrokeThickness = 2d,
                Color = Colors.CornflowerBlue
            };
            if (results == null) return series; // scenario où l'onglet de dessin est "résultat" mais qu'on doit afficher la fiche de calcul (pas encore calculé)

            ITSectionGeometry tSection = calcParameters.TSectionGeometry;
            // up and down are the heights of the top and bottom steel layers measured from
            // mid-height. For H = 0.50 m, Dtop = 0.05 m and Dbottom = 0.04 m they are 0.20 and
            // -0.21.
            double up = ( tSection.H.Meters / 2 - designParameters.SteelPositionModule1.Dtop.Meters);
            double down = (-tSection.H.Meters / 2 + designParameters.SteelPositionModule1.Dbottom.Meters);
            double steelValue1, steelValue2, concreteMax, concreteMin, concreteCenter, concreteFader;
            if (selectedGraph == EnumSlsUls.Uls)
            {
                if (designParameters.LoadSection.Uls.MPos.Value > 0)
                {
                    // Strains are multiplied by 1000 to give per mille. The factor of -1 for the
                    // listed bending statuses flips the sign of a steel value, so its bar is drawn
                    // on the other side of the zero axis.
                    steelValue2 = results.Design.Uls.PositiveFlexural.EpsilonS2 * 1000 * ((results.Design.Uls.PositiveFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.CompressedDoublyReinforcedSymmetricalFlexure) ? -1 : 1);
                    steelValue1 = -results.Design.Uls.PositiveFlexural.EpsilonS1 * 1000;
                    // Under a positive moment the concrete block starts at the top face and ends
                    // at the compressed height below it. For H = 0.50 m and a compressed height of
                    // 0.12 m it spans 0.25 down to 0.13.
                    concreteCenter = tSection.H.Meters / 2;
                    concreteFader = tSection.H.Meters / 2 - results.Design.Uls.PositiveFlexural.CompressedConcreteHeightReal.Meters;
                    concreteMax = results.Design.Uls.PositiveFlexural.EpsilonConcreteMax * 1000;
                    concreteMin = results.Design.Uls.PositiveFlexural.EpsilonConcreteMin * 1000;
                }
                else
                {
                    steelValue2 = results.Design.Uls.NegativeFlexural.EpsilonS2 * 1000 * ((results.Design.Uls.NegativeFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.PcOnBottom || results.Design.Uls.NegativeFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.CompressedDoublyReinforcedSymmetricalFlexure) ? -1 : 1);
                    steelValue1 = results.Design.Uls.NegativeFlexural.EpsilonS1 * 1000 * ((results.Design.Uls.NegativeFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.PcOnBottom || results.Design.Uls.NegativeFlexural.CompoundBendingStatus == EnumCompoundBendingStatus.CompressedDoublyReinforcedSymmetricalFlexure) ? -1 : 1);
                    // Under a negative moment the block starts at the bottom face and rises by the
                    // compressed height, so the same numbers give -0.25 up to -0.13.
                    concreteCenter = -tSection.H.Meters / 2;
                    concreteFader = -tSection.H.Meters / 2 + results.Design.Uls.NegativeFlexural.CompressedConcreteHeightReal.Meters;
                    concreteMax = results.Design.Uls.NegativeFlexural.EpsilonConcreteMax * 1000;
                    concreteMin = results.Design.Uls.NegativeFlexural.EpsilonConcreteMin * 1000;
                }
            }
            else // SLS
            {
                if (designParameters.LoadSection.Sls.MPos.Value > 0)
                {
                    // SLS steel values divide the steel stress by AlphaE before plotting. For 280
                    // MPa and AlphaE = 15 the plotted value is about 18.7.
                    steelValue2 = results.Design.Sls.PositiveFlexural.SigmaS2.Megapascals / results.Design.Sls.PositiveFlexural.AlphaE * ((results.Design.Sls.PositiveFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.PcOnTop || results.Design.Sls.PositiveFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.FullyCompressed) ? -1 : 1);
                    steelValue1 = results.Design.Sls.PositiveFlexural.SigmaS1.Megapascals / results.Design.Sls.PositiveFlexural.AlphaE * ((results.Design.Sls.PositiveFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.PcOnBottom || results.Design.Sls.PositiveFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.FullyCompressed) ? -1 : 1);
                    concreteCenter = tSection.H.Meters / 2;
                    // In SLS the compressed depth X sets where the concrete block ends, in the
                    // same way as the ULS compressed height.
                    concreteFader = tSection.H.Meters / 2 - results.Design.Sls.PositiveFlexural.X.Meters;
                    concreteMax = results.Design.Sls.PositiveFlexural.SigmaConcreteMax.Megapascals;
                    concreteMin = results.Design.Sls.PositiveFlexural.SigmaConcreteMin.Megapascals;
                }
                else
                {
                    steelValue2 = results.Design.Sls.NegativeFlexural.SigmaS1.Megapascals / results.Design.Sls.NegativeFlexural.AlphaE * ((results.Design.Sls.NegativeFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.PcOnTop || results.Design.Sls.NegativeFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.FullyCompressed) ? -1 : 1);
                    steelValue1 = results.Design.Sls.NegativeFlexural.SigmaS2.Megapascals / results.Design.Sls.NegativeFlexural.AlphaE * ((results.Design.Sls.NegativeFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.PcOnBottom || results.Design.Sls.NegativeFlexural.FlexuralSectionStatus == EnumCompoundBendingStatus.FullyCompressed) ? -1 : 1);
                    concreteCenter = -tSection.H.Meters / 2;
                    concreteFader = -tSection.H.Meters / 2 + results.Design.Sls.NegativeFlexural.X.Meters;
                    concreteMax = results.Design.Sls.NegativeFlexural.SigmaConcreteMax.Megapascals;
                    concreteMin = results.Design.Sls.NegativeFlexural.SigmaConcreteMin.Megapascals;
                }
            }

            // A NaN among these values means the diagram cannot be placed, so the series is
            // returned with no points.
            if (double.IsNaN(down) || double.IsNaN(up) || double.IsNaN(steelValue1) || double.IsNaN(steelValue2) || double.IsNaN(concreteCenter) || double.IsNaN(concreteFader) || double.IsNaN(concreteMax))
                return series;

            // The points form three pieces. Each steel height gets a horizontal bar from zero to
            // its value. The concrete part runs from zero at concreteCenter out to concreteMax,
            // then to concreteMin at concreteFader, and back to zero. The NaN points sit between
            // the pieces to keep them apart.
            series.DataPointValues.Add(new DataPoint(0, down));
            series.DataPointValues.Add(new DataPoint(steelValue1, down));
            series.DataPointValues.Add(new DataPoint(double.NaN, down));
            series.DataPointValues.Add(new DataPoint(0, up));
            series.DataPointValues.Add(new DataPoint(steelValue2, up));
            series.DataPointValues.Add(new DataPoint(double.NaN, up));
            series.DataPointValues.Add(new DataPoint(0, concreteCenter));
            series.DataPointValues.Add(new DataPoint(concreteMax, concreteCenter));
            series.DataPointValues.Add(new DataPoint(concreteMin, concreteFader));
            series.DataPointValues.Add(new DataPoint(0, concreteFader));
            // Axis limits always include zero plus the largest and smallest of concreteMax and the
            // two steel values, and are then widened by 10%. For values 3.5, -10 and 2 the axis
            // runs from -11 to 3.85.
            double delta = Math.Max(0, Math.Max(Math.Max(concreteMax, steelValue1), steelValue2));
            double deltaM = Math.Min(0, Math.Min(Math.Min(concreteMax, steelValue1), steelValue2));
            chartModel.GraphXMaxValue = delta + 0.1 * delta;
            chartModel.GraphXMinValue = deltaM + 0.1 * deltaM;
            return series;
        }



        /// <summary>
        /// Only broadcasts the message; listeners of DataChangedCalculatorMessage decide what to
        /// refresh.
        /// </summary>
        public override void Notify()
        {
            Messenger.Send(new DataChangedCalculatorMessage());

        }
        #endregion
        #endregion
    }
}
