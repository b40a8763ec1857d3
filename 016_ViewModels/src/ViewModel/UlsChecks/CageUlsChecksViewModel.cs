/*
 * Builds the ULS check view of a cage as two depth-based charts. One compares the design bending
 * moments of each ULS phase against the cage's resistant moments, and the other compares shear
 * values against the resistant shear. ReloadResults checks the licence, clears both charts, loads
 * results and validates the cage, then UpdateGraphs fills the charts for the selected envelope.
 * GeneratePhaseGraphs adds the series and gathers the x and z extrema in shared fields, which
 * UpdateGraphs turns into axis bounds. Chart titles follow the project unit system and are
 * reapplied on Refresh, SetDatas and each graph update.
 */
using Common;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Licence;
using SydeNo.Localisation;
using Unity;
using UnitsNet;
using ViewModels.Helpers;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.UlsChecks {
  public class CageUlsChecksViewModel : AbstractCageResultViewModel, ICageUlsChecksViewModel {
    #region Commands

    #endregion

    #region Attributes

    /// <summary>
    /// Backing value for ShowGraphTable; the setter also switches both charts between graph and
    /// table.
    /// </summary>
    private EnumGraphTable _showGraphTable;

    #endregion

    #region Getters

    public IGraphWithTableViewModel AllowableBendingMomentChart { get; }
    public IGraphWithTableViewModel AllowableShearChart { get; }

    public IUlsEnvelopesSelectionHandlerViewModel EnvelopeSelectionHandler { get; set; }

    /// <summary>
    /// Falls back to Transient when no envelope is selected, so the situation label always has a
    /// value.
    /// </summary>
    public EnumUlsSituation Situation => Project.Phasage.SelectedEnvelope?.UlsSituation ?? EnumUlsSituation.Transient;

    /// <summary>
    /// Builds the resource key from the enum name, so Transient gives the key
    /// EnumUlsSituation_Transient.
    /// </summary>
    public string SituationLocalizedText => LocalizationProvider.Get($"EnumUlsSituation_{Situation}");

    #endregion

    #region Constructors

    /// <summary>
    /// Running bounds of the plotted x values (moments and shears) and of z. GeneratePhaseGraphs
    /// writes them and UpdateGraphs reads them, and UpdateGraphs resets them before every pass so
    /// values from a previous envelope do not carry over.
    /// </summary>
    private double _minAllowableMoment = double.PositiveInfinity;
    private double _maxAllowableMoment = double.NegativeInfinity;
    private double _maxAllowableShear = double.NegativeInfinity;
    private double _minAllowableShear = double.PositiveInfinity;
    private double _yMin = double.PositiveInfinity;
    private double _yMax = double.NegativeInfinity;

    [InjectionConstructor]
    public CageUlsChecksViewModel(IGraphWithTableViewModel allowableBendigMomentChart, IGraphWithTableViewModel allowableShearChart, IUlsEnvelopesSelectionHandlerViewModel envelopeSelectionHandler, IScageFile scageFile) : base(scageFile) {
      EnvelopeSelectionHandler = envelopeSelectionHandler;

      AllowableBendingMomentChart = allowableBendigMomentChart;
      AllowableShearChart = allowableShearChart;
    }

    #endregion

    #region Public Getter & Setter

    public EnumGraphTable ShowGraphTable {
      get => _showGraphTable;
      // The value is stored before ChangeTableVisibility runs, because that method reads
      // ShowGraphTable to choose which command to execute.
      set {
        _showGraphTable = value;
        ChangeTableVisibility();
        OnPropertyChanged(nameof(ShowGraphTable));
      }
    }

    #endregion

    #region Utils methods

    /// <summary>
    /// Any value other than Graph shows the table. Both charts always switch together, and a chart
    /// or command that is null is skipped.
    /// </summary>
    private void ChangeTableVisibility() {
      if (ShowGraphTable == EnumGraphTable.Graph) {
        AllowableBendingMomentChart?.ShowGraphCommand?.Execute(null);
        AllowableShearChart?.ShowGraphCommand?.Execute(null);
      }
      else {
        AllowableBendingMomentChart?.ShowTableCommand?.Execute(null);
        AllowableShearChart?.ShowTableCommand?.Execute(null);
      }
    }

    #endregion

    #region Methods from ViewModelBased

    /// <summary>
    /// Only the envelope selection handler is updated here; the charts are rebuilt by
    /// ReloadResults.
    /// </summary>
    public override void Update() {
      EnvelopeSelectionHandler.Update();
    }

    #endregion

    #region Methods from IUndoableDataVm

    /// <summary>
    /// Situation and its text are computed from the selected envelope and have no setter, so their
    /// change notifications are raised here to follow a new envelope selection. Titles are
    /// reapplied in case the unit system changed.
    /// </summary>
    public override void Refresh() {
      EnvelopeSelectionHandler.Refresh();
      UpdateChartsTitle();
      OnPropertyChanged(nameof(Situation));
      OnPropertyChanged(nameof(SituationLocalizedText));
      base.Refresh();
    }

    /// <summary>
    /// The base call comes first; the handler then receives _context, and the titles are rebuilt
    /// for the new file's unit system.
    /// </summary>
    public override void SetDatas(IScageFile scageFile) {
      base.SetDatas(scageFile);
      EnvelopeSelectionHandler.SetDatas(_context);
      UpdateChartsTitle();
    }

    #endregion

    #region Implentations of ResultViewModel

    /// <summary>
    /// Runs synchronously and returns an already completed task. Without a Scage licence it only
    /// sends the no-licence message and leaves the charts as they are.
    /// </summary>
    public override Task ReloadResults() {
      ILicenceProvider licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
      licenceProvider.LogIn(null);
      if (!licenceProvider.IsLoggedScage) {
        ServiceLocator.Current.GetInstance<IMessenger>()
          .Send(UserErrorMessage.NoLicenceErrorMessage);
        return Task.CompletedTask;
      }
      // The loading indicator is Visible while reloading, Collapsed when a check below stops the
      // reload, and Hidden once the graphs are drawn.
      GraphReloadingVisibility = Visibility.Visible;
      // Fresh collections must be in place before GeneratePhaseGraphs, which adds into whatever
      // collection each chart holds. Rendering them empty clears the previous curves even when a
      // check below stops the reload.
      AllowableBendingMomentChart.SeriesCollection = new SeriesCollection();
      AllowableShearChart.SeriesCollection = new SeriesCollection();

      AllowableBendingMomentChart.Render();
      AllowableShearChart.Render();

      // Results are loaded before validation and before the checks below, which read the selected
      // envelope and its phase results.
      ResultsLoaderHelper.LoadAllResults(_context);

      Providers.Validation.ModelValidation.Cage.ValidatableRectangularCage cageVal = new Providers.Validation.ModelValidation.Cage.ValidatableRectangularCage(Project.Cage, Project, ProjectInfos);
      cageVal.Validate();

      // On any of these exits both charts stay empty, as rendered above.
      if (Project?.Phasage?.Envelopes == null || Project.Phasage.SelectedEnvelope == null || Project.Phasage.Envelopes.Count < 0 || !cageVal.IsValid) {
        GraphReloadingVisibility = Visibility.Collapsed;
        return Task.CompletedTask;
      }

      // Only the first phase's load results are tested here; later phases without load sections
      // are skipped inside GeneratePhaseGraphs.
      if (Project.Phasage.SelectedEnvelope.Module2Results == null ||
          Project.Phasage.SelectedEnvelope.Module2Results.Count == 0 ||
          Project.Phasage.SelectedEnvelope.Module2Results[0].LoadResults.Count == 0) {
        GraphReloadingVisibility = Visibility.Collapsed;
        return Task.CompletedTask;
      }

      UpdateGraphs(Project.Phasage.SelectedEnvelope);

      GraphReloadingVisibility = Visibility.Hidden;
      // This calls the base Refresh, not this class's override, so the handler and titles are not
      // refreshed again here.
      base.Refresh();
      return Task.CompletedTask;
    }

    /// <summary>
    /// Each chart's x range is padded by 5% of its span on both sides. For example, moments from
    /// -200 to 300 give a span of 500, so the graph runs from -225 to 325. The z range is shared by
    /// both charts.
    /// </summary>
    private void UpdateGraphs(IEnvelope envelope) {
      _minAllowableMoment = double.MaxValue;
      _maxAllowableMoment = double.MinValue;
      _maxAllowableShear = double.MinValue;
      _minAllowableShear = double.MaxValue;
      _yMin = double.MaxValue;
      _yMax = double.MinValue;

      GeneratePhaseGraphs(envelope);

      UpdateChartsTitle();

      AllowableBendingMomentChart.XMinValue = Math.Round(_minAllowableMoment, 2);
      AllowableBendingMomentChart.XMaxValue = Math.Round(_maxAllowableMoment, 2);
      AllowableBendingMomentChart.GraphYMaxValue = _yMax;
      AllowableBendingMomentChart.GraphYMinValue = _yMin;
      AllowableBendingMomentChart.GraphXMinValue = AllowableBendingMomentChart.XMinValue - 0.05 * (AllowableBendingMomentChart.XMaxValue - AllowableBendingMomentChart.XMinValue);
      AllowableBendingMomentChart.GraphXMaxValue = AllowableBendingMomentChart.XMaxValue + 0.05 * (AllowableBendingMomentChart.XMaxValue - AllowableBendingMomentChart.XMinValue);
      AllowableShearChart.XMinValue = Math.Round(_minAllowableShear, 2);
      AllowableShearChart.XMaxValue = Math.Round(_maxAllowableShear, 2);
      AllowableShearChart.GraphYMaxValue = _yMax;
      AllowableShearChart.GraphYMinValue = _yMin;
      AllowableShearChart.GraphXMinValue = AllowableShearChart.XMinValue - 0.05 * (AllowableShearChart.XMaxValue - AllowableShearChart.XMinValue);
      AllowableShearChart.GraphXMaxValue = AllowableShearChart.XMaxValue + 0.05 * (AllowableShearChart.XMaxValue - AllowableShearChart.XMinValue);

      AllowableBendingMomentChart.Render();
      AllowableShearChart.Render();
    }


    /// <summary>
    /// Generate the graph data for the M and V resistances and the phases
    /// </summary>
    private void GeneratePhaseGraphs(IEnvelope envelope) {
      List<IPhaseResult> moduleTwoResults = envelope.Module2Results;

      IOptionFile optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
      ConcreteDesign concreteDesign = new ConcreteDesign(Project.WallMaterial.Concrete, Project.WallMaterial.ConcreteDesignParameters);
      SteelDesign steelDesign = new SteelDesign(Project.WallMaterial.Steel, Project.WallMaterial.PartialFactors[envelope.UlsSituation].GammaS, Project.WallMaterial.PartialFactors[envelope.UlsSituation].AlphaE);

      // Resistance curves are dashed black. Only the positive curve of each pair has a legend
      // entry, so each pair appears once in the legend.
      LineSeries moduleTwoBendingMomentGraphPositive = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber) {
        DataPointValues = new ObservableCollection<DataPoint>(),
        StrokeThickness = 2,
        LineStyle = OxyPlot.LineStyle.Dash,
        Color = Colors.Black,
        Title = "Mres+",
        Graphlegend = "Mres",
        ShowInLegend = true,
      };
      LineSeries moduleTwoBendingMomentGraphNegative = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber) {
        DataPointValues = new ObservableCollection<DataPoint>(),
        StrokeThickness = 2,
        LineStyle = OxyPlot.LineStyle.Dash,
        Color = Colors.Black,
        Title = "Mres-",
      };
      LineSeries moduleTwoShearGraphPositive = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber) {
        DataPointValues = new ObservableCollection<DataPoint>(),
        StrokeThickness = 2,
        LineStyle = OxyPlot.LineStyle.Dash,
        Color = Colors.Black,
        Title = "VΔ+",
        Graphlegend = "VΔ",
        ShowInLegend = true,
      };
      LineSeries moduleTwoShearGraphNegative = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber) {
        DataPointValues = new ObservableCollection<DataPoint>(),
        StrokeThickness = 2,
        LineStyle = OxyPlot.LineStyle.Dash,
        Color = Colors.Black,
        Title = "VΔ-",
      };

      // Without envelope results the method returns before any series is added, so both charts
      // stay empty.
      if (Project.Cage.CageResults.EnvelopeResults == null) {
        return;
      }

      // Sections are in descending level order, so each level limit lies 0.2 m inside the first
      // or last section level and the cage-end sections are plotted at zero. Length arithmetic
      // keeps units consistent whatever unit the levels are stored in.
      Length firstLevelLimit = Project.Cage.CageResults.EnvelopeResults.SectionValidityDomain[0].Level - Length.FromMeters(0.2);
      Length lastLevelLimit = Project.Cage.CageResults.EnvelopeResults.SectionValidityDomain[Project.Cage.CageResults.EnvelopeResults.SectionValidityDomain.Count - 1].Level + Length.FromMeters(0.2);

      foreach (ISectionValidityDomain section in Project.Cage.CageResults.EnvelopeResults.SectionValidityDomain) {
        // z is converted to the project unit system and rounded to two decimals. The limit test
        // below still compares the Length values.
        double y = Math.Round(DataFormatter.Formater(section.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem), 2);
        // For levels from 0.0 m down to -10.0 m, the limits are -0.2 m and -9.8 m. A section at
        // -0.1 m or at -9.9 m is therefore plotted at x = 0 on all four curves.
        if (section.Level > firstLevelLimit || section.Level < lastLevelLimit) {
          moduleTwoShearGraphPositive.DataPointValues.Add(new(0, y));
          moduleTwoShearGraphNegative.DataPointValues.Add(new(0, y));
          moduleTwoBendingMomentGraphPositive.DataPointValues.Add(new(0, y));
          moduleTwoBendingMomentGraphNegative.DataPointValues.Add(new(0, y));
          continue;
        }
        // Without resistant bending, both moments stay NaN and are still added as points. The
        // shear resistance is mirrored to give the negative curve.
        IResistantBending? validity = section.Uls.ResistantBending;
        double resistantShear = Math.Round(DataFormatter.Formater(section.Uls.ResistantShear, EnumDataFormat.KiloNewtonForce).GetDouble(ProjectInfos.UnitSystem), 2);
        double resistantShearNegative = -resistantShear;
        double resistantMomentNegative = double.NaN;
        double resistantMomentPositive = double.NaN;
        if (validity != null) {
          resistantMomentPositive = Math.Round(DataFormatter.Formater(validity.Positive, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(ProjectInfos.UnitSystem), 2);
          resistantMomentNegative = Math.Round(DataFormatter.Formater(validity.Negative, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(ProjectInfos.UnitSystem), 2);
        }

        moduleTwoShearGraphPositive.DataPointValues.Add(new(resistantShear, y));
        moduleTwoShearGraphNegative.DataPointValues.Add(new(resistantShearNegative, y));

        _maxAllowableShear = Utils.NoNaNMax(_maxAllowableShear, resistantShear);
        _minAllowableShear = Utils.NoNaNMin(_minAllowableShear, resistantShearNegative);

        // The option flips both moment signs, which swaps their roles in the bounds. With Mres+ =
        // 150 and Mres- = -120, the flipped values are -150 and 120, so 120 feeds the maximum and
        // -150 the minimum.
        if (optionFile.ChangeBendingMomentSignConvention) {
          resistantMomentPositive *= -1;
          resistantMomentNegative *= -1;
          _maxAllowableMoment = Utils.NoNaNMax(_maxAllowableMoment, resistantMomentNegative);
          _minAllowableMoment = Utils.NoNaNMin(_minAllowableMoment, resistantMomentPositive);
        }
        else {
          _maxAllowableMoment = Utils.NoNaNMax(_maxAllowableMoment, resistantMomentPositive);
          _minAllowableMoment = Utils.NoNaNMin(_minAllowableMoment, resistantMomentNegative);
        }

        moduleTwoBendingMomentGraphPositive.DataPointValues.Add(new(resistantMomentPositive, y));
        moduleTwoBendingMomentGraphNegative.DataPointValues.Add(new(resistantMomentNegative, y));
      }

      // The resistance series are added before any phase series, so they come first in each
      // chart's collection.
      AllowableBendingMomentChart.SeriesCollection.Add(moduleTwoBendingMomentGraphPositive);
      AllowableBendingMomentChart.SeriesCollection.Add(moduleTwoBendingMomentGraphNegative);

      AllowableShearChart.SeriesCollection.Add(moduleTwoShearGraphPositive);
      AllowableShearChart.SeriesCollection.Add(moduleTwoShearGraphNegative);

      //Adding results from every phase
      int lineNumber = 1;
      // Colours advance for every phase with load sections, including the SLS and None phases
      // skipped below, while lineNumber counts only drawn phases. For phases ULS, SLS, ULS the
      // labels are P1 and P2, but they take the first and third colours.
      LineColorEnumerator colorEnumerator = new();
      foreach (IPhaseResult phaseResult in moduleTwoResults) {
        // Depth bounds come from every phase with load sections, even phases skipped below. The last load
        // section gives the minimum depth and the first gives the maximum, so the sections are
        // expected in descending level order.
        if (phaseResult.LoadResults.Count == 0) {
          // A phase without load sections takes neither a colour nor a label number.
          continue;
        }
        _yMin = Math.Min(_yMin, DataFormatter.Formater(phaseResult.LoadResults[^1].Loads.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem));
        _yMax = Math.Max(_yMax, DataFormatter.Formater(phaseResult.LoadResults[0].Loads.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem));
        Color lineColor = colorEnumerator.Current;
        colorEnumerator.MoveNext();

        // Only phases whose limit state is neither Sls nor None are drawn.
        if (phaseResult.Phase.LimitState == EnumLimitState.Sls || phaseResult.Phase.LimitState == EnumLimitState.None) {
          continue;
        }

        LineSeries moduleOneBendingMomentGraphPositive = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber) {
          DataPointValues = new ObservableCollection<DataPoint>(),
          StrokeThickness = 2,
          LineStyle = OxyPlot.LineStyle.Solid,
          Color = lineColor,
          Title = $"P{lineNumber}\nM+",
          Graphlegend = $"P{lineNumber} M",
          ShowInLegend = true,
        };

        LineSeries moduleOneBendingMomentGraphNegative = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber) {
          DataPointValues = new ObservableCollection<DataPoint>(),
          StrokeThickness = 2,
          LineStyle = OxyPlot.LineStyle.Solid,
          Color = lineColor,
          Title = $"P{lineNumber}\nM-"
        };


        // Each phase draws a single shear curve, while moments get a positive and a negative
        // curve.
        LineSeries moduleOneΔVGraph = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber) {
          DataPointValues = new ObservableCollection<DataPoint>(),
          StrokeThickness = 2,
          LineStyle = OxyPlot.LineStyle.Solid,
          Color = lineColor,
          Title = $"P{lineNumber}\nV",
          Graphlegend = $"P{lineNumber} V",
          ShowInLegend = true
        };

        foreach (ILoadsSectionResultsModule1 phaseLoadResult in phaseResult.LoadResults) {
          double y = Math.Round(DataFormatter.Formater(phaseLoadResult.Loads.Level, EnumDataFormat.MeterLength).GetDouble(ProjectInfos.UnitSystem), 2);
          // Load sections use the same 0.2 m limits as the resistance sections, so phase curves
          // are also at zero near the cage ends.
          if (phaseLoadResult.Loads.Level > firstLevelLimit || phaseLoadResult.Loads.Level < lastLevelLimit) {
            moduleOneΔVGraph.DataPointValues.Add(new(0, y));
            moduleOneBendingMomentGraphNegative.DataPointValues.Add(new(0, y));
            moduleOneBendingMomentGraphPositive.DataPointValues.Add(new(0, y));
            continue;
          }
          // Phase moments and shears are not rounded, unlike the resistance values and z.
          double posMoment = DataFormatter.Formater(phaseLoadResult.Loads.Uls.MPos, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(ProjectInfos.UnitSystem);
          double negMoment = DataFormatter.Formater(phaseLoadResult.Loads.Uls.MNeg, EnumDataFormat.KiloNewtonMeterTorque).GetDouble(ProjectInfos.UnitSystem);

          // This applies the same sign swap as for the resistances, so phase moments and
          // resistances share one convention and one set of bounds.
          if (optionFile.ChangeBendingMomentSignConvention) {
            posMoment *= -1;
            negMoment *= -1;
            _maxAllowableMoment = Utils.NoNaNMax(_maxAllowableMoment, negMoment);
            _minAllowableMoment = Utils.NoNaNMin(_minAllowableMoment, posMoment);
          }
          else {
            _maxAllowableMoment = Utils.NoNaNMax(_maxAllowableMoment, posMoment);
            _minAllowableMoment = Utils.NoNaNMin(_minAllowableMoment, negMoment);
          }

          moduleOneBendingMomentGraphPositive.DataPointValues.Add(new(posMoment, y));
          moduleOneBendingMomentGraphNegative.DataPointValues.Add(new(negMoment, y));

          double deltaV = DataFormatter.Formater(phaseLoadResult.Loads.Uls.V, EnumDataFormat.KiloNewtonForce).GetDouble(ProjectInfos.UnitSystem);
          // The single shear value feeds both bounds, since a phase has no separate negative shear
          // curve.
          _maxAllowableShear = Utils.NoNaNMax(_maxAllowableShear, deltaV);
          _minAllowableShear = Utils.NoNaNMin(_minAllowableShear, deltaV);
          moduleOneΔVGraph.DataPointValues.Add(new(deltaV, y));
        }

        AllowableBendingMomentChart.SeriesCollection.Add(moduleOneBendingMomentGraphPositive);
        AllowableBendingMomentChart.SeriesCollection.Add(moduleOneBendingMomentGraphNegative);

        AllowableShearChart.SeriesCollection.Add(moduleOneΔVGraph);

        // lineNumber is incremented only after a phase is drawn, so skipped phases leave no gaps
        // in the P labels.
        lineNumber++;
      }
    }

    /// <summary>
    /// Axis titles and units come from the project unit system, and x units are given per cage
    /// using the localized Cage_ text. The z title is one line on the graph and breaks onto two
    /// lines in the table header.
    /// </summary>
    private void UpdateChartsTitle() {
      IOptionFile optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
      AllowableBendingMomentChart.GraphYTitle = "z [" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
      AllowableBendingMomentChart.TableYTitle = "z\n[" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
      AllowableBendingMomentChart.YUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) ?? "";
      AllowableBendingMomentChart.GraphXTitle = $"{LocalizationProvider.Get("UlsAllowableBendingMoment")} [{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, ProjectInfos.UnitSystem)}/{LocalizationProvider.Get("Cage_")}]";
      AllowableBendingMomentChart.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, ProjectInfos.UnitSystem) + "/" + LocalizationProvider.Get("Cage_");
      // Only the moment chart shows the left and right legends from the phasage parameters; the
      // shear chart turns them off.
      AllowableBendingMomentChart.LeftLegend = Project.Phasage.PhasageParameters.LeftLegendOfGraph;
      AllowableBendingMomentChart.RightLegend = Project.Phasage.PhasageParameters.RightLegendOfGraph;

      AllowableShearChart.GraphYTitle = "z [" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
      AllowableShearChart.TableYTitle = "z\n[" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) + "]";
      AllowableShearChart.YUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem) ?? "";
      AllowableShearChart.GraphXTitle = $"{LocalizationProvider.Get("UlsAllowableShear")} [{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, ProjectInfos.UnitSystem)}/{LocalizationProvider.Get("Cage_")}]";
      AllowableShearChart.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, ProjectInfos.UnitSystem) + "/" + LocalizationProvider.Get("Cage_");
      AllowableShearChart.ShowLeftAndRightLegend = false;
    }

    #endregion

    #region Dispose

    /// <summary>
    /// The handler is disposed after the base class has run its own managed disposal.
    /// </summary>
    protected override void ManagedDispose() {
      base.ManagedDispose();
      EnvelopeSelectionHandler.Dispose();
    }
    #endregion

  }
}
