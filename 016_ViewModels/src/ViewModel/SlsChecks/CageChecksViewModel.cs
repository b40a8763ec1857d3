/*
 * Builds the serviceability-check charts for a wall cage and keeps them up to date. There are four
 * charts: allowable bending moment, steel stress, concrete stress and crack opening, each plotted
 * against level z. ReloadResults checks the licence, clears and re-renders all four charts, loads
 * results, validates the cage and then calls UpdateGraphs for the selected envelope. UpdateGraphs
 * resets a shared set of min/max fields and adds limit lines. It then either draws one series set
 * per phase (GeneratePhaseGraphs) or boundary envelopes per quantity (AddGraphEnvelope), and those
 * helpers widen the fields. Finally it turns the fields into axis ranges with a 5% margin. Titles,
 * units and legends are rebuilt from the project's unit system on every update and refresh.
 */
using CommunityToolkit.Mvvm.Messaging;
using Common;
using Microsoft.Win32;
using Unity;
using OxyPlot;
using Providers.DataFormater;
using Providers.Validation.ModelValidation.Cage;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using DalveNo.DiagramManager;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using SydeNo;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.Services;
using CommonServiceLocator;
using SydeNo.Validation;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Helpers;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using SydeNo.Licence;

namespace ViewModels.ViewModel.SlsChecks
{
    /// <summary>
    /// Owns the four chart view models received at construction. The min/max fields below are
    /// scratch state shared by UpdateGraphs and its helpers, so they only hold meaningful values
    /// after a full UpdateGraphs run.
    /// </summary>
    public class CageChecksViewModel : AbstractCageResultViewModel, ICageChecksViewModel
    {
        

        /// <summary>
        /// Starts in graph mode. Setting ShowGraphTable pushes the choice to all four charts at
        /// once.
        /// </summary>
        private EnumGraphTable _showGraphTable = EnumGraphTable.Graph;

        public ISlsEnvelopesSelectionHandlerViewModel EnvelopeSelectionHandler { get; set; }

        /// <summary>
        /// Running extremes of plotted values, seeded so that the first real value replaces them:
        /// maxima start at MinValue and minima at MaxValue. UpdateGraphs resets every one of them
        /// before drawing, because the helpers only ever compare against the current value.
        /// </summary>
        private double _maxSteel = double.MinValue;
        private double _minSteel = double.MaxValue;
        private double _maxConcrete = double.MinValue;
        /// <summary>
        /// Allowable-moment extremes are widened both by the resistant-moment curves and by the
        /// per-phase moments in GeneratePhaseGraphs, so the moment axis covers demand and
        /// resistance together.
        /// </summary>
        private double _minAllowableMoment = double.MaxValue;
        private double _maxAllowableMoment = double.MinValue;
        private double _minConcrete = double.MaxValue;
        /// <summary>
        /// Axis extent of the concrete chart. UpdateGraphs seeds it with plus and minus the allowed
        /// concrete stress so the dashed limit lines stay inside the view, and later widens it to
        /// the plotted concrete extremes.
        /// </summary>
        private double _graphmaxConcrete = double.MinValue;
        private double _graphminConcrete = double.MaxValue;
        private double _maxCrack = double.MinValue;
        private double _minCrack = double.MaxValue;
        /// <summary>
        /// Vertical range shared by all four charts. The infinities make the first
        /// Math.Min/Math.Max against any real level take that level.
        /// </summary>
        private double _yMin = double.PositiveInfinity;
        private double _yMax = double.NegativeInfinity;

        /// <summary>
        /// Unity selects this constructor. Each chart is bound to its role purely by parameter
        /// position, because all four share the IGraphWithTableViewModel type. The body runs after
        /// base(scageFile), so UpdateChartsTitle can already read Project and ProjectInfos. The
        /// allowable-moment chart gets no tooltip labels here.
        /// </summary>
        [InjectionConstructor]
        public CageChecksViewModel(IGraphWithTableViewModel steel, IGraphWithTableViewModel concrete, ISlsEnvelopesSelectionHandlerViewModel envelopeSelectionHandler, IGraphWithTableViewModel crackOpening, IGraphWithTableViewModel allowableMomentChart, IScageFile scageFile)
            : base(scageFile)
        {
           

            EnvelopeSelectionHandler = envelopeSelectionHandler;
            SteelStressCheckChart = steel;
            // In every chart the x axis holds the checked quantity and the y axis holds level z,
            // hence "Z:" for the y tooltip.
            SteelStressCheckChart.GraphXTooltipDataLabel = "σ:";
            SteelStressCheckChart.GraphYTooltipDataLabel = $"Z:";
            SteelStressCheckChart.ShowLeftAndRightLegend = true;
            AllowableMomentChart = allowableMomentChart;
            AllowableMomentChart.ShowLeftAndRightLegend = true;
            ConcreteStressCheckChart = concrete;
            ConcreteStressCheckChart.GraphXTooltipDataLabel = "σ:";
            ConcreteStressCheckChart.GraphYTooltipDataLabel = $"Z:";
            ConcreteStressCheckChart.ShowLeftAndRightLegend = true;
            CrackOpeningCheckChart = crackOpening;
            CrackOpeningCheckChart.GraphXTooltipDataLabel = "wk:";
            CrackOpeningCheckChart.GraphYTooltipDataLabel = $"Z:";
            CrackOpeningCheckChart.ShowLeftAndRightLegend = true;

            UpdateChartsTitle();
        }

