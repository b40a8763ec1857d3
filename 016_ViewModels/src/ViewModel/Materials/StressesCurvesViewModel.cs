/*
 * Builds the concrete and steel stress–strain charts for a wall material and marks chosen strains
 * on them with labelled points. SetDatas stores the material and builds design objects from it.
 * Refresh rebuilds those objects with the Transient partial factors, fills both injected graph
 * view models with series and axis settings, and renders them. AddSteelAnnotation and
 * AddConcreteAnnotation evaluate the same curve formulas at given strains to place their labels.
 * Strains are plotted in per mille, meaning raw strain times 1000. Stresses are converted through
 * the project's unit system for the MegaPascalPressure format before any arithmetic.
 */
#nullable disable
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using SydeNo;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using UnitsNet;
using ViewModels.Shared;
using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Charts;

namespace ViewModels.ViewModel.Materials
{
    public class StressesCurvesViewModel : CardViewModel, IStressesCurvesViewModel
    {
        /// <summary>
        /// Per-class constants for the top of the inclined steel branch. Each steel series and
        /// CalculateSigmaSteelAt takes Min(SteelMax, SteelCoef1 + SteelCoef2 * Es) for the class.
        /// The lookup is by the design's Class, so a class missing from any of these three tables
        /// throws KeyNotFoundException.
        /// </summary>
        private static readonly IDictionary<Enum, Pressure> SteelCoef1 = new Dictionary<Enum, Pressure>
        {
            { EnumSteelClass.A, Pressure.FromMegapascals(432.71) },
            { EnumSteelClass.B, Pressure.FromMegapascals(433.2) },
            { EnumSteelClass.C, Pressure.FromMegapascals(432.84) }
        };

        private static readonly IDictionary<Enum, Pressure> SteelCoef2 = new Dictionary<Enum, Pressure>
        {
            { EnumSteelClass.A, Pressure.FromMegapascals(952.38) },
            { EnumSteelClass.B, Pressure.FromMegapascals(727.27) },
            { EnumSteelClass.C, Pressure.FromMegapascals(895.52) },
        };

        private static readonly IDictionary<Enum, Pressure> SteelMax = new Dictionary<Enum, Pressure>
        {
            { EnumSteelClass.A, Pressure.FromMegapascals(454) },
            { EnumSteelClass.B, Pressure.FromMegapascals(466) },
            { EnumSteelClass.C, Pressure.FromMegapascals(493) },
        };

        /// <summary>
        /// Set by SetDatas. InitMaterialsProperties, AddSteelAnnotation and the series builders
        /// read it without a null check on the material itself.
        /// </summary>
        private IWallMaterial _wallMaterial;
        /// <summary>
        /// Rebuilt by InitMaterialsProperties with Transient factors and by AddSteelAnnotation with
        /// the requested situation's factors. Whichever ran last is what the steel series and
        /// CalculateSigmaSteelAt see.
        /// </summary>
        private ISteelDesign? _steelDesign;
        /// <summary>
        /// Built only in InitMaterialsProperties and stays null until the material has concrete,
        /// concrete design parameters and steel.
        /// </summary>
        private IConcreteDesign? _concreteDesign;

        /// <summary>
        /// The two graphs belong to this instance for its lifetime; only series, titles and
        /// annotations on them are changed afterwards.
        /// </summary>
        public StressesCurvesViewModel(
            IGraphWithTableViewModel concreteCurve,
            IGraphWithTableViewModel steelCurve,
            IScageFile scageFile) : base(scageFile)
        {
            ConcreteCurve = concreteCurve;
            SteelCurve = steelCurve;
            // Both charts show curves only, so table population is switched off once here.
            ConcreteCurve.PopulateTable = false;
            SteelCurve.PopulateTable = false;
        }

