/*
 * Builds a cage results view: a longitudinal and a transversal steel-section graph plotted against
 * level, plus a drawing of the rectangular cage. ReloadResults clears both graphs, checks the
 * licence and cage state, then adds the practical steel diagrams, the required sections from each
 * envelope and dashed level lines. While it does so it widens the X and Z bounds held in shared
 * fields, which it resets at its start and reads at its end to set the axis ranges. The envelope
 * and phase helpers depend on that reset, so they are only called from ReloadResults.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers;
using Providers.DataFormater;
using Providers.Validation.ModelValidation.Cage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DalveNo.DiagramManager;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Licence;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.Validation;
using UnitsNet;
using ViewModels.Helpers;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared;
using GraphGenerationService = ViewModels.Shared.GraphGenerationService;
using DataPoint = OxyPlot.DataPoint;
using LineStyle = OxyPlot.LineStyle;
using LineSeries = SydeNo.GraphWithTable.ViewModel.LineSeries;
using SeriesCollection = SydeNo.GraphWithTable.ViewModel.SeriesCollection;

namespace ViewModels.ViewModel.Cage
{
    public sealed class CageResultViewModel : AbstractCageResultViewModel, ICageResultViewModel
    {
        /// <summary>
        /// Backing field for CageResultDisplayType, assigned without an equality check so that
        /// setting the same value still reloads and refreshes.
        /// </summary>
        private CageResultDisplayTypeEnum _cageResultDisplayType;
        /// <summary>
        /// Current drawing service, replaced by a fresh lookup from the service locator on every
        /// RefreshDrawing call.
        /// </summary>
        private IDrawingService<IRectangularCage, IScageProject> _drawingService;
        /// <summary>
        /// Scaling handed to the drawing service; it is rebuilt by SetScale just before each
        /// SetModel call.
        /// </summary>
        private IScalingParameters _modelScale;
        private double _maxLong;
        /// <summary>
        /// Longitudinal X bounds in display area units. Right-side sections widen _maxLong and
        /// left-side sections are negated before widening _minLong, so the longitudinal axis runs
        /// from minus the largest left value to the largest right value.
        /// </summary>
        private double _minLong;
        private double _maxTrans;
        /// <summary>
        /// Transversal X bounds in display area units, seeded in ReloadResults as
        /// double.MinValue/MaxValue so the first value replaces them.
        /// </summary>
        private double _minTrans;
        private double _globalZMin;
        /// <summary>
        /// Vertical bounds shared by both graphs, seeded as NaN and widened through ref parameters
        /// by the series generators and by ProcessLoadResults.
        /// </summary>
        private double _globalZMax;
        private double _minRequiredAsTrans;
        /// <summary>
        /// Minimum required sections taken from the last envelope that ProcessEnvelope fully
        /// handles; NaN when no envelope gets that far.
        /// </summary>
        private double _minRequiredAsLong;
        private List<Tuple<Length, Area>> _asDiagramLeft;
        private List<Tuple<Length, Area>> _asDiagramRight;
        /// <summary>
        /// Practical steel diagrams as (level, area) pairs from the cage results, kept in fields so
        /// ProcessLoadResults can test each required section against them.
        /// </summary>
        private List<Tuple<Length, Area>> _asDiagramTrans;

        /// <summary>
        /// Unity calls this constructor; both graph view models are injected and have their table
        /// disabled and tooltip labels set before any series is added.
        /// </summary>
        [Unity.InjectionConstructor]
        public CageResultViewModel(IGraphWithTableViewModel asLong, IGraphWithTableViewModel asTrans,
            IScageFile scageFile) : base(scageFile)
        {
            LongitudinalGraph = asLong;
            LongitudinalGraph.PopulateTable = false;
            LongitudinalGraph.GraphXTooltipDataLabel = "As,long:";
            LongitudinalGraph.GraphYTooltipDataLabel = "Z:";
            TransversalGraph = asTrans;
            TransversalGraph.PopulateTable = false;
            TransversalGraph.GraphXTooltipDataLabel = "As,trans:" ;
            TransversalGraph.GraphYTooltipDataLabel = "Z:";
            
            // Graph click handler: only the clicked screen point's Y is used, read as meters or
            // feet by unit system, and sent as a GraphicalClickMessage; the DataPoint and index
            // arguments are ignored.
            SelectLevel = (point, p, i) =>
                ServiceLocator.Current.GetInstance<IMessenger>()!.Send(new GraphicalClickMessage(
                    ProjectInfos.UnitSystem == EnumUnitSystem.Metric
                        ? Length.FromMeters(point.Y)
                        : Length.FromFeet(point.Y)));
        }

        public IGraphWithTableViewModel LongitudinalGraph { get; }
        public IGraphWithTableViewModel TransversalGraph { get; }

        /// <summary>
        /// Display mode of the results view; its setter drives both the reload and the refresh of
        /// the view.
        /// </summary>
        public CageResultDisplayTypeEnum CageResultDisplayType
        {
            get => _cageResultDisplayType;
            set
            {
                _cageResultDisplayType = value;

                // Only the steel-section mode needs graph data, so other modes skip the reload and
                // go straight to Refresh.
                if (value == CageResultDisplayTypeEnum.SteelSection)
                {
                    // The reload runs on the calling thread because it modifies bound series and
                    // fields that Refresh below also reads.
                    ReloadResults();
                }

                Refresh();
            }
        }

        /// <summary>
        /// Derived from CageResultDisplayType, so Refresh raises change notifications for both this
        /// and HideSteelSections instead of the setter.
        /// </summary>
        public bool ShowSteelSections => CageResultDisplayType == CageResultDisplayTypeEnum.SteelSection;
        public bool HideSteelSections => !ShowSteelSections;
        public Action<System.Windows.Point, DataPoint, int> SelectLevel { get; set; }

        public IDrawingService<IRectangularCage, IScageProject> DrawingService
        {
            get => _drawingService;
            // Raises a change notification only when the reference itself changes; RefreshDrawing
            // raises one again afterwards because a same-instance lookup would otherwise stay
            // silent.
            private set
            {
                if (_drawingService == value) return;

                _drawingService = value;
                OnPropertyChanged(nameof(DrawingService));
            }
        }

        /// <summary>
        /// Refreshes the base view, rebuilds the drawing and then re-announces the display-mode
        /// properties so bindings read the current mode.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            RefreshDrawing();
            OnPropertyChanged(nameof(ShowSteelSections));
            OnPropertyChanged(nameof(HideSteelSections));
            OnPropertyChanged(nameof(CageResultDisplayType));
        }

        /// <summary>
        /// Order matters: SetScale must run first because SetModel receives _modelScale, which
        /// SetScale replaces.
        /// </summary>
        private void RefreshDrawing()
        {
            SetScale();
            DrawingService = ServiceLocator.Current.GetInstance<IDrawingService<IRectangularCage, IScageProject>>();
            DrawingService.SetModel(Project.Cage, Project, _modelScale, ProjectInfos);
            // Raised unconditionally so the view redraws after SetModel even when the locator
            // returned the same service instance.
            OnPropertyChanged(nameof(DrawingService));
        }

        private void SetScale()
        {
            // X scale is left as NaN and Y scale is the cage height in meters plus 2, for example
            // a 10 m cage gives 12, with a 5% margin.
            _modelScale = new ScalingParameters
            {
                XScale = double.NaN,
                YScale = Project.Cage.GetHeight().Meters + 2,
                ScalingMargin = 0.05
            };
        }

        /// <summary>
        /// Rebuilds both graphs and returns a completed task: false on licence failure, a changed
        /// cage or missing results, true once both graphs have been rendered. The work runs
        /// synchronously before the task is returned.
        /// </summary>
        public override Task ReloadResults()
        {
            // New collections are assigned first, so every early return below leaves both graphs
            // empty rather than showing series from the previous reload.
            LongitudinalGraph.SeriesCollection = new SeriesCollection();
            TransversalGraph.SeriesCollection = new SeriesCollection();

            ILicenceProvider licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>()!;
            // Logs in with a null argument before the check; when the licence is not active an
            // error message goes out through the messenger and the graphs stay empty.
            licenceProvider.LogIn(null);

            if (!licenceProvider.IsLoggedScage)
            {
                ServiceLocator.Current.GetInstance<IMessenger>()!
                    .Send(UserErrorMessage.NoLicenceErrorMessage);
                return Task.FromResult(false);
            }

            // A cage with pending changes has results that no longer match it, so the reload stops
            // here and the loading indicator is hidden.
            if (Project.Cage.HasChanged)
            {
                GraphReloadingVisibility = Visibility.Hidden;
                OnPropertyChanged(nameof(GraphReloadingVisibility));
                return Task.FromResult(false);
            }

            Stopwatch sw = Stopwatch.StartNew();
            // Validation does not stop the reload; an invalid model still gets its bounds
            // computed, but the practical diagram series are not added.
            bool modelIsValid = new ValidatableRectangularCage(Project.Cage, Project, ProjectInfos).Validate();

            // Without envelopes or cage results, the empty graphs are rendered and the indicator
            // is collapsed instead of hidden.
            if (Project?.Phasage?.Envelopes == null || Project.Cage.CageResults == null)
            {
                LongitudinalGraph.Render();
                TransversalGraph.Render();
                GraphReloadingVisibility = Visibility.Collapsed;
                return Task.FromResult(false);
            }

            GraphReloadingVisibility = Visibility.Visible;

            ResultsLoaderHelper.LoadAllResults(_context);
            List<IPhaseResult> phaseResults = [];

            // Bounds are seeded with opposite extremes so any real value replaces them; when
            // nothing replaces them, the checks after the envelope loop reset them to zero.
            _maxLong = double.MinValue;
            _minLong = double.MaxValue;
            _maxTrans = double.MinValue;
            _minTrans = double.MaxValue;
            // Z bounds and required minimums start as NaN and are filled in by the series
            // generators and by ProcessEnvelope.
            _globalZMin = double.NaN;
            _globalZMax = double.NaN;
            _minRequiredAsTrans = double.NaN;
            _minRequiredAsLong = double.NaN;

            _asDiagramTrans = Project.Cage.CageResults.PracticalSteelSections.TransversalDiagram;
            if (_asDiagramTrans.Count > 0)
            {
                if (modelIsValid)
                {
                    // Passes the Z bounds by ref so the series generator can widen the vertical
                    // range shared by both graphs.
                    TransversalGraph.SeriesCollection.Add(GraphGenerationService.GetSeriesFromList(ProjectInfos,
                        _asDiagramTrans, false, ref _globalZMin, ref _globalZMax));
                }

                foreach (Tuple<Length, Area> item in _asDiagramTrans)
                {
                    // Each area is converted to cm² in metric or to the imperial display unit, so
                    // every X bound is kept in display units.
                    double a = DataFormatter.Formater(item.Item2, EnumDataFormat.SquareCentimeterArea)
                        .GetDouble(ProjectInfos.UnitSystem);

                    _minTrans = Math.Min(_minTrans, a);
                    _maxTrans = Math.Max(_maxTrans, a);
                }
            }

            _asDiagramLeft = Project.Cage.CageResults.PracticalSteelSections.LongitudinalDiagramLeft;
            _asDiagramRight = Project.Cage.CageResults.PracticalSteelSections.LongitudinalDiagramRight;

            // The right-side diagram only widens _maxLong; it is drawn on the positive side of the
            // axis and is passed false like the transversal diagram.
            if (_asDiagramRight.Count > 0)
            {
                foreach (Tuple<Length, Area> item in _asDiagramRight)
                {
                    double x = DataFormatter.Formater(item.Item2, EnumDataFormat.SquareCentimeterArea)
                        .GetDouble(ProjectInfos.UnitSystem);
                    _maxLong = Math.Max(_maxLong, x);
                }
                if (modelIsValid)
                {
                    LongitudinalGraph.SeriesCollection.Add(GraphGenerationService.GetSeriesFromList(ProjectInfos,
                        _asDiagramRight, false, ref _globalZMin, ref _globalZMax));
                }
            }

            // The left-side diagram is negated before widening _minLong and passed true to the
            // series generator. For example, a left maximum of 8 and a right maximum of 12 give a
            // longitudinal range of -8 to 12.
            if (_asDiagramLeft.Count > 0)
            {
                foreach (Tuple<Length, Area> item in _asDiagramLeft)
                {
                    double x = DataFormatter.Formater(item.Item2, EnumDataFormat.SquareCentimeterArea)
                        .GetDouble(ProjectInfos.UnitSystem);
                    _minLong = Math.Min(_minLong, -x);
                }
                if (modelIsValid)
                {
                    LongitudinalGraph.SeriesCollection.Add(GraphGenerationService.GetSeriesFromList(ProjectInfos,
                        _asDiagramLeft, true, ref _globalZMin, ref _globalZMax));
                }
            }

            // Each envelope adds its requirement series and overwrites the required minimums; when
            // phase graphs are off it also adds its phase results to the pooled list.
            foreach (IEnvelope envelope in Project.Phasage.Envelopes)
            {
                ProcessEnvelope(envelope, phaseResults);
            }

            // Without per-phase graphs, all pooled phase results are drawn in one ULS pass, which
            // also widens the bounds by ref and compares them with the practical diagrams.
            if (!Project.Phasage.PhasageParameters.ShowPhasesGraph)
            {
                RectangularGraphGenerationService res =
                    new RectangularGraphGenerationService(Project, ProjectInfos, null, EnumSlsUls.Uls);
                res.GenerateAsTransModule2(TransversalGraph.SeriesCollection, phaseResults, ref _minTrans,
                    ref _maxTrans,
                    ref _globalZMin, ref _globalZMax, _asDiagramTrans);
                res.GenerateAsLongModule2(LongitudinalGraph.SeriesCollection, phaseResults, ref _minLong, ref _maxLong,
                    ref _globalZMin, ref _globalZMax, _asDiagramLeft, _asDiagramRight);
            }

            // Reached when no value ever updated the transversal bounds, for example with an empty
            // diagram and no results; the range collapses to zero instead of staying at
            // MaxValue/MinValue.
            if (_minTrans > _maxTrans)
            {
                _minTrans = 0;
                _maxTrans = 0;
            }

            if (_minLong > _maxLong)
            {
                _minLong = 0;
                _maxLong = 0;
            }

            // Level lines come after the bounds are final, because each line spans exactly the
            // current min to max X range at its level.
            foreach (Length item in Project.Cage.PersonnalizedLevels)
            {
                double x = DataFormatter.Formater(item, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem);
                ISeries transSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1.0,
                    LineStyle = LineStyle.Dash,
                    Color = System.Windows.Media.Colors.OrangeRed,
                    Graphlegend = LocalizationProvider.Get("PersonnalizedLevel") ?? "",
                    ShowInTable = false,
                    ShowInLegend = true
                };
                // Two points at the same level give a horizontal dashed line across the
                // transversal range.
                transSeries.DataPointValues.Add(new OxyPlot.DataPoint(_minTrans, x));
                transSeries.DataPointValues.Add(new OxyPlot.DataPoint(_maxTrans, x));
                TransversalGraph.SeriesCollection.Add(transSeries);

                ISeries longSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1.0,
                    LineStyle = LineStyle.Dash,
                    Color = System.Windows.Media.Colors.OrangeRed,
                    Graphlegend = LocalizationProvider.Get("PersonnalizedLevel") ?? "",
                    ShowInTable = false,
                    ShowInLegend = true
                };
                longSeries.DataPointValues.Add(new OxyPlot.DataPoint(_minLong, x));
                longSeries.DataPointValues.Add(new OxyPlot.DataPoint(_maxLong, x));
                LongitudinalGraph.SeriesCollection.Add(longSeries);
            }

            // Top and bottom element levels are drawn only on the longitudinal graph, across its
            // full X range, in dark blue and dark cyan.
            foreach (Length z in Project.Cage.GetTransversalMaximums())
            {
                double x = DataFormatter.Formater(z, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem);
                ISeries longSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1.0,
                    LineStyle = LineStyle.Dash,
                    Color = System.Windows.Media.Colors.DarkBlue,
                    Graphlegend = LocalizationProvider.Get("TopElementLevel") ?? "",
                    ShowInLegend = true
                };
                longSeries.DataPointValues.Add(new OxyPlot.DataPoint(_minLong, x));
                longSeries.DataPointValues.Add(new OxyPlot.DataPoint(_maxLong, x));

                LongitudinalGraph.SeriesCollection.Add(longSeries);
            }

            foreach (Length z in Project.Cage.GetTransversalMinimums())
            {
                double x = DataFormatter.Formater(z, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem);
                ISeries longSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues = new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1.0,
                    LineStyle = LineStyle.Dash,
                    Color = System.Windows.Media.Colors.DarkCyan,
                    Graphlegend = LocalizationProvider.Get("BottomElementLevel") ?? "",
                    ShowInLegend = true
                };
                longSeries.DataPointValues.Add(new OxyPlot.DataPoint(_minLong, x));
                longSeries.DataPointValues.Add(new OxyPlot.DataPoint(_maxLong, x));

                LongitudinalGraph.SeriesCollection.Add(longSeries);
            }

            // The shown limits are rounded to two decimals, while the axis limits below use the
            // unrounded bounds plus padding.
            LongitudinalGraph.XMinValue = Math.Round(_minLong, 2);
            LongitudinalGraph.XMaxValue = Math.Round(_maxLong, 2);
            // The longitudinal unit is the area unit over the localized work width; the
            // complementary value uses the same unit.
            LongitudinalGraph.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.SquareCentimeterArea,
                ProjectInfos.UnitSystem) + "/" + ChartHelper.LocalizedWorkWidth(Project, ProjectInfos);
            LongitudinalGraph.ComplementaryValueUnit = LongitudinalGraph.XUnit;

            // X is padded by 5% of the range on each side and Z by 2.5%. For example, X from -8 to
            // 12 becomes -9 to 13, and Z from -20 to 0 becomes -20.5 to 0.5.
            LongitudinalGraph.GraphXMaxValue = _maxLong + 0.05 * (_maxLong - _minLong);
            LongitudinalGraph.GraphXMinValue = _minLong - 0.05 * (_maxLong - _minLong);
            LongitudinalGraph.GraphYMaxValue = _globalZMax + 0.025 * (_globalZMax - _globalZMin);
            LongitudinalGraph.GraphYMinValue = _globalZMin - 0.025 * (_globalZMax - _globalZMin);
            // Shows the bottom required minimum of the last processed envelope, rounded to two
            // decimals.
            LongitudinalGraph.ComplementaryValue = Math.Round(_minRequiredAsLong, 2);

            TransversalGraph.XMinValue = Math.Round(_minTrans, 2);
            TransversalGraph.XMaxValue = Math.Round(_maxTrans, 2);
            TransversalGraph.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.SquareCentimeterArea, ProjectInfos.UnitSystem)}/{DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem)}/{ChartHelper.LocalizedWorkWidth(Project, ProjectInfos)}";
            TransversalGraph.ComplementaryValueUnit = TransversalGraph.XUnit;
            // The upper transversal limit uses the larger of the required minimum and the plotted
            // maximum, so the required value still falls inside the padded axis.
            TransversalGraph.GraphXMaxValue = Math.Max(_minRequiredAsTrans, _maxTrans) + 0.05 * (Math.Max(_minRequiredAsTrans, _maxTrans) - _minTrans);
            TransversalGraph.GraphXMinValue = _minTrans - 0.05 * (Math.Max(_minRequiredAsTrans, _maxTrans) - _minTrans);
            TransversalGraph.GraphYMaxValue = _globalZMax + 0.025 * (_globalZMax - _globalZMin);
            TransversalGraph.GraphYMinValue = _globalZMin - 0.025 * (_globalZMax - _globalZMin);
            TransversalGraph.ComplementaryValue = Math.Round(_minRequiredAsTrans, 2);

            LongitudinalGraph.Render();
            TransversalGraph.Render();

            // Hidden at the end of a successful reload, then the base view is refreshed so it
            // reads the new results.
            GraphReloadingVisibility = Visibility.Hidden;
            base.Refresh();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Adds one envelope's ULS requirement series and bounds. The phase list is filled only
        /// when phase graphs are off, for the single pooled pass in ReloadResults.
        /// </summary>
        private void ProcessEnvelope(IEnvelope envelope, List<IPhaseResult> phaseResults)
        {
            // Starts as MaxValue/MinValue so AddAsTransLongMinMax receives fixed values when the
            // first phase has no load results.
            double maxZ = double.MaxValue, minZ = double.MinValue;
            var res = new RectangularGraphGenerationService(Project, ProjectInfos, envelope, EnumSlsUls.Uls)
                .GetGraphResults(null, true, Project.Phasage.PhasageParameters.ShowPhasesGraph, false);

            // Envelopes without graph results or phase results are skipped and leave the required
            // minimums untouched.
            if (res == null || envelope.Module2Results == null || envelope.Module2Results.Count == 0)
            {
                return;
            }

            if (Project.Phasage.PhasageParameters.ShowPhasesGraph)
            {
                GeneratePhaseGraphs(envelope);
            }
            else
            {
                phaseResults.AddRange(envelope.Module2Results);
            }

            // Steel and concrete design parameters use the partial factors of the envelope's own
            // ULS situation.
            SteelDesign sd = new SteelDesign(Project.WallMaterial.Steel,
                Project.WallMaterial.PartialFactors[envelope.UlsSituation].GammaS,
                Project.WallMaterial.PartialFactors[envelope.UlsSituation].AlphaE);
            ConcreteDesign c = new ConcreteDesign(Project.WallMaterial.Concrete,
                Project.WallMaterial.ConcreteDesignParameters);

            // The Z extent is read from the first phase only: its last load result gives maxZ and
            // its first gives minZ, converted to feet in imperial units.
            if (envelope.Module2Results[0].LoadResults.Count > 0)
            {
                maxZ = ProjectInfos.UnitSystem == EnumUnitSystem.Metric
                    ? envelope.Module2Results[0].LoadResults[^1].GetZ()
                    : Length.FromMeters(envelope.Module2Results[0].LoadResults[^1].GetZ()).Feet;
                minZ = ProjectInfos.UnitSystem == EnumUnitSystem.Metric
                    ? envelope.Module2Results[0].LoadResults[0].GetZ()
                    : Length.FromMeters(envelope.Module2Results[0].LoadResults[0].GetZ()).Feet;
            }

            // Adds the transversal and longitudinal min/max series for this envelope directly into
            // both graph collections.
            LoadsResultsServiceHelpers.AddAsTransLongMinMax(Project.CalculationParameters.RectangularSectionGeometry,
                res,
                maxZ, minZ, sd, ProjectInfos, c, Project.Phasage.PhasageParameters.Dtop,
                Project.Phasage.PhasageParameters.Dbottom, LongitudinalGraph.SeriesCollection,
                TransversalGraph.SeriesCollection);

            // Each envelope overwrites these values, so after the loop in ReloadResults they hold
            // the last qualifying envelope's bounds.
            _minRequiredAsTrans = res.Bounds.MinRequiredAsTrans;
            _minRequiredAsLong = res.Bounds.MinRequiredAsLongBottom;
        }

        /// <summary>
        /// Works on a ToList copy of the phase results. Each phase gets its own series, filled
        /// level by level and then added to the graphs.
        /// </summary>
        private void GeneratePhaseGraphs(IEnvelope envelope)
        {
            foreach (IPhaseResult phaseResults in envelope.Module2Results.ToList())
            {
                PhaseSeriesData seriesData = CreateSeriesForPhase(phaseResults);
                ProcessLoadResults(phaseResults, seriesData);
                AddSeriesToGraphs(phaseResults, seriesData);
            }
        }

        /// <summary>
        /// Creates only the series that match the phase limit state; the rest stay null, and the
        /// null-conditional adds in ProcessLoadResults and the null checks in AddSeriesToGraphs
        /// skip them.
        /// </summary>
        private PhaseSeriesData CreateSeriesForPhase(IPhaseResult phaseResults)
        {
            var created = new PhaseSeriesData();

            if (phaseResults.Phase.LimitState == EnumLimitState.Sls ||
                phaseResults.Phase.LimitState == EnumLimitState.Sls_Uls)
            {
                // In-error series are thick red lines kept out of the table; among the SLS ones
                // none sets ShowInLegend, so they do not appear in the legend.
                created.AsLongTopSlsInError = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 3, Color = System.Windows.Media.Colors.Red,
                    ShowInTable = false,
                    Graphlegend = LocalizationProvider.Get("AsLongInError") ?? ""
                };
                created.AsLongBottomSlsInError = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 3, Color = System.Windows.Media.Colors.Red,
                    ShowInTable = false,
                    Graphlegend = LocalizationProvider.Get("AsLongInError") ?? ""
                };
                // Requirement curves are thin black dashed lines; the SLS pair has no legend text.
                created.AstopSls = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1, LineStyle = LineStyle.Dash,
                    Dashes = new double[] { 5 },
                    Color = System.Windows.Media.Colors.Black
                };
                created.AsbotSls = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1, LineStyle = LineStyle.Dash,
                    Dashes = new double[] { 5 },
                    Color = System.Windows.Media.Colors.Black
                };
            }

            if (phaseResults.Phase.LimitState == EnumLimitState.Uls ||
                phaseResults.Phase.LimitState == EnumLimitState.Sls_Uls)
            {
                // Of the ULS series, only the top in-error, transversal in-error, top requirement
                // and transversal requirement series appear in the legend.
                created.AsLongTopUlsInError = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 3, Color = System.Windows.Media.Colors.Red,
                    ShowInTable = false,
                    Graphlegend = LocalizationProvider.Get("AsLongInError") ?? "",
                    ShowInLegend = true
                };
                created.AsLongBottomUlsInError = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 3, Color = System.Windows.Media.Colors.Red,
                    ShowInTable = false,
                    Graphlegend = LocalizationProvider.Get("AsLongInError") ?? ""
                };
                created.AsTransInError = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 3, Color = System.Windows.Media.Colors.Red,
                    ShowInTable = false,
                    Graphlegend = LocalizationProvider.Get("AsTransInError") ?? "",
                    ShowInLegend = true
                };
                created.AstopUls = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1, LineStyle = LineStyle.Dash,
                    Dashes = new double[] { 5 },
                    Graphlegend = LocalizationProvider.Get("AsLong") ?? "", ShowInLegend = true,
                    Color = System.Windows.Media.Colors.Black
                };
                created.AsbotUls = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1, LineStyle = LineStyle.Dash,
                    Dashes = new double[] { 5 },
                    Color = System.Windows.Media.Colors.Black
                };
                // The transversal requirement is built only for ULS phases, so transversal points
                // are only filled in the ULS branch.
                created.AsTrans = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues =
                        new System.Collections.ObjectModel.ObservableCollection<DataPoint>(),
                    StrokeThickness = 1, LineStyle = LineStyle.Dash,
                    Dashes = new double[] { 5 },
                    Graphlegend = LocalizationProvider.Get("AsTrans") ?? "", ShowInLegend = true,
                    Color = System.Windows.Media.Colors.Black
                };
            }

            return created;
        }

        /// <summary>
        /// Walks the phase's load results in order and adds exactly one point per level to each
        /// existing series. It also widens the shared X and Z bounds that ReloadResults uses for
        /// the axes.
        /// </summary>
        private void ProcessLoadResults(IPhaseResult phaseResults, PhaseSeriesData seriesData)
        {
            for (var index = 0; index < phaseResults.LoadResults.Count; index++)
            {
                ILoadsSectionResults item = phaseResults.LoadResults[index];
                // The level is converted to meters or feet for display and becomes the Y
                // coordinate of every point at this level.
                var currentLevel = DataFormatter.Formater(item.Loads.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem);

                // NaN levels leave the shared Z bounds unchanged, but they are still used as Y for
                // this level's points.
                if (!double.IsNaN(currentLevel))
                {
                    _globalZMin = Utils.NoNaNMin(_globalZMin, currentLevel);
                    _globalZMax = Utils.NoNaNMax(_globalZMax, currentLevel);
                }

                if (phaseResults.Phase.LimitState == EnumLimitState.Sls ||
                    phaseResults.Phase.LimitState == EnumLimitState.Sls_Uls)
                {
                    var xRight = DataFormatter.Formater(item.RequiredSteelSectionsSls.AsRight.Section, EnumDataFormat.SquareCentimeterArea).GetDouble(ProjectInfos.UnitSystem);
                    var xLeft = DataFormatter.Formater(item.RequiredSteelSectionsSls.AsLeft.Section, EnumDataFormat.SquareCentimeterArea).GetDouble(ProjectInfos.UnitSystem);

                    // Only non-NaN values widen the bounds, though NaN values are still added as
                    // points below.
                    if (!double.IsNaN(xRight))
                    {
                        _maxLong = Math.Max(_maxLong, xRight);
                    }

                    if (!double.IsNaN(xLeft))
                    {
                        _minLong = Math.Min(_minLong, -xLeft);
                    }

                    seriesData.AstopSls?.DataPointValues.Add(new DataPoint(xRight, currentLevel));
                    // The left requirement is plotted negated, mirroring the practical left
                    // diagram to the left of zero.
                    seriesData.AsbotSls?.DataPointValues.Add(new DataPoint(-xLeft, currentLevel));

                    // The error test uses the raw section in cm² and the level in meters, not the
                    // display values, so it gives the same answer in either unit system.
                    if (RectangularGraphGenerationService.IsAsInError(_asDiagramLeft,
                            item.RequiredSteelSectionsSls.AsLeft.Section.SquareCentimeters,
                            item.Loads.Level.Meters))
                    {
                        seriesData.AsLongBottomSlsInError?.DataPointValues.Add(new DataPoint(-xLeft, currentLevel));
                    }
                    else
                    {
                        // When the level is not in error, a NaN point is added instead, so only
                        // in-error levels carry real coordinates while the point count still
                        // matches the level count.
                        seriesData.AsLongBottomSlsInError?.DataPointValues.Add(
                            new DataPoint(double.NaN, double.NaN));
                    }

                    if (RectangularGraphGenerationService.IsAsInError(_asDiagramRight,
                            item.RequiredSteelSectionsSls.AsRight.Section.SquareCentimeters,
                            item.Loads.Level.Meters))
                    {
                        seriesData.AsLongTopSlsInError?.DataPointValues.Add(new DataPoint(xRight, currentLevel));
                    }
                    else
                    {
                        seriesData.AsLongTopSlsInError?.DataPointValues.Add(
                            new DataPoint(double.NaN, double.NaN));
                    }
                }

                // For Sls_Uls phases both branches run, so the same level adds points to both the
                // SLS and ULS series.
                if (phaseResults.Phase.LimitState == EnumLimitState.Uls ||
                    phaseResults.Phase.LimitState == EnumLimitState.Sls_Uls)
                {
                    var xRight = DataFormatter.Formater(item.RequiredSteelSectionsUls.AsRight.Section, EnumDataFormat.SquareCentimeterArea).GetDouble(ProjectInfos.UnitSystem);
                    var xLeft = DataFormatter.Formater(item.RequiredSteelSectionsUls.AsLeft.Section, EnumDataFormat.SquareCentimeterArea).GetDouble(ProjectInfos.UnitSystem);
                    var xTrans = DataFormatter.Formater(item.RequiredSteelSectionsUls.AsTrans.Section, EnumDataFormat.SquareCentimeterArea).GetDouble(ProjectInfos.UnitSystem);

                    if (!double.IsNaN(xRight))
                    {
                        _maxLong = Math.Max(_maxLong, xRight);
                    }

                    if (!double.IsNaN(xLeft))
                    {
                        _minLong = Math.Min(_minLong, -xLeft);
                    }

                    // Transversal requirements widen both transversal bounds, because the
                    // transversal graph has no mirrored side.
                    if (!double.IsNaN(xTrans))
                    {
                        _maxTrans = Math.Max(_maxTrans, xTrans);
                        _minTrans = Math.Min(_minTrans, xTrans);
                    }

                    seriesData.AstopUls?.DataPointValues.Add(new DataPoint(xRight, currentLevel));
                    seriesData.AsbotUls?.DataPointValues.Add(new DataPoint(-xLeft, currentLevel));
                    seriesData.AsTrans?.DataPointValues.Add(new DataPoint(xTrans, currentLevel));

                    if (RectangularGraphGenerationService.IsAsInError(_asDiagramLeft,
                            item.RequiredSteelSectionsUls.AsLeft.Section.SquareCentimeters,
                            item.Loads.Level.Meters))
                    {
                        seriesData.AsLongBottomUlsInError?.DataPointValues.Add(new DataPoint(-xLeft, currentLevel));
                    }
                    else
                    {
                        seriesData.AsLongBottomUlsInError?.DataPointValues.Add(
                            new DataPoint(double.NaN, double.NaN));
                    }

                    if (RectangularGraphGenerationService.IsAsInError(_asDiagramRight,
                            item.RequiredSteelSectionsUls.AsRight.Section.SquareCentimeters,
                            item.Loads.Level.Meters))
                    {
                        seriesData.AsLongTopUlsInError?.DataPointValues.Add(new DataPoint(xRight, currentLevel));
                    }
                    else
                    {
                        seriesData.AsLongTopUlsInError?.DataPointValues.Add(
                            new DataPoint(double.NaN, double.NaN));
                    }

                    // The transversal error test compares against the practical transversal
                    // diagram; it runs only for ULS phases.
                    if (RectangularGraphGenerationService.IsAsInError(_asDiagramTrans,
                            item.RequiredSteelSectionsUls.AsTrans.Section.SquareCentimeters,
                            item.Loads.Level.Meters))
                    {
                        seriesData.AsTransInError?.DataPointValues.Add(new DataPoint(xTrans, currentLevel));
                    }
                    else
                    {
                        seriesData.AsTransInError?.DataPointValues.Add(new DataPoint(double.NaN, double.NaN));
                    }
                }
            }
        }

        /// <summary>
        /// Adds the filled series to the graphs. For Sls_Uls phases the ULS series go into the
        /// collections before the SLS ones, and transversal series come only from ULS.
        /// </summary>
        private void AddSeriesToGraphs(IPhaseResult phaseResults, PhaseSeriesData seriesData)
        {
            if (phaseResults.Phase.LimitState == EnumLimitState.Uls ||
                phaseResults.Phase.LimitState == EnumLimitState.Sls_Uls)
            {
                if (seriesData.AstopUls != null)
                {
                    LongitudinalGraph.SeriesCollection.Add(seriesData.AstopUls);
                }

                if (seriesData.AsbotUls != null)
                {
                    LongitudinalGraph.SeriesCollection.Add(seriesData.AsbotUls);
                }

                if (seriesData.AsLongBottomUlsInError != null)
                {
                    LongitudinalGraph.SeriesCollection.Add(seriesData.AsLongBottomUlsInError);
                }

                if (seriesData.AsLongTopUlsInError != null)
                {
                    LongitudinalGraph.SeriesCollection.Add(seriesData.AsLongTopUlsInError);
                }

                if (seriesData.AsTrans != null)
                {
                    TransversalGraph.SeriesCollection.Add(seriesData.AsTrans);
                }

                if (seriesData.AsTransInError != null)
                {
                    TransversalGraph.SeriesCollection.Add(seriesData.AsTransInError);
                }
            }

            if (phaseResults.Phase.LimitState == EnumLimitState.Sls ||
                phaseResults.Phase.LimitState == EnumLimitState.Sls_Uls)
            {
                if (seriesData.AstopSls != null)
                {
                    LongitudinalGraph.SeriesCollection.Add(seriesData.AstopSls);
                }

                if (seriesData.AsbotSls != null)
                {
                    LongitudinalGraph.SeriesCollection.Add(seriesData.AsbotSls);
                }

                if (seriesData.AsLongBottomSlsInError != null)
                {
                    LongitudinalGraph.SeriesCollection.Add(seriesData.AsLongBottomSlsInError);
                }

                if (seriesData.AsLongTopSlsInError != null)
                {
                    LongitudinalGraph.SeriesCollection.Add(seriesData.AsLongTopSlsInError);
                }
            }
        }

        /// <summary>
        /// Per-phase holder for up to ten series; a null entry means the phase's limit state does
        /// not use that series.
        /// </summary>
        private class PhaseSeriesData
        {
            public ISeries AsLongTopUlsInError { get; set; }
            public ISeries AsLongTopSlsInError { get; set; }
            public ISeries AsLongBottomUlsInError { get; set; }
            public ISeries AsLongBottomSlsInError { get; set; }
            public ISeries AsTransInError { get; set; }
            public ISeries AstopUls { get; set; }
            public ISeries AsbotUls { get; set; }
            public ISeries AstopSls { get; set; }
            public ISeries AsbotSls { get; set; }
            public ISeries AsTrans { get; set; }
        }
        
        /// <summary>
        /// True when any phase refers to an envelope and is checked in ULS, matching the ULS-only
        /// creation of transversal requirement series.
        /// </summary>
        public bool ShowTransversalGraph => Project.Phasage.Phases.Any(x => x.RefEnvelope != null &&
                                                                            (x.LimitState == EnumLimitState.Uls ||
                                                                             x.LimitState == EnumLimitState.Sls_Uls));
    }
}