        /// <summary>
        /// Rebuilds axis titles, unit strings and left/right legends for all four charts from the
        /// current unit system and phasage parameters. It must run again whenever either of these
        /// may have changed, which is why the constructor, UpdateGraphs and Refresh all call it.
        /// Table titles put the unit on a second line through "\n". In string concatenation a null
        /// unit simply becomes empty, while the ?? "" fallback covers the unit properties that are
        /// assigned on their own.
        /// </summary>
        private void UpdateChartsTitle()
        {
            AllowableMomentChart.GraphYTitle = "z [" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
            AllowableMomentChart.TableYTitle = $"z\n[" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
            AllowableMomentChart.YUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) ?? "";
            // The moment axis unit is the torque unit divided by the localized per-cage text.
            // XUnit below builds the same string without the brackets.
            AllowableMomentChart.GraphXTitle = $"{LocalizationProvider.Get("SlsAllowableBendingMoment")} [{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, ProjectInfos.UnitSystem)}/{LocalizationProvider.Get("Cage_")}]";
            AllowableMomentChart.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, ProjectInfos.UnitSystem) + "/" + LocalizationProvider.Get("Cage_");
            AllowableMomentChart.LeftLegend = Project.Phasage.PhasageParameters.LeftLegendOfGraph;
            AllowableMomentChart.RightLegend = Project.Phasage.PhasageParameters.RightLegendOfGraph;
            SteelStressCheckChart.GraphYTitle = "z [" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
            SteelStressCheckChart.TableYTitle = "z\n[" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
            SteelStressCheckChart.YUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) ?? "";
            SteelStressCheckChart.GraphXTitle = $"{LocalizationProvider.Get("SteelStressCheckChartTitle")} [{DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem)}]";
            SteelStressCheckChart.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem) ?? "";
            SteelStressCheckChart.LeftLegend = Project.Phasage.PhasageParameters.LeftLegendOfGraph;
            SteelStressCheckChart.RightLegend = Project.Phasage.PhasageParameters.RightLegendOfGraph;
            ConcreteStressCheckChart.GraphYTitle = "z [" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
            ConcreteStressCheckChart.TableYTitle = $"z\n[" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
            ConcreteStressCheckChart.YUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) ?? "";
            ConcreteStressCheckChart.GraphXTitle = $"{LocalizationProvider.Get("ConcreteStressCheckChartTitle")} [{DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem)}]";
            ConcreteStressCheckChart.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, ProjectInfos.UnitSystem) ?? "";
            ConcreteStressCheckChart.LeftLegend = Project.Phasage.PhasageParameters.LeftLegendOfGraph;
            ConcreteStressCheckChart.RightLegend = Project.Phasage.PhasageParameters.RightLegendOfGraph;
            CrackOpeningCheckChart.GraphYTitle = "z [" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
            CrackOpeningCheckChart.TableYTitle = $"z\n[" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
            CrackOpeningCheckChart.YUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) ?? "";
            CrackOpeningCheckChart.GraphXTitle = $"{LocalizationProvider.Get("CrackOpeningChartTitle")} [{DataFormatToStringConverter.Convert(EnumDataFormat.MilimeterLength, ProjectInfos.UnitSystem)}]";
            CrackOpeningCheckChart.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MilimeterLength, ProjectInfos.UnitSystem) ?? "";
            CrackOpeningCheckChart.LeftLegend = Project.Phasage.PhasageParameters.LeftLegendOfGraph;
            CrackOpeningCheckChart.RightLegend = Project.Phasage.PhasageParameters.RightLegendOfGraph;
        }

        #region Bindings
        /// <summary>
        /// The value is stored on ProjectInfos rather than in this view model. StackUndo is given
        /// the new value, the old value and the property name, and whatever it returns is what gets
        /// stored.
        /// </summary>
        public bool EnableCrackOpening
        {
            get { return ProjectInfos.EnableCrackOpening; }
            set
            {
                ProjectInfos.EnableCrackOpening = StackUndo(value, ProjectInfos.EnableCrackOpening, nameof(EnableCrackOpening));
                OnPropertyChanged(nameof(EnableCrackOpening));
                // A RefreshMessage is broadcast so that other listeners react to the toggle.
                // IsCrackOpeningVisible also depends on this value; it is not re-raised here but
                // in Refresh.
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            }
        }

        public IGraphWithTableViewModel AllowableMomentChart { get; }
        public IGraphWithTableViewModel SteelStressCheckChart { get; }
        public IGraphWithTableViewModel ConcreteStressCheckChart { get; }

        public IGraphWithTableViewModel CrackOpeningCheckChart { get; }

        /// <summary>
        /// When no envelope is selected this falls back to Permanent. That fallback also makes the
        /// crack-opening option visible.
        /// </summary>
        public EnumSlsSituation Situation => Project.Phasage.SelectedEnvelope?.SlsSituation ?? EnumSlsSituation.Permanent;




        /// <summary>
        /// The resource key is built from the enum member name, for example Permanent gives
        /// "EnumSlsSituation_Permanent". Renaming an enum member therefore needs a matching
        /// resource key.
        /// </summary>
        public string SituationLocalizedText => LocalizationProvider.Get($"EnumSlsSituation_{Situation}");


        public EnumGraphTable ShowGraphTable
        {
            get { return _showGraphTable; }
            set
            {
                // The field is stored before ChangeTableVisibility runs, because that method reads
                // the property to decide which command to execute.
                _showGraphTable = value;
                ChangeTableVisibility();
                OnPropertyChanged(nameof(ShowGraphTable));
            }
        }

        /// <summary>
        /// Any value other than Graph switches all charts to table view. The null-conditional calls
        /// skip a chart or command that is null instead of throwing.
        /// </summary>
        private void ChangeTableVisibility()
        {
            if (ShowGraphTable == EnumGraphTable.Graph)
            {
                AllowableMomentChart?.ShowGraphCommand?.Execute(null);
                SteelStressCheckChart?.ShowGraphCommand?.Execute(null);
                ConcreteStressCheckChart?.ShowGraphCommand?.Execute(null);
                CrackOpeningCheckChart?.ShowGraphCommand?.Execute(null);
            }
            else
            {
                AllowableMomentChart?.ShowTableCommand?.Execute(null);
                SteelStressCheckChart?.ShowTableCommand?.Execute(null);
                ConcreteStressCheckChart?.ShowTableCommand?.Execute(null);
                CrackOpeningCheckChart?.ShowTableCommand?.Execute(null);
            }

        }

        #endregion

        /// <summary>
        /// Runs synchronously and returns a completed task on every path. The order of steps is:
        /// licence check, clear and render empty charts so stale curves disappear, load results,
        /// validate the cage, guard against missing data, then draw. GraphReloadingVisibility is
        /// Visible while loading, Collapsed when an exit happens after loading, and Hidden after a
        /// successful draw.
        /// </summary>
        public override Task ReloadResults()
        {
            var instance = ServiceLocator.Current.GetInstance<ILicenceProvider>();
            // LogIn(null) runs before IsLoggedScage is read. When the login does not succeed, the
            // user gets the no-licence message and the charts keep whatever series they already
            // had, since clearing comes later.
            instance.LogIn(null);
            if (!instance.IsLoggedScage)
            {
                ServiceLocator.Current.GetInstance<IMessenger>().Send(UserErrorMessage.NoLicenceErrorMessage);
                return Task.CompletedTask;
            }
            GraphReloadingVisibility = Visibility.Visible;
            // Fresh collections are required here because UpdateGraphs and every helper only Add
            // to SeriesCollection. Without these replacements, series from earlier reloads would
            // pile up on the charts.
            AllowableMomentChart.SeriesCollection = new SeriesCollection();
            SteelStressCheckChart.SeriesCollection = new SeriesCollection();
            ConcreteStressCheckChart.SeriesCollection = new SeriesCollection();
            CrackOpeningCheckChart.SeriesCollection = new SeriesCollection();
            // The charts are rendered empty before the slower loading and drawing steps, so no
            // stale data stays visible while results load or if an early exit follows.
            AllowableMomentChart.Render();
            SteelStressCheckChart.Render();
            ConcreteStressCheckChart.Render();
            CrackOpeningCheckChart.Render();

            // Results have to be loaded into the context before SelectedEnvelope and its
            // Module2Results are read below.
            ResultsLoaderHelper.LoadAllResults(_context);

            var envelope = Project.Phasage.SelectedEnvelope;
            // The cage is validated against the project and its infos. An invalid cage ends the
            // reload after the charts were cleared, so the user is left with empty charts rather
            // than outdated curves.
            var validatableCage = new ValidatableRectangularCage(Project.Cage, Project, ProjectInfos);
            validatableCage.Validate();

            if (Project?.Phasage?.Envelopes == null || envelope == null || Project.Phasage.Envelopes.Count < 0 || !validatableCage.IsValid)
            {
                GraphReloadingVisibility = Visibility.Collapsed;
                return Task.CompletedTask;
            }

            // AddMaxConcreteSeries and AddMaxSteelSeries index Module2Results[0].LoadResults
            // directly, including its last entry. This guard keeps them from running when the
            // first phase has no load results or when there is no phase at all.
            if (Project.Phasage.SelectedEnvelope.Module2Results == null || Project.Phasage.SelectedEnvelope.Module2Results.Count == 0 || Project.Phasage.SelectedEnvelope.Module2Results[0].LoadResults.Count == 0)
            {
                GraphReloadingVisibility = Visibility.Collapsed;
                return Task.CompletedTask;
            }
            // SelectedEnvelope is read again here; it is the same property that was captured in
            // the local variable envelope above.
            UpdateGraphs(Project.Phasage.SelectedEnvelope);
            GraphReloadingVisibility = Visibility.Hidden;
            // Calls the base implementation, not this class's Refresh override, so the envelope
            // handler refresh and the property notifications defined below are not repeated at
            // this point.
            base.Refresh();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Draws every series for one envelope and then derives the axis ranges. All extremes are
        /// reset first, because the helpers only widen them. The concrete seed uses the frequent
        /// allowed stress for Frequent and the quasi-permanent one otherwise, mirrored for the
        /// minimum. Example: allowed 15 MPa with plotted concrete stresses from -8 to 12 keeps the
        /// extent at -15..15. The 5% margin of the 30 MPa span then gives a graph range of
        /// -16.5..16.5.
        /// </summary>
        private void UpdateGraphs(IEnvelope envelope)
        {
            _maxSteel = double.MinValue;
            _minSteel = double.MaxValue;
            _maxConcrete = double.MinValue;
            _minAllowableMoment = double.MaxValue;
            _maxAllowableMoment = double.MinValue;
            _minConcrete = double.MaxValue;
            _graphmaxConcrete = envelope.SlsSituation == EnumSlsSituation.Frequent
                ? DataFormatter.Formater(Project.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                : DataFormatter.Formater(Project.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
            _graphminConcrete = envelope.SlsSituation == EnumSlsSituation.Frequent
                ? -DataFormatter.Formater(Project.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                : -DataFormatter.Formater(Project.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
            _maxCrack = double.MinValue;
            _minCrack = double.MaxValue;
            _yMin = double.PositiveInfinity;
            _yMax = double.NegativeInfinity;
            // The concrete limit lines are added first, so they come before any phase or envelope
            // series in that chart's collection.
            AddMaxConcreteSeries(envelope.Module2Results, envelope.SlsSituation);
            // The zone extremes start at 0, so maxSteel is at least 0 and minSteel at most 0. The
            // steel axis therefore always includes 0 and the dashed allowed-stress outline.
            AddMaxSteelSeries(envelope, envelope.Module2Results, out var maxSteelCage, out var minSteelCage);
            var maxSteel = Math.Max(_maxSteel, maxSteelCage);
            var minSteel = Math.Min(_minSteel, minSteelCage);
            // ShowPhasesGraph chooses between one series set per phase and a single boundary
            // envelope per quantity. In the envelope branch, crack opening is only requested for
            // the Permanent situation, matching IsCrackOpeningVisible.
            if (Project.Phasage.PhasageParameters.ShowPhasesGraph)
            {
                GeneratePhaseGraphs(envelope.Module2Results,false);
            }
            else
            {
                var listOfGraph2 = new List<EnumGraph>
                {
                    EnumGraph.SlsDeltaAllowableBending,
                    EnumGraph.SlsAllowableBending,
                    EnumGraph.SlsConcreteStress,
                    EnumGraph.SlsSteelStress
                };
                if (envelope.SlsSituation == EnumSlsSituation.Permanent)
                    listOfGraph2.Add(EnumGraph.SlsCrack);
                AddGraphEnvelope(envelope, listOfGraph2);
            }
            UpdateChartsTitle();
            // The table X values are the rounded extremes, and the graph range adds 5% of their
            // span on each side. For example, -200..300 gives a graph range of -225..325.
            AllowableMomentChart.XMinValue = Math.Round(_minAllowableMoment, 2);
            AllowableMomentChart.XMaxValue = Math.Round(_maxAllowableMoment, 2);
            // All four charts share _yMin/_yMax, so their vertical axes line up level for level.
            AllowableMomentChart.GraphYMaxValue = _yMax;
            AllowableMomentChart.GraphYMinValue = _yMin;
            AllowableMomentChart.GraphXMinValue = AllowableMomentChart.XMinValue - 0.05 * (AllowableMomentChart.XMaxValue - AllowableMomentChart.XMinValue);
            AllowableMomentChart.GraphXMaxValue = AllowableMomentChart.XMaxValue + 0.05 * (AllowableMomentChart.XMaxValue - AllowableMomentChart.XMinValue);

            //add cage max steel
            maxSteel = Math.Max(_maxSteel, maxSteel);
            // After drawing, _minSteel/_maxSteel hold the extremes of the plotted curves only.
            // minSteel/maxSteel combine those with the allowed-zone extremes from
            // AddMaxSteelSeries.
            minSteel = Math.Min(_minSteel, minSteel);

            // The table X values use the plotted steel extremes, while the graph range below uses
            // the combined ones. Example: zones up to 250 and plotted values from -180 to 200 give
            // a span of 430 and a graph range of -201.5..271.5.
            SteelStressCheckChart.XMinValue = Math.Round(_minSteel, 2);
            SteelStressCheckChart.XMaxValue = Math.Round(_maxSteel, 2);
            SteelStressCheckChart.GraphYMaxValue = _yMax;
            SteelStressCheckChart.GraphYMinValue = _yMin;
            SteelStressCheckChart.GraphXMaxValue = maxSteel + 0.05 * (maxSteel - minSteel);
            SteelStressCheckChart.GraphXMinValue = minSteel - 0.05 * (maxSteel - minSteel);

            // The concrete extent keeps the allowed-stress seed unless the plotted stresses reach
            // past it.
            _graphmaxConcrete = Math.Max(_maxConcrete, _graphmaxConcrete);
            _graphminConcrete = Math.Min(_minConcrete, _graphminConcrete);
            ConcreteStressCheckChart.XMinValue = Math.Round(_minConcrete, 2);
            ConcreteStressCheckChart.XMaxValue = Math.Round(_maxConcrete, 2);
            ConcreteStressCheckChart.GraphYMaxValue = _yMax;
            ConcreteStressCheckChart.GraphYMinValue = _yMin;
            ConcreteStressCheckChart.GraphXMaxValue = _graphmaxConcrete + 0.05 * (_graphmaxConcrete - _graphminConcrete);
            ConcreteStressCheckChart.GraphXMinValue = _graphminConcrete - 0.05 * (_graphmaxConcrete - _graphminConcrete);
            // The crack chart has no allowed-value seed. Its range comes only from the crack
            // extremes collected while drawing.
            CrackOpeningCheckChart.XMinValue = Math.Round(_minCrack, 2);
            CrackOpeningCheckChart.XMaxValue = Math.Round(_maxCrack, 2);
            CrackOpeningCheckChart.GraphYMaxValue = _yMax;
            CrackOpeningCheckChart.GraphYMinValue = _yMin;
            CrackOpeningCheckChart.GraphXMaxValue = _maxCrack + 0.05 * (_maxCrack - _minCrack);
            CrackOpeningCheckChart.GraphXMinValue = _minCrack - 0.05 * (_maxCrack - _minCrack);
            // The charts are rendered only after every range is set, so each one draws once with
            // its final axes.
            AllowableMomentChart.Render();
            SteelStressCheckChart.Render();
            ConcreteStressCheckChart.Render();
            CrackOpeningCheckChart.Render();
        }

        /// <summary>
        /// Draws boundary envelopes across phases instead of per-phase curves. resultsNeg keeps
        /// only phases whose limit state is Sls or Sls_Uls. Each BoundaryDiagramService receives
        /// two selectors per load section, one for the positive side and one for the negative side,
        /// and its Calculate result goes to GenerateEnvelope together with the target chart's
        /// collection. Of the four callbacks, the first two assign the x extremes and replace
        /// earlier values, while the last two only widen the shared level range.
        /// </summary>
        private void AddGraphEnvelope(IEnvelope envelope, List<EnumGraph> graphAsked)
        {
            var boundaryDiagramService = new RectangularGraphGenerationService(Project, ProjectInfos, envelope, EnumSlsUls.Sls);
            var resultsNeg = envelope.Module2Results.Where(x => x.Phase.LimitState is EnumLimitState.Sls or EnumLimitState.Sls_Uls).ToList();
            foreach (var letter in graphAsked)
            {
                List<IBoundaryDiagramResult> diagramResults = null;
                switch (letter)
                {
                    // This case reuses GeneratePhaseGraphs with showOnlyBending true. Only moment
                    // series are added, but the steel, concrete and crack extremes are still
                    // widened. Because this case comes first in the list, the later steel and
                    // concrete cases overwrite those extremes through their callbacks.
                    case EnumGraph.SlsAllowableBending:
                        GeneratePhaseGraphs(envelope.Module2Results,true);
                        break;
                    case EnumGraph.SlsSteelStress:
                        // Both sides require both flexural results, otherwise NaN is returned. The
                        // positive side takes the larger of S2 under positive bending and S1 under
                        // negative bending. The negative side is minus the larger of S1 under
                        // positive and S2 under negative bending. Example: S2+ 120, S1+ 30, S1-
                        // 80, S2- 40 give 120 and -40.
                        diagramResults = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(resultsNeg,
                                (container, load) =>
                                {
                                    if (load.Results?.SlsCheck?.PositiveFlexural == null || load.Results?.SlsCheck?.NegativeFlexural == null)
                                        return double.NaN;
                                    return Math.Max(DataFormatter.Formater(load.Results.SlsCheck.PositiveFlexural.SigmaS2, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                                        DataFormatter.Formater(load.Results.SlsCheck.NegativeFlexural.SigmaS1, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                                },
                                (container, load) =>
                                {
                                    if (load.Results?.SlsCheck?.PositiveFlexural == null ||
                                        load.Results?.SlsCheck?.NegativeFlexural == null)
                                        return double.NaN;
                                    return -Math.Max(DataFormatter.Formater(load.Results.SlsCheck.PositiveFlexural.SigmaS1, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                                        DataFormatter.Formater(load.Results.SlsCheck.NegativeFlexural.SigmaS2, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                                })
                            .Calculate();
                        boundaryDiagramService.GenerateEnvelope(diagramResults, resultsNeg, SteelStressCheckChart.SeriesCollection, EnumSlsUls.Sls, letter, "S2",
                            x => { _minSteel = x; },
                            x => { _maxSteel = x; },
                            x => { _yMin = Math.Min(_yMin, x); },
                            x => { _yMax = Math.Max(_yMax, x); }, 0.2, LineStyle.Solid, null, null);
                        break;
                    case EnumGraph.SlsConcreteStress:
                        // Unlike the steel case, each side here depends only on its own flexural
                        // result. Positive-side concrete stress plots as positive, and
                        // negative-side stress plots negated.
                        diagramResults = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(resultsNeg, (container, load) =>
                            {
                                if (load.Results?.SlsCheck?.PositiveFlexural == null)
                                    return double.NaN;
                                return DataFormatter.Formater(load.Results.SlsCheck.PositiveFlexural.SigmaC, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
                            },
                            (container, load) =>
                            {
                                if (load.Results?.SlsCheck?.NegativeFlexural == null)
                                    return double.NaN;
                                return -DataFormatter.Formater(load.Results.SlsCheck.NegativeFlexural.SigmaC, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem);
                            })
                            .Calculate();
                        boundaryDiagramService.GenerateEnvelope(diagramResults, resultsNeg, ConcreteStressCheckChart.SeriesCollection, EnumSlsUls.Sls, letter, "σ",
                            x => { _minConcrete = x; },
                            x => { _maxConcrete = x; },
                            x => { _yMin = Math.Min(_yMin, x); },
                            x => { _yMax = Math.Max(_yMax, x); }, 0.2, LineStyle.Solid, null, null);
                        break;
                    case EnumGraph.SlsCrack:
                        // Each side is guarded by the presence of its flexural result and of
                        // CrackResults (null when crack opening is not requested), as in
                        // GeneratePhaseGraphs. The negative-face width is plotted
                        // positive and the positive-face width is plotted negated, which matches
                        // the convention in GeneratePhaseGraphs.
                        diagramResults = new BoundaryDiagramService<IPhaseResult, ILoadsSectionResults>(resultsNeg,
                                (container, load) =>
                                {
                                    if (load.Results?.SlsCheck?.PositiveFlexural == null || load.Results.SlsCheck.CrackResults == null)
                                        return double.NaN;
                                    return DataFormatter.Formater(load.Results.SlsCheck.CrackResults.Negative.Wk, EnumDataFormat.MilimeterLength).GetDouble(ProjectInfos.UnitSystem);
                                },
                                (container, load) =>
                                {
                                    if (load.Results?.SlsCheck?.NegativeFlexural == null || load.Results.SlsCheck.CrackResults == null)
                                        return double.NaN;
                                    return -DataFormatter.Formater(load.Results.SlsCheck.CrackResults.Positive.Wk, EnumDataFormat.MilimeterLength).GetDouble(ProjectInfos.UnitSystem);
                                })
                            .Calculate();
                        // The crack extremes are assigned from this envelope, replacing the values
                        // left behind by the allowable-bending pass.
                        boundaryDiagramService.GenerateEnvelope(diagramResults, resultsNeg, CrackOpeningCheckChart.SeriesCollection, EnumSlsUls.Sls, letter, "wk",
                            x => { _minCrack = x; },
                            x => { _maxCrack = x; },
                            x => { _yMin = Math.Min(_yMin, x); },
                            x => { _yMax = Math.Max(_yMax, x); }, 0.2, LineStyle.Solid, null, null);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the resistant-moment pair once, then, for each phase with load results, widens the
        /// level range and draws moment, steel, concrete and crack curves in that phase's color.
        /// Extremes are widened even when showOnlyBending is true. A phase's color is taken before
        /// the limit-state test, so ULS phases use up a color too, while phases with no load
        /// results do not.
        /// </summary>
        private void GeneratePhaseGraphs(List<IPhaseResult> resultsMod2, bool showOnlyBending)
        {
            // The option is read once per call. ChangeBendingMomentSignConvention negates every
            // moment and swaps which side feeds the maximum and which feeds the minimum.
            var optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
            var lineColorEnumerator = new LineColorEnumerator();
            // A dashed black pair. Only the + series carries a Graphlegend and ShowInLegend, so
            // the pair shows as a single "Mres" legend entry.
            var moment = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                LineStyle = LineStyle.Dash,
                Color = Colors.Black,
                Title = "Mres+",
                Graphlegend = "Mres",
                ShowInLegend = true,
            };
            var momentMinus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                LineStyle = LineStyle.Dash,
                Color = Colors.Black,
                Title = "Mres-"
            };

            //Ajout du moment admissible
            if (Project.Cage.CageResults.EnvelopeResults == null)
            {
                // Without envelope results, nothing is added to any chart and the per-phase curves
                // are skipped as well, yet the axis ranges are still derived from the reset
                // extremes.
                return;
            }

            // Sections are in descending level order, so each level limit lies 0.2 m inside the first
            // or last section level. This assumes the list holds at least one section.
            var firstLevelLimit = Project.Cage.CageResults.EnvelopeResults.SectionValidityDomain[0].Level - Length.FromMeters(0.2);
            var lastLevelLimit = Project.Cage.CageResults.EnvelopeResults.SectionValidityDomain[Project.Cage.CageResults.EnvelopeResults.SectionValidityDomain.Count - 1].Level + Length.FromMeters(0.2);
            foreach (var section in Project.Cage.CageResults.EnvelopeResults.SectionValidityDomain)
            {
                // The level is converted to the display length unit and rounded to two decimals
                // before plotting.
                var y = Math.Round(DataFormatter.Formater(section.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem), 2);
                // Levels within 0.2 m of either end get x = 0 and leave the extremes untouched.
                // Example: first level -0.5 and last -20.5 give limits of -0.7 and -20.3. A
                // section at -0.6 or -20.4 is zeroed, while one at exactly -0.7 is drawn normally
                // because both tests are strict.
                if (section.Level > firstLevelLimit || section.Level < lastLevelLimit)
                {
                    moment.DataPointValues.Add(new DataPoint(0, y));
                    momentMinus.DataPointValues.Add(new DataPoint(0, y));
                    continue;
                }
                var resMoment = section.Sls.ResistantBending;
                // When ResistantBending is missing, both values are NaN and NaN points are added
                // to the series.
                double resM, resMMinus = double.NaN;
                if (resMoment != null)
                {
                    resM = Math.Round(DataFormatter.Formater(resMoment.Positive, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(ProjectInfos.UnitSystem), 2);
                    resMMinus = Math.Round(DataFormatter.Formater(resMoment.Negative, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(ProjectInfos.UnitSystem), 2);
                }
                else
                {
                    resM = double.NaN;
                    resMMinus = double.NaN;
                }
                // With the flipped convention, the negated negative resistance bounds the top and
                // the negated positive resistance bounds the bottom. Example: Positive 300 and
                // Negative -250 become -300 and 250, so the maximum takes 250 and the minimum
                // takes -300.
                if (optionFile.ChangeBendingMomentSignConvention)
                {
                    resM = -resM;
                    resMMinus = -resMMinus;
                    _maxAllowableMoment = Common.Utils.NoNaNMax(_maxAllowableMoment, resMMinus);
                    _minAllowableMoment = Common.Utils.NoNaNMin(_minAllowableMoment, resM);
                }
                else
                {
                    _maxAllowableMoment = Common.Utils.NoNaNMax(_maxAllowableMoment, resM);
                    _minAllowableMoment = Common.Utils.NoNaNMin(_minAllowableMoment, resMMinus);
                }

                moment.DataPointValues.Add(new DataPoint(resM, y));
                momentMinus.DataPointValues.Add(new DataPoint(resMMinus, y));
            }
            // The resistant pair goes into the moment chart before any phase series.
            AllowableMomentChart.SeriesCollection.Add(moment);
            AllowableMomentChart.SeriesCollection.Add(momentMinus);
            //Ajout des courbes de contraintes
            foreach (var phaseResult in resultsMod2)
            {
                // Load results are assumed to be ordered with the last entry as the lowest level
                // and the first as the highest. The depth range uses the display z unit, as the
                // plotted points do. A phase without load sections is skipped.
                if (phaseResult.LoadResults.Count == 0)
                    continue;
                _yMin = Math.Min(_yMin, DataFormatter.Formater(phaseResult.LoadResults[phaseResult.LoadResults.Count - 1].Loads.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem));
                _yMax = Math.Max(_yMax, DataFormatter.Formater(phaseResult.LoadResults[0].Loads.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem));

                // The color is read before MoveNext, so the first phase gets the enumerator's
                // starting color.
                var phaseColor = lineColorEnumerator.Current;
                lineColorEnumerator.MoveNext();
                // Only phases whose limit state is neither Uls nor None are drawn. The level range
                // above was already widened for every phase with load results, including ULS ones.
                if (phaseResult.Phase.LimitState != EnumLimitState.Uls
                    && phaseResult.Phase.LimitState != EnumLimitState.None)
                {
                    // Each quantity gets a + and a - series in the phase color. Only the + series
                    // carries a Graphlegend and ShowInLegend, so the legend lists one entry per
                    // quantity per phase, while the titles still name each side on a second line.
                    var serieSigmaS2Plus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(),
                        StrokeThickness = 2,
                        LineStyle = LineStyle.Solid,
                        Color = phaseColor,
                        Title = phaseResult.Phase.GetComputedName() + "\nS2+",
                        Graphlegend = phaseResult.Phase.GetComputedName() + " S2",
                        ShowInLegend = true,
                    };
                    var serieSigmaS2Minus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(),
                        StrokeThickness = 2,
                        LineStyle = LineStyle.Solid,
                        Color = phaseColor,
                        Title = phaseResult.Phase.GetComputedName() + "\nS2-"
                    };
                    var serieSigmaCPlus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(),
                        StrokeThickness = 2,
                        LineStyle = LineStyle.Solid,
                        Color = phaseColor,
                        Title = phaseResult.Phase.GetComputedName() + "\nσc+",
                        Graphlegend = phaseResult.Phase.GetComputedName() + " σc",
                        ShowInLegend = true,
                    };
                    var serieSigmaCMinus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(),
                        StrokeThickness = 2,
                        LineStyle = LineStyle.Solid,
                        Color = phaseColor,
                        Title = phaseResult.Phase.GetComputedName() + "\nσc-"
                    };
                    var serieWkPlus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(),
                        StrokeThickness = 2,
                        LineStyle = LineStyle.Solid,
                        Color = phaseColor,
                        Title = phaseResult.Phase.GetComputedName() + "\nwk+",
                        Graphlegend = phaseResult.Phase.GetComputedName() + " wk",
                        ShowInLegend = true,
                    };
                    var serieWkMinus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(),
                        StrokeThickness = 2,
                        LineStyle = LineStyle.Solid,
                        Color = phaseColor,
                        Title = phaseResult.Phase.GetComputedName() + "\nwk-"
                    };
                    var serieMomentPlus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(),
                        StrokeThickness = 2,
                        LineStyle = LineStyle.Solid,
                        Color = phaseColor,
                        Title = phaseResult.Phase.GetComputedName() + "\nM+",
                        Graphlegend = phaseResult.Phase.GetComputedName() + " M",
                        ShowInLegend = true,
                    };
                    var serieMomentMinus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(),
                        StrokeThickness = 2,
                        LineStyle = LineStyle.Solid,
                        Color = phaseColor,
                        Title = phaseResult.Phase.GetComputedName() + "\nM-"
                    };

                    // Points are added in LoadResults order. xValue holds the rounded level and is
                    // used as the DataPoint's second coordinate.
                    for (var j = 0; j < phaseResult.LoadResults.Count; j++)
                    {
                        var loadResult = phaseResult.LoadResults[j];
                        var xValue = Math.Round(DataFormatter.Formater(loadResult.Loads.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem), 2);
                        // The same section-based limits are applied to load levels. Near-end
                        // levels get zero points for the moment, steel and crack series, no point
                        // in either concrete series, and no extreme updates.
                        if (loadResult.Loads.Level > firstLevelLimit || loadResult.Loads.Level < lastLevelLimit)
                        {
                            serieMomentMinus.DataPointValues.Add(new DataPoint(0, xValue));
                            serieMomentPlus.DataPointValues.Add(new DataPoint(0, xValue));
                            serieSigmaS2Plus.DataPointValues.Add(new DataPoint(0, xValue));
                            serieSigmaS2Minus.DataPointValues.Add(new DataPoint(0, xValue));
                            serieWkPlus.DataPointValues.Add(new DataPoint(0, xValue));
                            serieWkMinus.DataPointValues.Add(new DataPoint(0, xValue));
                            continue;
                        }

                        // The moments come from the load's Sls MPos/MNeg and widen the same
                        // allowable-moment extremes as the resistant curves, so the moment axis
                        // covers both.
                        var valueMomentPlus = DataFormatter.Formater(loadResult.Loads.Sls.MPos, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(ProjectInfos.UnitSystem);
                        var valueMomentMinus = DataFormatter.Formater(loadResult.Loads.Sls.MNeg, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(ProjectInfos.UnitSystem);
                        if (optionFile.ChangeBendingMomentSignConvention)
                        {
                            valueMomentMinus = -valueMomentMinus;
                            valueMomentPlus = -valueMomentPlus;
                            _maxAllowableMoment = Common.Utils.NoNaNMax(_maxAllowableMoment, valueMomentMinus);
                            _minAllowableMoment = Common.Utils.NoNaNMin(_minAllowableMoment, valueMomentPlus);
                        }
                        else
                        {
                            _maxAllowableMoment = Common.Utils.NoNaNMax(_maxAllowableMoment, valueMomentPlus);
                            _minAllowableMoment = Common.Utils.NoNaNMin(_minAllowableMoment, valueMomentMinus);
                        }

                        serieMomentMinus.DataPointValues.Add(new DataPoint(valueMomentMinus, xValue));
                        serieMomentPlus.DataPointValues.Add(new DataPoint(valueMomentPlus, xValue));

                        // Each flexural side may be missing. A missing side gives NaN for both of
                        // its steel stresses.
                        var valueSigmaS2Positive = loadResult.Results.SlsCheck.PositiveFlexural != null
                            ? DataFormatter.Formater(loadResult.Results.SlsCheck.PositiveFlexural.SigmaS2, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                            : double.NaN;
                        var valueSigmaS1Positive = loadResult.Results.SlsCheck.PositiveFlexural != null
                            ? DataFormatter.Formater(loadResult.Results.SlsCheck.PositiveFlexural.SigmaS1, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                            : double.NaN;

                        var valueSigmaS2Negative = loadResult.Results.SlsCheck.NegativeFlexural != null
                            ? DataFormatter.Formater(loadResult.Results.SlsCheck.NegativeFlexural.SigmaS2, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                            : double.NaN;
                        var valueSigmaS1Negative = loadResult.Results.SlsCheck.NegativeFlexural != null
                            ? DataFormatter.Formater(loadResult.Results.SlsCheck.NegativeFlexural.SigmaS1, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                            : double.NaN;
                        // NaN has to be filtered out before these comparisons, because Math.Max
                        // returns NaN whenever either argument is NaN and that would wipe out the
                        // running extreme.
                        if (!double.IsNaN(valueSigmaS2Positive))
                        {
                            _maxSteel = Math.Max(_maxSteel, valueSigmaS2Positive);
                        }
                        if (!double.IsNaN(valueSigmaS1Negative))
                        {
                            _maxSteel = Math.Max(_maxSteel, valueSigmaS1Negative);
                        }

                        // The plotted value uses Math.Max directly, so the point becomes NaN when
                        // either side is missing. Example: S2+ 150 and S1- 90 plot 150, while S1+
                        // 20 and S2- 60 plot -60.
                        var serieSigmaS2PlusValue = Math.Max(valueSigmaS1Negative, valueSigmaS2Positive);
                        if (!double.IsNaN(valueSigmaS1Positive))
                        {
                            _minSteel = Math.Min(_minSteel, -valueSigmaS1Positive);
                        }
                        if (!double.IsNaN(valueSigmaS2Negative))
                        {
                            _minSteel = Math.Min(_minSteel, -valueSigmaS2Negative);
                        }
                        var serieSigmaS2MinusValue = -Math.Max(valueSigmaS1Positive, valueSigmaS2Negative);
                        serieSigmaS2Plus.DataPointValues.Add(new DataPoint(serieSigmaS2PlusValue, xValue));
                        serieSigmaS2Minus.DataPointValues.Add(new DataPoint(serieSigmaS2MinusValue, xValue));

                        // Example: positive-side concrete stress 9 and negative-side 7 plot as 9
                        // and -7. They can widen _maxConcrete to at least 9 and _minConcrete to at
                        // most -7.
                        var valueC = loadResult.Results.SlsCheck.PositiveFlexural != null
                            ? DataFormatter.Formater(loadResult.Results.SlsCheck.PositiveFlexural.SigmaC, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                            : double.NaN;
                        var valueSigmaCNegative = loadResult.Results.SlsCheck.NegativeFlexural != null
                            ? DataFormatter.Formater(loadResult.Results.SlsCheck.NegativeFlexural.SigmaC, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem)
                            : double.NaN;
                        if (!double.IsNaN(valueC))
                        {
                            _maxConcrete = Math.Max(_maxConcrete, valueC);
                        }
                        if (!double.IsNaN(valueSigmaCNegative))
                        {
                            _minConcrete = Math.Min(_minConcrete, -valueSigmaCNegative);
                        }
                        serieSigmaCPlus.DataPointValues.Add(new DataPoint(valueC, xValue));
                        serieSigmaCMinus.DataPointValues.Add(new DataPoint(-valueSigmaCNegative, xValue));

                        // Missing CrackResults make both crack points NaN. The + series reads the
                        // Negative result's Wk and the - series reads the Positive result's Wk.
                        var serieWkPlusValue = loadResult.Results.SlsCheck.CrackResults != null
                            ? DataFormatter.Formater(loadResult.Results.SlsCheck.CrackResults.Negative.Wk, EnumDataFormat.MilimeterLength).GetDouble(ProjectInfos.UnitSystem)
                            : double.NaN;
                        var serieWkMinusValue = loadResult.Results.SlsCheck.CrackResults != null
                            ? -DataFormatter.Formater(loadResult.Results.SlsCheck.CrackResults.Positive.Wk, EnumDataFormat.MilimeterLength).GetDouble(ProjectInfos.UnitSystem)
                            : double.NaN;
                        if (!double.IsNaN(serieWkPlusValue))
                        {
                            _maxCrack = Math.Max(_maxCrack, serieWkPlusValue);
                        }
                        if (!double.IsNaN(serieWkMinusValue))
                        {
                            _minCrack = Math.Min(_minCrack, serieWkMinusValue);
                        }
                        serieWkPlus.DataPointValues.Add(new DataPoint(serieWkPlusValue, xValue));
                        serieWkMinus.DataPointValues.Add(new DataPoint(serieWkMinusValue, xValue));
                    }
    
                    // Moment series are always added. The other six are added only when
                    // showOnlyBending is false; the envelope path passes true and draws those
                    // quantities as boundary envelopes instead.
                    AllowableMomentChart.SeriesCollection.Add(serieMomentPlus);
                    AllowableMomentChart.SeriesCollection.Add(serieMomentMinus);
                    if (!showOnlyBending)
                    {
                        SteelStressCheckChart.SeriesCollection.Add(serieSigmaS2Plus);
                        SteelStressCheckChart.SeriesCollection.Add(serieSigmaS2Minus);
                        ConcreteStressCheckChart.SeriesCollection.Add(serieSigmaCPlus);
                        ConcreteStressCheckChart.SeriesCollection.Add(serieSigmaCMinus);
                        CrackOpeningCheckChart.SeriesCollection.Add(serieWkPlus);
                        CrackOpeningCheckChart.SeriesCollection.Add(serieWkMinus);
                    }
                }
            }
        }

        /// <summary>
        /// Draws two vertical dashed black lines at plus and minus the allowed concrete stress for
        /// the situation, frequent or quasi-permanent, and hides them from the table. Example: an
        /// allowed stress of 18 MPa with load levels 0 and -25 gives points (18, 0), (18, -25) and
        /// (-18, 0), (-18, -25), before unit conversion.
        /// </summary>
        private void AddMaxConcreteSeries(List<IPhaseResult> resultsMod2, EnumSlsSituation slsSituation)
        {
            var serieWkPlus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                LineStyle = LineStyle.Dash,
                Color = Colors.Black,
                ShowInTable = false,
            };
            var serieWkMinus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                LineStyle = LineStyle.Dash,
                Color = Colors.Black,
                ShowInTable = false,
            };
            // The lines span between the first and last load levels of the first phase. For a
            // two-point vertical line the order of those levels does not change the drawing.
            var ymin = resultsMod2[0].LoadResults[0].Loads.Level;
            var ymax = resultsMod2[0].LoadResults[resultsMod2[0].LoadResults.Count - 1].Loads.Level;
            var wkmax = slsSituation == EnumSlsSituation.Frequent ? Project.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value : Project.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value;

            serieWkPlus.DataPointValues.Add(new DataPoint(DataFormatter.Formater(wkmax, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem), DataFormatter.Formater(ymin, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
            serieWkPlus.DataPointValues.Add(new DataPoint(DataFormatter.Formater(wkmax, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem), DataFormatter.Formater(ymax, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
            serieWkMinus.DataPointValues.Add(new DataPoint(-DataFormatter.Formater(wkmax, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem), DataFormatter.Formater(ymin, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
            serieWkMinus.DataPointValues.Add(new DataPoint(-DataFormatter.Formater(wkmax, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem), DataFormatter.Formater(ymax, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));


            ConcreteStressCheckChart.SeriesCollection.Add(serieWkPlus);
            ConcreteStressCheckChart.SeriesCollection.Add(serieWkMinus);
        }

        /// <summary>
        /// Builds a stepped outline of the allowed steel stress per zone. Right values plot
        /// positive and left values plot negated, and each zone's value is held from its level down
        /// to the next zone's level. Both series are added even when there are no zones. The out
        /// values start at 0, so maxSteel stays at least 0 and minSteel at most 0.
        /// </summary>
        private void AddMaxSteelSeries(IEnvelope envelope ,List<IPhaseResult> resultsMod2, out double maxSteel, out double minSteel)
        {
            var serieSigmalsPlus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                LineStyle = LineStyle.Dash,
                Color = Colors.Black,
                ShowInTable = false,
            };
            var serieSigmalsMinus = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                LineStyle = LineStyle.Dash,
                Color = Colors.Black,
                ShowInTable = false,
            };
            var ymax = resultsMod2[0].LoadResults[resultsMod2[0].LoadResults.Count - 1].Loads.Level;
            maxSteel = 0;
            minSteel = 0;
            if (envelope.SigmaSlsZones.Count > 0)
            {
                serieSigmalsMinus.DataPointValues.Add(new DataPoint(-DataFormatter.Formater(envelope.SigmaSlsZones[0].SigmaSlsLeft, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                    DataFormatter.Formater(envelope.SigmaSlsZones[0].Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
                serieSigmalsPlus.DataPointValues.Add(new DataPoint(DataFormatter.Formater(envelope.SigmaSlsZones[0].SigmaSlsRight, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                    DataFormatter.Formater(envelope.SigmaSlsZones[0].Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
                maxSteel = Math.Max(maxSteel, DataFormatter.Formater(envelope.SigmaSlsZones[0].SigmaSlsRight, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                minSteel = Math.Min(minSteel, -DataFormatter.Formater(envelope.SigmaSlsZones[0].SigmaSlsLeft, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                // Example: zone 0 at level 0 (left 200, right 240) and zone 1 at -10 (left 160,
                // right 300). The + series becomes (240, 0), (240, -10), (300, -10) and the -
                // series (-200, 0), (-200, -10), (-160, -10), giving maxSteel 300 and minSteel
                // -200.
                for (var i = 1; i < envelope.SigmaSlsZones.Count; i++)
                {
                    serieSigmalsMinus.DataPointValues.Add(
                        new DataPoint(-DataFormatter.Formater(envelope.SigmaSlsZones[i - 1].SigmaSlsLeft, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                            DataFormatter.Formater(envelope.SigmaSlsZones[i].Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
                    serieSigmalsPlus.DataPointValues.Add(
                        new DataPoint(DataFormatter.Formater(envelope.SigmaSlsZones[i - 1].SigmaSlsRight, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                            DataFormatter.Formater(envelope.SigmaSlsZones[i].Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
                    serieSigmalsMinus.DataPointValues.Add(new DataPoint(-DataFormatter.Formater(envelope.SigmaSlsZones[i].SigmaSlsLeft, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                        DataFormatter.Formater(envelope.SigmaSlsZones[i].Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
                    serieSigmalsPlus.DataPointValues.Add(new DataPoint(DataFormatter.Formater(envelope.SigmaSlsZones[i].SigmaSlsRight, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                        DataFormatter.Formater(envelope.SigmaSlsZones[i].Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
                    maxSteel = Math.Max(maxSteel, DataFormatter.Formater(envelope.SigmaSlsZones[i].SigmaSlsRight, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                    minSteel = Math.Min(minSteel, -DataFormatter.Formater(envelope.SigmaSlsZones[i].SigmaSlsLeft, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem));
                }

                // When the last load level of the first phase is numerically lower than the last
                // zone's level, the last zone's values are extended down to that load level.
                // Otherwise the outline stops at the last zone.
                if (ymax < envelope.SigmaSlsZones[envelope.SigmaSlsZones.Count - 1].Level)
                {
                    //Add line to ymax with last value
                    serieSigmalsMinus.DataPointValues.Add(new DataPoint(-DataFormatter.Formater(envelope.SigmaSlsZones[envelope.SigmaSlsZones.Count - 1].SigmaSlsLeft, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                         DataFormatter.Formater(ymax, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
                    serieSigmalsPlus.DataPointValues.Add(new DataPoint(DataFormatter.Formater(envelope.SigmaSlsZones[envelope.SigmaSlsZones.Count - 1].SigmaSlsRight, EnumDataFormat.MegaPascalPressure).GetDouble(ProjectInfos.UnitSystem),
                        DataFormatter.Formater(ymax, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem)));
                }
            }
            SteelStressCheckChart.SeriesCollection.Add(serieSigmalsPlus);
            SteelStressCheckChart.SeriesCollection.Add(serieSigmalsMinus);
        }
        #region Bindings
        /// <summary>
        /// The crack chart needs both the Permanent situation and the option turned on, while the
        /// option toggle only needs Permanent. Both properties are re-raised in Refresh.
        /// </summary>
        public bool IsCrackOpeningVisible => Situation == EnumSlsSituation.Permanent && EnableCrackOpening;
        public bool IsCrackOpeningOptionVisible => Situation == EnumSlsSituation.Permanent;
        #endregion

        #region Visibility

        /// <summary>
        /// The base class receives the file first, then the envelope handler gets the base class's
        /// _context.
        /// </summary>
        public override void SetDatas(IScageFile scageFile)
        {
            base.SetDatas(scageFile);
            EnvelopeSelectionHandler.SetDatas(_context);
        }

        /// <summary>
        /// Only delegates to the envelope handler. Charts are redrawn in ReloadResults, not here.
        /// </summary>
        public override void Update()
        {
            EnvelopeSelectionHandler.Update();
        }

        /// <summary>
        /// Refreshes the envelope handler, rebuilds titles for a possibly changed unit system, and
        /// raises notifications for every derived binding before calling the base refresh. Series
        /// are not redrawn here.
        /// </summary>
        public override void Refresh()
        {
            EnvelopeSelectionHandler.Refresh();

            UpdateChartsTitle();
            OnPropertyChanged(nameof(Situation));
            OnPropertyChanged(nameof(SituationLocalizedText));
            OnPropertyChanged(nameof(IsCrackOpeningVisible));
            OnPropertyChanged(nameof(EnableCrackOpening));
            OnPropertyChanged(nameof(IsCrackOpeningOptionVisible));
            base.Refresh();
        }
        #endregion
        /// <summary>
        /// The base disposal runs first, then the envelope handler is disposed.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            EnvelopeSelectionHandler.Dispose();
        }
    }
}