        /// <summary>
        /// Call this before Refresh or either annotation method. It stores the material and builds
        /// the design objects that all curve calculations read.
        /// </summary>
        public void SetDatas(IWallMaterial wallMaterial, IScageFile? scageFile)
        {
            base.SetDatas(scageFile);
            _wallMaterial = wallMaterial;
            InitMaterialsProperties();
            // The tooltip labels and legend placement do not depend on the material. They are set
            // here once per SetDatas rather than on every Refresh.
            ConcreteCurve.GraphXTooltipDataLabel = "ε:";
            ConcreteCurve.GraphYTooltipDataLabel = "σ:";
            ConcreteCurve.GraphLegendPosition = OxyPlot.Legends.LegendPosition.BottomRight;
            SteelCurve.GraphXTooltipDataLabel = "ε:";
            SteelCurve.GraphYTooltipDataLabel = "σ:";
            SteelCurve.GraphLegendPosition = OxyPlot.Legends.LegendPosition.BottomRight;
        }

        /// <summary>
        /// Marks the strain espilonS1, and optionally espilonS2, on the steel chart. Strains are
        /// given as raw values and shown in per mille. Assigning a new AnnotationsCollection
        /// replaces any previous markers.
        /// </summary>
        public void AddSteelAnnotation(bool showEspilonS2, double espilonS1, double espilonS2, EnumUlsSituation situation)
        {
            // Rebuilds the steel design with the situation's GammaS and AlphaE so
            // CalculateSigmaSteelAt uses that situation's Fyd. The next Refresh goes back to
            // Transient factors through InitMaterialsProperties.
            _steelDesign = new SteelDesign(_wallMaterial.Steel, _wallMaterial.PartialFactors[situation].GammaS, _wallMaterial.PartialFactors[situation].AlphaE);

            var xS1 = espilonS1 * 1000;
            // CalculateSigmaSteelAt expects per mille, so the strain is scaled here, unlike the
            // concrete annotation, which passes the raw strain.
            var yS1 = CalculateSigmaSteelAt(espilonS1 * 1000, situation);
            var ans = new AnnotationsCollection
            {
                new SydeNo.GraphWithTable.ViewModel.Annotation
                {
                    Color = Colors.DarkBlue,
                    Fill = Colors.DarkBlue,
                    Y = yS1,
                    X = xS1,
                    Text = $"ε,s1={Math.Round(xS1, 3)}; σ,s1={Math.Round(yS1, 3)}",
                    TextHorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    TextVerticalAlignment = System.Windows.VerticalAlignment.Top
                }
            };
            // The second marker is green and sits on the other side of the label alignment, so the
            // two texts do not overlap vertically.
            if (showEspilonS2)
            {
                var xS2 = espilonS2 * 1000;
                var yS2 = CalculateSigmaSteelAt(espilonS2 * 1000, situation);
                ans.Add(new SydeNo.GraphWithTable.ViewModel.Annotation
                {
                    Color = Colors.ForestGreen,
                    Fill = Colors.ForestGreen,
                    Y = yS2,
                    X = xS2,
                    Text = $"ε,s2={Math.Round(xS2, 3)}; σ,s2={Math.Round(yS2, 3)}",
                    TextHorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    TextVerticalAlignment = System.Windows.VerticalAlignment.Bottom
                });
            }
            SteelCurve.AnnotationsCollection = ans;
        }

