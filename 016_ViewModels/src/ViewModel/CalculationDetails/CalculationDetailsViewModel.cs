/*
 * Manages the calculation-details panel: a click on the bending chart is turned into a new design
 * line at the nearest stored load level of the selected envelope, and that line is computed and
 * marked on the chart. The click handler builds SectionCalculationParameters from the selected
 * envelope and the clicked phase result. It appends them both to the current case's calculator and
 * to Design.DesignLines, then runs Calculate. OnDataChanged recalculates every line and fills the
 * results card, and UpdateAnnotations redraws one marker per valid line. SetDatas realigns stored
 * parameters with the envelope and restores saved results by line position.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.Calculation;
using Providers.DataFormater;
using Providers.Files.Results;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.Collections.ObjectModel;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.InterProcessCommunication.UserInterface;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using SydeNo.Validation;
using SydeNo.ViewModels;
using Unity;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

using Point = System.Windows.Point;

namespace ViewModels.ViewModel.CalculationDetails;

public class CalculationDetailsViewModel : PhasesEnvelopesBasedViewModel<PhasesEnvelopes.IEnvelopesViewModel>, ICalculationDetailsViewModel
{
  /// <summary>
  /// Backing field for SelectedGraph; its setter also broadcasts a RefreshMessage.
  /// </summary>
  private EnumGraph _selectedGraph;

  public System.Collections.Generic.IReadOnlyList<EnumGraph> Graphs { get; } = new System.Collections.Generic.List<EnumGraph> { EnumGraph.Bending };

  /// <summary>
  /// Click callback taking the screen point, the chart data point and an index into the selected
  /// envelope's phase results; an index out of range throws and is only logged.
  /// </summary>
  public Action<Point, OxyPlot.DataPoint, int> SelectLevel { get; set; }

  [InjectionConstructor]
  public CalculationDetailsViewModel(
    ICalculationDetailsDesignGraphCardViewModel calculatorResultsCardViewModel,
    IGraphWithTableViewModel chartViewModel,
    IScageFile scageFile)
    : base(scageFile)
  {
    ChartViewModel = chartViewModel;
    EnvelopesViewModel = new EnvelopesViewModel(_context);
    CalculatorResultsCardViewModel = calculatorResultsCardViewModel;
    Design = new CalculationDetailsDesignViewModel(_context) { IsReadOnly = true };
    // Empties the design view's line list so that lines are added later by chart clicks or by
    // Design.SetDatas.
    Design.DesignLines.Clear();
    // The panel offers a single graph type, bending, which starts visible.
    GraphTypes = [new GraphVisibilityViewModel(scageFile, EnumGraph.Bending, true)];
    SelectLevel = (point, p, numEnv) =>
    {
      try
      {
        // Clicks on any other graph add no line.
        if (SelectedGraph != EnumGraph.Bending)
        {
          return;
        }

        var optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
        // The chart's Y value is read in the project's units. For example, p.Y = 3.5 gives 3.5 m
        // in metric, and otherwise 3.5 ft (about 1.067 m).
        var level = ProjectInfos.UnitSystem == EnumUnitSystem.Metric ? Length.FromMeters(p.Y) : Length.FromFeet(p.Y);
        // The list follows the envelope's phase order, which numEnv indexes.
        var phaseResults = Project.Phasage
          .GetPhasesForEnvelope(Project.Phasage.SelectedEnvelope)
          .Select(x => x.PhaseResult)
          .ToList();

        // Picks the load section whose level is closest to the clicked Y, so a click resolves to
        // the nearest stored level; if there is no section the handler falls into the catch below.
        var loadsSectionResults = phaseResults[numEnv]
          .LoadResults
          .MinBy(x => Math.Abs((x.Loads.Level - level).Meters));

        // The side of the axis picks which moment sign is kept. By default a click at negative X
        // zeroes MPos, so the line is designed for the negative moment only. SelectedGraph is
        // already Bending here, so only the sign-convention option swaps the two sides. The
        // zeroing changes the Loads object held by the phase result itself, which is the same
        // object passed to the calculation below.
        if (p.X < 0)
        {
          if (SelectedGraph == EnumGraph.Bending && optionFile.ChangeBendingMomentSignConvention)
          {
            loadsSectionResults.Loads.Sls.MNeg = Torque.Zero;
            loadsSectionResults.Loads.Uls.MNeg = Torque.Zero;
          }
          else
          {
            loadsSectionResults.Loads.Sls.MPos = Torque.Zero;
            loadsSectionResults.Loads.Uls.MPos = Torque.Zero;
          }
        }
        else
        {
          if (SelectedGraph == EnumGraph.Bending && optionFile.ChangeBendingMomentSignConvention)
          {
            loadsSectionResults.Loads.Sls.MPos = Torque.Zero;
            loadsSectionResults.Loads.Uls.MPos = Torque.Zero;
          }
          else
          {
            loadsSectionResults.Loads.Sls.MNeg = Torque.Zero;
            loadsSectionResults.Loads.Uls.MNeg = Torque.Zero;
          }
        }

        var envelope = Project.Phasage.SelectedEnvelope;
        // Crack opening is requested only when the stored SLS check of that section had requested
        // it. Equivalent diameters start at zero on both sides.
        var crackOpening = new CrackOpeningInputParameters
        {
          CrackOpeningRequested = loadsSectionResults.Results.SlsCheck?.CrackResults?.CrackRequested == true,
          EquivalentDiametersSet = { Left = Length.Zero, Right = Length.Zero }
        };

        var bendingMode = phaseResults[numEnv].Phase.BendingMode;
        // In simple bending all normal forces are cleared for both SLS and ULS, so the section is
        // designed on moments alone.
        if (bendingMode == EnumBendingMode.Simple)
        {
          loadsSectionResults.Loads.Sls.N = Force.Zero;
          loadsSectionResults.Loads.Sls.NPos = Force.Zero;
          loadsSectionResults.Loads.Sls.NNeg = Force.Zero;
          loadsSectionResults.Loads.Uls.N = Force.Zero;
          loadsSectionResults.Loads.Uls.NPos = Force.Zero;
          loadsSectionResults.Loads.Uls.NNeg = Force.Zero;
        }

        var sectionCalculationParameters = new SectionCalculationParameters
        {
          BendingMode = bendingMode
        };

        // Situations come from the selected envelope and the limit state comes from the clicked
        // phase. Stress and crack-width limits are looked up at the clicked level for a
        // rectangular section on each side.
        sectionCalculationParameters.UlsSituation = envelope.UlsSituation;
        sectionCalculationParameters.SlsSituation = envelope.SlsSituation;
        sectionCalculationParameters.LimitState = phaseResults[numEnv].Phase.LimitState;
        sectionCalculationParameters.CrackOpeningInputParameters = crackOpening;
        sectionCalculationParameters.SlsSigmaLeft = envelope.GetSigmaSls(WallSectionType.Rectangular, level, EnumSide.Left);
        sectionCalculationParameters.SlsSigmaRight = envelope.GetSigmaSls(WallSectionType.Rectangular, level, EnumSide.Right);
        sectionCalculationParameters.WkMaxLeft = envelope.GetWkMax(WallSectionType.Rectangular, level, EnumSide.Left);
        sectionCalculationParameters.WkMaxRight = envelope.GetWkMax(WallSectionType.Rectangular, level, EnumSide.Right);
        sectionCalculationParameters.LoadSection = loadsSectionResults.Loads;
        sectionCalculationParameters.PracticalSteelSectionsSet = loadsSectionResults.PracticalSteelSections;
        sectionCalculationParameters.SteelPositionModule1 = new SteelPositions
        {
          Dbottom = Project.Phasage.PhasageParameters.Dbottom,
          Dtop = Project.Phasage.PhasageParameters.Dtop,
        };

        // The line takes the current line count as its index, so it is numbered after the existing
        // lines. Its change callback reruns OnDataChanged on the thread pool.
        var line = new CalculationDetailsLineDesignViewModel(Design.DesignLines.Count, _context, Calculator.CalculationParameters.RectangularSectionGeometry, sectionCalculationParameters, () => Task.Run(OnDataChanged));
        line.Level.Value = loadsSectionResults.Loads.Level;
        // The same parameters object is also stored in the calculator's DesignParameters, which
        // UpdataCrossSectionProperties later realigns with the envelope.
        Calculator.DesignParameters.Add(sectionCalculationParameters);

        // The line is computed as a default calculation before it is added and selected, so it
        // shows up with results already set.
        Calculate(line, true);
        Design.DesignLines.Add(line);
        // Selecting the new line makes UpdateAnnotations draw it in red.
        Design.SelectedLineDesignViewModel = line;

        UpdateAnnotations();
      }
      catch (Exception e)
      {
        // Failures in the click handler are only logged, and no line is added.
        ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
      }
    };
  }

  /// <summary>
  /// Computes one design line and saves the result under the project's result file for the current
  /// case. A line that fails validation gets null Results, so results from earlier inputs are not
  /// shown. When the provider returns an empty list, the previous Results are kept. Only the first
  /// returned result is used, because only one parameter set is sent.
  /// </summary>
  private void Calculate(IRectangularLineDesignViewModel lineDesignViewModel, bool defaultCalculation = false)
  {
    var calculationProvider = ServiceLocator.Current.GetInstance<IScageCalculationProvider>();
    var saveResultsParameters = new SaveResultsParameters
    {
      FilePath = _context.ProjectInfos.ProjectFilePath,
      ResultFilePath = ResultFilePathResolver.GetResultFilePath(_context.ProjectInfos.ProjectFilePath),
      CaseId = _context.ProjectCaseManager.CurrentCase.Id
    };

    var modelValidation = new ValidatableRectangularDesignParameters(lineDesignViewModel.DesignParameters, Project.CalculationParameters.RectangularSectionGeometry);
    if (!modelValidation.Validate())
    {
      lineDesignViewModel.Results = null;
      return;
    }

    var calculationInputInfos = new RectangularDesignCalculationInput
    {
      Envelope = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope,
      DesignParameters = [lineDesignViewModel.DesignParameters],
      Geometry = Project.CalculationParameters.RectangularSectionGeometry,
      WallMaterial = Project.WallMaterial,
      DefaultCalculation = defaultCalculation
    };

    var calculationDetailsResults = calculationProvider.CalculateDesignLines(saveResultsParameters, calculationInputInfos);
    if (calculationDetailsResults.Count > 0)
    {
      lineDesignViewModel.Results = calculationDetailsResults[0];
    }
  }
  public override void ConnectMessaging()
  {
    base.ConnectMessaging();
    // Both a calculation-details data change and a selection change trigger a full Refresh. The
    // handler receives the recipient as r.
    ServiceLocator.Current.GetInstance<IMessenger>().Register<CalculationDetailsViewModel, DataChangedCalculationDetailsMessage>(this,
      (r, _) => r.Refresh());
    ServiceLocator.Current.GetInstance<IMessenger>().Register<CalculationDetailsViewModel, SelectionChangedMessage>(this,
      (r, _) => r.Refresh());

    CalculatorResultsCardViewModel.ConnectMessaging();
    Design.ConnectMessaging();
  }

  public override void Update()
  {
    base.Update();

    CalculatorResultsCardViewModel.Update();
    Design.Update();
  }

  /// <summary>
  /// Starts the recalculation without waiting for it. The child panels refresh and the bound
  /// properties are notified only after OnDataChanged has finished.
  /// </summary>
  public override void Refresh()
  {
    base.Refresh();

    _ = Task.Run(OnDataChanged).ContinueWith(async t =>
    {
      await t;

      CalculatorResultsCardViewModel.Refresh();
      Design.Refresh();

      OnPropertyChanged(nameof(ShowCalculateButton));
      OnPropertyChanged(nameof(GraphOpacity));
      OnPropertyChanged(nameof(EnableSlsGraphs));
      OnPropertyChanged(nameof(EnableUlsGraphs));
      OnPropertyChanged(nameof(IsUls));
      OnPropertyChanged(nameof(Design));
    });
  }

  public void RefreshSync()
  {
    // Blocks until recalculation ends; OnDataChanged runs on the thread pool so that its awaits
    // do not resume on the blocked caller's context.
    Task.Run(OnDataChanged).Wait();

    CalculatorResultsCardViewModel.Refresh();
    Design.Refresh();
  }

  /// <summary>
  /// Recalculates every line and then fills the results card from the selected line. The loop runs
  /// over a copy of the line list, so lines added while it runs do not break the enumeration.
  /// </summary>
  public async Task OnDataChanged()
  {
    try
    {
      foreach (var lineDesignViewModel in Design.DesignLines.ToList())
      {
        Calculate(lineDesignViewModel);
      }

      if (Design.SelectedLineDesignViewModel != null)
      {
        CalculatorResultsCardViewModel.ShowDetails = true;
        // When the selected line is invalid, the method returns early: the card keeps its earlier
        // content and the annotations are not redrawn.
        if (!Design.SelectedLineDesignViewModel.ValidatableLineDesign.IsValid)
        {
          return;
        }

        CalculatorResultsCardViewModel.Refresh(Design.SelectedLineDesignViewModel.Results, Project.CalculationParameters, Design.SelectedLineDesignViewModel.DesignParameters);
      }
      else
      {
        // With no selected line, the details are hidden, the strain and aside charts are reset in
        // parallel, and the concrete calculation view is refreshed with nulls.
        CalculatorResultsCardViewModel.ShowDetails = false;
        // render empty chart
        await Task.WhenAll(
            ChartHelper.ResetGraphAsync(CalculatorResultsCardViewModel.StrainChart),
            ChartHelper.ResetGraphAsync(CalculatorResultsCardViewModel.StrainChart),
            ChartHelper.ResetGraphAsync(CalculatorResultsCardViewModel.AsideDrawSls),
            ChartHelper.ResetGraphAsync(CalculatorResultsCardViewModel.AsideDrawUls),
            ChartHelper.ResetGraphAsync(CalculatorResultsCardViewModel.StrainChartSls),
            ChartHelper.ResetGraphAsync(CalculatorResultsCardViewModel.StrainChartUls));

        CalculatorResultsCardViewModel.ReinforcedConcreteCalcViewModel.Refresh(null, _context, null, false);
      }

      UpdateAnnotations();
    }
    catch (Exception e)
    {
      ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
    }
  }

  public override void DisconnectMessaging()
  {
    base.DisconnectMessaging();

    CalculatorResultsCardViewModel.DisconnectMessaging();
    Design.DisconnectMessaging();
  }

  public IGraphWithTableViewModel ChartViewModel { get; }

  /// <summary>
  /// Redraws the envelope charts for the selected graph, flagging circular sections, and then
  /// re-adds the design-line markers. The reload indicator is hidden only on success, because
  /// errors are only logged.
  /// </summary>
  protected override async Task UpdateCharts(EnvelopeGraphResult results)
  {
    try
    {
      var chartHelper = new ChartHelper(Project, Project.Phasage.SelectedEnvelope, ProjectInfos);
      await chartHelper.UpdateChartsAsync(ChartViewModel, results, SelectedGraph, Project.CalculationParameters.SectionType == WallSectionType.Circular);
      UpdateAnnotations();

      OnPropertyChanged(nameof(ChartViewModel));
      GraphReloadingVisibility = System.Windows.Visibility.Hidden;
    }
    catch (Exception e)
    {
      ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
    }
  }

  /// <summary>
  /// Rebuilds the whole marker collection on each call, adding one marker per line that passes
  /// IsValidatedForCalculationDetails. Each Y is the line's level after it is formatted in the
  /// project's unit system and parsed back as a double. The selected line is drawn in red and all
  /// other lines in black.
  /// </summary>
  public void UpdateAnnotations()
  {
    if (Design?.DesignLines == null)
    {
      return;
    }

    var annotationsCollection = new AnnotationsCollection();

    foreach (var lineDesignViewModel in Design.DesignLines.ToList())
    {
      var modelValidation = new ValidatableRectangularDesignParameters(lineDesignViewModel.DesignParameters, Project.CalculationParameters.RectangularSectionGeometry);
      modelValidation.Validate();
      if (modelValidation.IsValidatedForCalculationDetails)
      {
        var color = lineDesignViewModel == Design.SelectedLineDesignViewModel
          ? System.Windows.Media.Colors.Red
          : System.Windows.Media.Colors.Black;

        annotationsCollection.Add(new Annotation
        {
          Y = double.Parse(DataFormatter.Formater<Length>(lineDesignViewModel.Level.Value, EnumDataFormat.MeterLength).Get(ProjectInfos.UnitSystem)!),
          X = GetXValueForSelectedGraph(lineDesignViewModel),
          Color = color,
          Fill = color
        });
      }
    }

    ChartViewModel.AnnotationsCollection = annotationsCollection;
    ChartViewModel.Render();
  }

  /// <summary>
  /// Picks the marker's X from the line values that match the selected graph and the displayed
  /// limit state. Shear has no SLS value, so NaN is returned when SLS is shown. Longitudinal puts
  /// the right steel area on the positive side when the shown moment is negative. For example, MUls
  /// = -50 with ULS shown gives +AsRight(ULS); otherwise -AsLeft. Transversal uses the ULS area for
  /// both states. Bending returns the moment, negated under the sign-convention option like the
  /// click handler.
  /// </summary>
  private double GetXValueForSelectedGraph(IRectangularLineDesignViewModel line)
  {
    var optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();

    switch (SelectedGraph)
    {
      case EnumGraph.Shear:
        return GetUlsOrSlsValue(
          double.Parse(DataFormatter.Formater<Force>(line.VUls.Value, EnumDataFormat.KiloNewtonForce).Get(ProjectInfos.UnitSystem)!),
          double.NaN);
      case EnumGraph.Axial:
        return GetUlsOrSlsValue(
          double.Parse(DataFormatter.Formater<Force>(line.NUls.Value, EnumDataFormat.KiloNewtonForce).Get(ProjectInfos.UnitSystem)!),
          double.Parse(DataFormatter.Formater<Force>(line.NSls.Value, EnumDataFormat.KiloNewtonForce).Get(ProjectInfos.UnitSystem)!));
      case EnumGraph.Longitudinal:
        if (line.MUls.Value.Value < 0 && ShowElsElu == EnumSlsUls.Uls || line.MSls.Value.Value < 0 && ShowElsElu == EnumSlsUls.Sls)
        {
          return GetUlsOrSlsValue(
            double.Parse(DataFormatter.Formater<Area>(line.Results.Design.Uls.AsRight, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem)!),
            double.Parse(DataFormatter.Formater<Area>(line.Results.Design.Sls.AsRight, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem)!));
        }
        return GetUlsOrSlsValue(
            -double.Parse(DataFormatter.Formater<Area>(line.Results.Design.Uls.AsLeft, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem)!),
            -double.Parse(DataFormatter.Formater<Area>(line.Results.Design.Sls.AsLeft, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem)!));
      case EnumGraph.Transversal:
        return GetUlsOrSlsValue(
          double.Parse(DataFormatter.Formater<Area>(line.Results.Design.Uls.Shear.Astrans, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem)!),
          double.Parse(DataFormatter.Formater<Area>(line.Results.Design.Uls.Shear.Astrans, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem)!));
      default:
        var m = GetUlsOrSlsValue(
          double.Parse(DataFormatter.Formater<Torque>(line.MUls.Value, EnumDataFormat.KiloNewtonMeterTorque).Get(ProjectInfos.UnitSystem)!),
          double.Parse(DataFormatter.Formater<Torque>(line.MSls.Value, EnumDataFormat.KiloNewtonMeterTorque).Get(ProjectInfos.UnitSystem)!));
        return optionFile.ChangeBendingMomentSignConvention ? -m : m;
    }
  }

  /// <summary>
  /// Any state other than Uls selects the SLS value.
  /// </summary>
  private double GetUlsOrSlsValue(double uls, double sls) =>
    ShowElsElu == EnumSlsUls.Uls ? uls : sls;

  public EnumGraph SelectedGraph
  {
    get => _selectedGraph;
    // The setter notifies and sends a RefreshMessage even when the value is unchanged.
    set
    {
      _selectedGraph = value;
      OnPropertyChanged(nameof(SelectedGraph));
      ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
    }
  }

  public ICalculationDetailsDesignViewModel Design { get; }
  public ICalculationDetailsDesignGraphCardViewModel CalculatorResultsCardViewModel { get; }

  /// <summary>
  /// Resolved through the current case on each access, so it follows a change of case.
  /// </summary>
  private IReinforcedConcreteCalculator Calculator => _context.ProjectCaseManager.CurrentCase.ScageProject.CrossSectionsCalculator;

  protected override void ChangeTableVisibility() { }


  /// <summary>
  /// The order matters. The base sets up the project, the stored parameters are realigned, Design
  /// builds its lines, and only then are saved results matched to those lines.
  /// </summary>
  public override void SetDatas(IScageFile scageFile)
  {
    base.SetDatas(scageFile);
    UpdataCrossSectionProperties(Project);

    Design.SetDatas(_context);
    CalculatorResultsCardViewModel.SetDatas(scageFile);
    CalculatorResultsCardViewModel.IsDetailsExpanded = true;
    LoadResults();
  }

  /// <summary>
  /// Pairs stored results with design lines by position. For example, with 3 lines and 2 results,
  /// the third line keeps its current Results; results beyond the line count are ignored. Read
  /// errors are only logged.
  /// </summary>
  private void LoadResults()
  {
    try
    {
      var fileManager = new RectangularFileResultProvider(_context.ProjectInfos.ProjectFilePath, _context.ProjectCaseManager.CurrentCase.Id);
      var results = fileManager.GetResults(null);
      if (results?.Count > 0)
      {
        var resultIndex = 0;
        foreach (var lineDesignViewModel in Design.DesignLines)
        {
          // Each design line receives the stored result at its own position.
          if (resultIndex < results.Count)
            lineDesignViewModel.Results = results[resultIndex];
          resultIndex++;
        }
      }
    }
    catch (Exception e)
    {
      ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
    }
  }

  private void UpdataCrossSectionProperties(IScageProject project)
  {
    // With no envelopes there is nothing to align to, so the stored parameters are left as they
    // are.
    if (project.Phasage.Envelopes.Count == 0)
    {
      return;
    }
    // Stored design parameters are realigned with the selected envelope's SLS and ULS situations,
    // as newly added lines take them from the selected envelope too.
    var envelop = project.Phasage.SelectedEnvelope ?? project.Phasage.Envelopes[0];
    foreach (var designParameters in project.CrossSectionsCalculator.DesignParameters)
    {

      designParameters.SlsSituation = envelop.SlsSituation;
      designParameters.UlsSituation = envelop.UlsSituation;
    }

  }

  protected override bool ShowPhasesGraph => true;

  protected override bool ShowPhases => false;

  protected override bool DisplayAllPhases => false;

  public override ObservableCollection<IGraphVisibilityViewModel> GraphTypes { get; }

  /// <summary>
  /// The panel counts as changed when either the selected envelope's shifted curves or the envelope
  /// itself are flagged.
  /// </summary>
  protected override bool HasChanged =>
    Project.Phasage.SelectedEnvelope.HasChangedShiftedCurves ||
    Project.Phasage.SelectedEnvelope.HasChanged;

  override protected CalculationType CalculationType => CalculationType.Module1;

  /// <summary>
  /// Refresh starts its recalculation without waiting, so this method completes before the results
  /// are refreshed.
  /// </summary>
  public override async Task ShowResultsAsync()
  {
    await base.ShowResultsAsync();
    Refresh();
  }

  /// <summary>
  /// Disposes the child view models and each graph-visibility entry after the base cleanup.
  /// </summary>
  protected override void ManagedDispose()
  {
    base.ManagedDispose();
    CalculatorResultsCardViewModel.Dispose();
    Design.Dispose();
    foreach (var graph in GraphTypes)
    {
      graph.Dispose();
    }
  }


}