        /// <summary>
        /// Evaluates the steel design curve at x, given in per mille. Below the yield strain
        /// x1Limit = Fyd / Es * 1000, stress rises linearly from the origin. For example, with Fyd
        /// 435 and Es 200000 in the same unit, x1Limit is 2.175 and x = 1 gives 200. Above that,
        /// the result is either flat at Fyd or lies on a line toward the inclined branch top.
        /// Requires _steelDesign to be set, which AddSteelAnnotation does before calling.
        /// </summary>
        private double CalculateSigmaSteelAt(double x, EnumUlsSituation situation)
        {
            var x1Limit = Providers.DataFormater.DataFormatter.Formater(_steelDesign!.Fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) / Providers.DataFormater.DataFormatter.Formater(_steelDesign.Es, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) * 1000;

            if (x < x1Limit)
            {
                // Zero start point of the elastic segment, so the line passes through the origin
                // and reduces to x * Fyd / x1Limit.
                var x0 = 0;
                var y0 = 0;
                double x1 = x1Limit;
                var y1 = Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
                var slope = (y1 - y0) / (x1 - x0);
                return y0 + (x - x0) * slope;
            }
            else
            {
                // With a horizontal branch the stress stays at Fyd for every strain past yield,
                // however large.
                if (_steelDesign.Branch == EnumSteelBranch.Horizontal)
                    return Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
                else
                {
                    double x2Limit = _steelDesign.EpsilonUk * 1000;
                    var steelClass = _steelDesign.Class;
                    // The branch top is Min(SteelMax, SteelCoef1 + SteelCoef2 * Es) for the class.
                    // For any non-Transient situation it is scaled by GammaS(Transient) /
                    // GammaS(Accidental), so Accidental and Seismic both use the Accidental factor
                    // here. This matches the top point that GetSteelAccidentalSeries draws.
                    var steelMax = (situation == EnumUlsSituation.Transient ? 1 : _wallMaterial.PartialFactors[EnumUlsSituation.Transient].GammaS / _wallMaterial.PartialFactors[EnumUlsSituation.Accidental].GammaS) * Math.Min(
                        Providers.DataFormater.DataFormatter.Formater(SteelMax[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                        Providers.DataFormater.DataFormatter.Formater(SteelCoef1[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) +
                        Providers.DataFormater.DataFormatter.Formater(SteelCoef2[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) * Providers.DataFormater.DataFormatter.Formater(_steelDesign.Es, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                    double y2 = Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
                    double y1 = steelMax;
                    // Straight line from (x1Limit, Fyd) to (x2Limit, steelMax). Strains past
                    // x2Limit are not clamped and continue along the same slope.
                    var slope2 = (y1 - y2) / (x2Limit - x1Limit);
                    return y2 + (x - x1Limit) * slope2;
                }
            }
        }

        /// <summary>
        /// Places a single marker on the concrete chart. Passing a new collection replaces any
        /// earlier concrete marker.
        /// </summary>
        public void AddConcreteAnnotation(double epsilon, EnumUlsSituation situation)
        {
            var x = epsilon * 1000;
            // The raw strain is passed on purpose; CalculateSigmaConcreteAt compares it with the
            // raw EpsilonC2 before scaling.
            var y = CalculateSigmaConcreteAt(epsilon, situation);
            var ans = new AnnotationsCollection
            {
                new SydeNo.GraphWithTable.ViewModel.Annotation
                {
                    Color = Colors.DarkBlue,
                    Fill = Colors.DarkBlue,
                    Y = y,
                    X = x,
                    Text = $"ε={Math.Round(x, 3)}; σ={Math.Round(y, 3)}",
                    TextHorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    TextVerticalAlignment = System.Windows.VerticalAlignment.Bottom
                }
            };
            ConcreteCurve.AnnotationsCollection = ans;
        }

        /// <summary>
        /// Unit system source shared by every stress conversion below. It is read on each use, so a
        /// changed unit system takes effect on the next Refresh or annotation.
        /// </summary>
        private IProjectInfos ProjectInfos => _context.ProjectInfos;

        /// <summary>
        /// Returns early, leaving both design fields as they were, when the material or any of its
        /// steel, concrete or concrete parameters is null.
        /// </summary>
        public void InitMaterialsProperties()
        {
            if (_wallMaterial?.Steel == null || _wallMaterial?.ConcreteDesignParameters == null || _wallMaterial?.Concrete == null)
                return;

            //Design
            _steelDesign = new SteelDesign(_wallMaterial.Steel, _wallMaterial.PartialFactors[EnumUlsSituation.Transient].GammaS, _wallMaterial.PartialFactors[EnumUlsSituation.Transient].AlphaE);
            // Concrete design depends only on the material and its parameters. The situation is
            // passed later to GetFcd, so this object is shared by all three concrete series.
            _concreteDesign = new ConcreteDesign(_wallMaterial.Concrete, _wallMaterial.ConcreteDesignParameters);
        }

        /// <summary>
        /// Rebuilds both charts from the current material. It dereferences both design objects, so
        /// it needs SetDatas to have been called with a complete material first.
        /// InitMaterialsProperties runs before the series are built so the steel series use
        /// Transient factors, even if an annotation call last rebuilt the design for another
        /// situation.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            InitMaterialsProperties();
            ConcreteCurve.GraphXTitle = LocalizationProvider.Get("ConcreteStress") + " [" + DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem) + "]";
            ConcreteCurve.GraphYTitle = "σ" + " [" + DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem) + "]";
            ConcreteCurve.ShowMinMaxOnGraph = false;
            SteelCurve.GraphXTitle = LocalizationProvider.Get("SteelStress") + " [" + DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem) + "]";
            SteelCurve.GraphYTitle = "σ" + " [" + DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem) + "]";
            SteelCurve.ShowMinMaxOnGraph = false;
            // Strains on both charts are in per mille, matching the * 1000 scaling used in every
            // series and annotation.
            ConcreteCurve.XUnit = "‰";
            ConcreteCurve.YUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem);
            SteelCurve.XUnit = "‰";
            SteelCurve.YUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem);
            // Four concrete curves: the characteristic curve on Fck, then the design curves for
            // Transient, Accidental and Seismic on GetFcd of each situation.
            var concreteCurveSeriesCollection = new SeriesCollection
            {
                GetConcreteStrainDottedSeries(),
                GetConcreteStrainSeries(EnumUlsSituation.Transient),
                GetConcreteStrainSeries(EnumUlsSituation.Accidental),
                GetConcreteStrainSeries(EnumUlsSituation.Seismic)
            };
            // An invisible vertical series is added from 0 up to 101 when Fck exceeds 50 in the
            // display unit, otherwise up to 51. Its points lie within the chart's data but draw
            // nothing.
            if (Providers.DataFormater.DataFormatter.Formater(_concreteDesign.Fck, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) > 50)
                concreteCurveSeriesCollection.Add(GetTransparentSeries(101));
            else
                concreteCurveSeriesCollection.Add(GetTransparentSeries(51));

            ConcreteCurve.SeriesCollection = concreteCurveSeriesCollection;
            // The concrete x axis stops at the ultimate strain EpsilonCu2, where the design curves
            // end.
            ConcreteCurve.GraphXMaxValue = _concreteDesign.EpsilonCu2 * 1000;
            ConcreteCurve.GraphXMinValue = 0;

            // Steel series order: dashed characteristic curve, solid Transient design curve,
            // dotted Accidental design curve.
            var steelCurveSeriesCollection = new SeriesCollection
            {
                GetSteelCaracteristicSeries(),
                GetSteelStrainSeries(),
                GetSteelAccidentalSeries()
            };
            SteelCurve.SeriesCollection = steelCurveSeriesCollection;
            // The steel x axis stops at EpsilonUk, where each steel series ends.
            SteelCurve.GraphXMaxValue = _steelDesign.EpsilonUk * 1000;
            SteelCurve.GraphXMinValue = 0;
            // Render is called only after series and axis limits are assigned, so the charts are
            // drawn with the full new configuration.
            ConcreteCurve.Render();
            SteelCurve.Render();
            OnPropertyChanged(nameof(ConcreteCurve));
            OnPropertyChanged(nameof(SteelCurve));
        }

        /// <summary>
        /// Three-point Transient design curve: the origin, the yield point (Fyd / Es * 1000, Fyd),
        /// and the end point at EpsilonUk. It reads _steelDesign as Refresh has just rebuilt it, so
        /// its Fyd comes from Transient factors.
        /// </summary>
        private ISeries GetSteelStrainSeries()
        {
            var ans = new SydeNo.GraphWithTable.ViewModel.LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.CornflowerBlue,
                Title = LocalizationProvider.Get("Transient"),
                ShowInLegend = true,
                Graphlegend = LocalizationProvider.Get("Transient")
            };
            ans.DataPointValues.Add(new DataPoint(0, 0));
            ans.DataPointValues.Add(new DataPoint(Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) / Providers.DataFormater.DataFormatter.Formater(_steelDesign.Es, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) * 1000, Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            if (_steelDesign.Branch == EnumSteelBranch.Horizontal)
                ans.DataPointValues.Add(new DataPoint(_steelDesign.EpsilonUk * 1000, Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            else
            {
                var steelClass = _steelDesign.Class;
                // Unlike CalculateSigmaSteelAt, no situation factor is applied, because this curve
                // is the Transient one, where that factor is 1.
                var steelMax = Math.Min(
                    Providers.DataFormater.DataFormatter.Formater(SteelMax[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                    Providers.DataFormater.DataFormatter.Formater(SteelCoef1[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                    + Providers.DataFormater.DataFormatter.Formater(SteelCoef2[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) * Providers.DataFormater.DataFormatter.Formater(_steelDesign.Es, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                ans.DataPointValues.Add(new DataPoint(_steelDesign.EpsilonUk * 1000, steelMax));
            }
            return ans;
        }

        /// <summary>
        /// Same three-point shape as the design curve but on Fyk, the characteristic yield
        /// strength.
        /// </summary>
        private ISeries GetSteelCaracteristicSeries()
        {
            var ans = new SydeNo.GraphWithTable.ViewModel.LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.CornflowerBlue,
                LineStyle = OxyPlot.LineStyle.Dash,
                Title = LocalizationProvider.Get("CharacteristicDiagram"),
                ShowInLegend = true,
                Graphlegend = LocalizationProvider.Get("CharacteristicDiagram")
            };
            ans.DataPointValues.Add(new DataPoint(0, 0));
            ans.DataPointValues.Add(new DataPoint(Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyk, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) / Providers.DataFormater.DataFormatter.Formater(_steelDesign.Es, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) * 1000, Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyk, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            if (_steelDesign.Branch == EnumSteelBranch.Horizontal)
                ans.DataPointValues.Add(new DataPoint(_steelDesign.EpsilonUk * 1000, Providers.DataFormater.DataFormatter.Formater(_steelDesign.Fyk, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            else
            {
                var steelClass = _steelDesign.Class;
                // Multiplying by the Transient GammaS raises the design branch top to
                // characteristic level. This mirrors how Fyk relates to Fyd through the same
                // factor.
                var steelMax = _wallMaterial.PartialFactors[EnumUlsSituation.Transient].GammaS * Math.Min(
                    Providers.DataFormater.DataFormatter.Formater(SteelMax[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                    Providers.DataFormater.DataFormatter.Formater(SteelCoef1[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                    + Providers.DataFormater.DataFormatter.Formater(SteelCoef2[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) * Providers.DataFormater.DataFormatter.Formater(_steelDesign.Es, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                ans.DataPointValues.Add(new DataPoint(_steelDesign.EpsilonUk * 1000, steelMax));
            }
            return ans;
        }

        /// <summary>
        /// The Accidental design curve is computed here from Fyk rather than taken from
        /// _steelDesign. The stored design object was built with Transient factors.
        /// </summary>
        private ISeries GetSteelAccidentalSeries()
        {
            var ans = new SydeNo.GraphWithTable.ViewModel.LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.CornflowerBlue,
                LineStyle = OxyPlot.LineStyle.Dot,
                Title = LocalizationProvider.Get("Accidental"),
                ShowInLegend = true,
                Graphlegend = LocalizationProvider.Get("Accidental")
            };
            ans.DataPointValues.Add(new DataPoint(0, 0));
            // fyd is the characteristic strength divided by the Accidental GammaS. For example, a
            // Fyk of 500 with GammaS 1.0 gives 500, so the yield point moves right compared with
            // the Transient curve.
            var fyd = _steelDesign.Fyk / _wallMaterial.PartialFactors[EnumUlsSituation.Accidental].GammaS;
            ans.DataPointValues.Add(new DataPoint(Providers.DataFormater.DataFormatter.Formater(fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) / Providers.DataFormater.DataFormatter.Formater(_steelDesign.Es, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) * 1000, Providers.DataFormater.DataFormatter.Formater(fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            if (_steelDesign.Branch == EnumSteelBranch.Horizontal)
                ans.DataPointValues.Add(new DataPoint(_steelDesign.EpsilonUk * 1000, Providers.DataFormater.DataFormatter.Formater(fyd, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            else
            {
                var steelClass = _steelDesign.Class;
                // The branch top is scaled by GammaS(Transient) / GammaS(Accidental), the same
                // factor CalculateSigmaSteelAt uses for non-Transient situations. This keeps the
                // markers on this curve.
                var steelMax = _wallMaterial.PartialFactors[EnumUlsSituation.Transient].GammaS / _wallMaterial.PartialFactors[EnumUlsSituation.Accidental].GammaS * Math.Min(
                    Providers.DataFormater.DataFormatter.Formater(SteelMax[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                    Providers.DataFormater.DataFormatter.Formater(SteelCoef1[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                    + Providers.DataFormater.DataFormatter.Formater(SteelCoef2[steelClass], EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem) * Providers.DataFormater.DataFormatter.Formater(_steelDesign.Es, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                ans.DataPointValues.Add(new DataPoint(_steelDesign.EpsilonUk * 1000, steelMax));
            }
            return ans;
        }

        /// <summary>
        /// Design concrete stress at a raw strain. Below EpsilonC2 it is fcd * (1 - (1 - ε/εc2)^n).
        /// For example, with n = 2 and ε half of εc2, this gives 0.75 * fcd. At or past EpsilonC2
        /// it returns fcd, including strains beyond EpsilonCu2. Negative strains are not clamped
        /// and go through the same formula.
        /// </summary>
        private double CalculateSigmaConcreteAt(double espilon, EnumUlsSituation situation)
        {
            if (espilon < _concreteDesign.EpsilonC2)
            {
                var epsilonC2 = _concreteDesign.EpsilonC2 * 1000;
                // The design strength depends on the situation through GetFcd. This makes
                // Transient, Accidental and Seismic markers differ only in height.
                var fcd = Providers.DataFormater.DataFormatter.Formater(_concreteDesign!.GetFcd(situation), EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
                var n = _concreteDesign.N;
                return fcd * (1 - Math.Pow(1 - espilon * 1000 / epsilonC2, n));
            }
            else
                return Providers.DataFormater.DataFormatter.Formater(_concreteDesign.GetFcd(situation), EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
        }

        /// <summary>
        /// Builds the design curve for one situation. Any situation other than Transient is drawn
        /// dotted and titled Accidental, so Seismic shares that style and legend text.
        /// </summary>
        private ISeries GetConcreteStrainSeries(EnumUlsSituation situation)
        {
            var ans = new SydeNo.GraphWithTable.ViewModel.LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.CornflowerBlue,
                LineStyle = situation == EnumUlsSituation.Transient ? OxyPlot.LineStyle.Solid : OxyPlot.LineStyle.Dot,
                Title = LocalizationProvider.Get(situation == EnumUlsSituation.Transient ? "Transient" : "Accidental"),
                ShowInLegend = true,
                Graphlegend = LocalizationProvider.Get(situation == EnumUlsSituation.Transient ? "Transient" : "Accidental")
            };
            ans.DataPointValues.Add(new DataPoint(0, 0));
            // Samples the curved part at 30 strains, i * εc2 / 30 for i = 0 to 29. i = 0 repeats
            // the origin, and the last sample is at 29/30 of εc2. For example, an εc2 of 2 per
            // mille gives steps of about 0.0667.
            for (int i = 0; i < 30; i++)
            {
                var x = i * _concreteDesign.EpsilonC2 * 1000 / 30;
                var epsilonC2 = _concreteDesign.EpsilonC2 * 1000;
                var fcd = Providers.DataFormater.DataFormatter.Formater(_concreteDesign!.GetFcd(situation), EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
                var n = _concreteDesign.N;
                var y = fcd * (1 - Math.Pow(1 - x / epsilonC2, n));
                ans.DataPointValues.Add(new DataPoint(x, y));
            }
            // Closes the curve exactly at (εc2, fcd), which the loop stops short of. The next
            // point then draws the flat part out to εcu2 at the same stress.
            ans.DataPointValues.Add(new DataPoint(_concreteDesign.EpsilonC2 * 1000, Providers.DataFormater.DataFormatter.Formater(_concreteDesign.GetFcd(situation), EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            ans.DataPointValues.Add(new DataPoint(_concreteDesign.EpsilonCu2 * 1000, Providers.DataFormater.DataFormatter.Formater(_concreteDesign!.GetFcd(situation), EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            return ans;
        }

        /// <summary>
        /// Invisible two-point vertical line at x = 0 from 0 to maxValue. It has no title or legend
        /// entry, so only its points affect the chart.
        /// </summary>
        private ISeries GetTransparentSeries(double maxValue)
        {
            var ans = new SydeNo.GraphWithTable.ViewModel.LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.Transparent
            };
            ans.DataPointValues.Add(new DataPoint(0, 0));
            ans.DataPointValues.Add(new DataPoint(0, maxValue));

            return ans;
        }

        /// <summary>
        /// Characteristic concrete curve with the same sampling as GetConcreteStrainSeries, but on
        /// Fck with no situation factor. It is dashed to match the steel characteristic curve.
        /// </summary>
        private ISeries GetConcreteStrainDottedSeries()
        {
            var ans = new SydeNo.GraphWithTable.ViewModel.LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.CornflowerBlue,
                LineStyle = OxyPlot.LineStyle.Dash,
                Title = LocalizationProvider.Get("CharacteristicDiagram"),
                ShowInLegend = true,
                Graphlegend = LocalizationProvider.Get("CharacteristicDiagram")
            };
            ans.DataPointValues.Add(new DataPoint(0, 0));
            for (int i = 0; i < 30; i++)
            {
                var x = i * _concreteDesign.EpsilonC2 * 1000 / 30;
                var epsilonC2 = _concreteDesign.EpsilonC2 * 1000;
                var fck = Providers.DataFormater.DataFormatter.Formater(_concreteDesign!.Fck, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
                var n = _concreteDesign.N;
                var y = fck * (1 - Math.Pow(1 - x / epsilonC2, n));
                ans.DataPointValues.Add(new DataPoint(x, y));
            }
            ans.DataPointValues.Add(new DataPoint(_concreteDesign.EpsilonC2 * 1000, Providers.DataFormater.DataFormatter.Formater(_concreteDesign.Fck, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            ans.DataPointValues.Add(new DataPoint(_concreteDesign.EpsilonCu2 * 1000, Providers.DataFormater.DataFormatter.Formater(_concreteDesign!.Fck, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)));
            return ans;
        }

        /// <summary>
        /// Both graphs are assigned only in the constructor. Refresh raises property change for
        /// them because their contents change, not the references.
        /// </summary>
        public IGraphWithTableViewModel ConcreteCurve { get; }
        public IGraphWithTableViewModel SteelCurve { get; }
    }
}
