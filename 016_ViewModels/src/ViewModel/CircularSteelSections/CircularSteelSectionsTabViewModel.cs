/*
 * Drives the tab for circular pile cages. It holds the envelope chart view models, switches
 * between cage and phase/envelope input and between three result modes, and manages the user's
 * personalised levels. Adding, editing or removing a level changes Project.CircularCage, rebuilds
 * the level rows on the UI dispatcher, sends a Module1 data-changed message when the selected
 * phase has no result at that exact level, and then redraws the results. RefreshResults must first
 * run RefreshPhaseResults, which sets the shared _loadSectionResult that the interaction diagram,
 * stress diagram and section geometry all read. Refresh is the general entry point: it rebuilds
 * everything and then raises change notifications for the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using OxyPlot;
using Providers.DataFormater;
using Providers.DrawingService.CircularSection;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.Threading;
using SydeNo.ViewModels;
using Unity;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.SteelSections;

namespace ViewModels.ViewModel.CircularSteelSections;

/// <summary>
/// Project, _context, ProjectInfos, StackUndo and ReloadResults come from the base type. This class
/// overrides the graph lists, the SLS/ULS switch, chart updating and the Refresh/Update/SetDatas
/// cycle.
/// </summary>
public class CircularSteelSectionsTabViewModel : PhasesEnvelopesBasedViewModel<IEnvelopesSteelSectionViewmodel>, ICircularSteelSectionsTabViewModel
{
    /// <summary>
    /// ULS choices: five entries with no stress or crack charts. The entry objects are shared with
    /// the two SLS lists below.
    /// </summary>
    private readonly ObservableCollection<IGraphVisibilityViewModel> _ulsGraphTypes = new();
    /// <summary>
    /// SLS choices when the selected envelope is not permanent. These are the three shared bending
    /// entries plus the two stress charts.
    /// </summary>
    private readonly ObservableCollection<IGraphVisibilityViewModel> _slsGraphTypes = new();
    /// <summary>
    /// SLS choices for a permanent (quasi-permanent) envelope: the five SLS entries plus the crack
    /// chart.
    /// </summary>
    private readonly ObservableCollection<IGraphVisibilityViewModel> _slsGraphTypesWithCrack = new();
    /// <summary>
    /// Written only by the two ChangeTo...Input commands. It is read through IsInputModeCage and
    /// IsInputModePhasesEnvelopes.
    /// </summary>
    private CircularSteelSectionInputMode _inputMode;
    /// <summary>
    /// Value typed for AddLevelCommand. While it is null the command does nothing.
    /// </summary>
    private UnitsNet.Length? _newLevel;
    /// <summary>
    /// Kept in step with PersonnalizedLevelRows by RefreshPersonnalizedLevelRows, which removes and
    /// adds at the same positions in both collections, so index i of each refers to the same level.
    /// </summary>
    public ObservableCollection<CircularResultsUlsViewModel> PersonalizedLevelUlsShearForceVerification { get; } = new();

    /// <summary>
    /// One row per level of the cage. It is updated in place: rows are removed or appended, never
    /// rebuilt as a whole.
    /// </summary>
    public RangeObservableCollection<PersonnalizedLevelRowViewModel> PersonnalizedLevelRows { get; } = new();
    /// <summary>
    /// Replaced by a new collection on every RefreshPhaseLines, so the view learns of changes
    /// through the property notification rather than through collection events.
    /// </summary>
    public RangeObservableCollection<ILinePhaseViewModel> Phases { get; set; } = new();
    /// <summary>
    /// False shows the interaction-diagram results sub-view and true shows the section sub-view.
    /// Only the two sub-view commands set it.
    /// </summary>
    private bool _showInteractionDiagramSectionSubView;
    private ICommand _showInteractionDiagramResultsSubViewCommand;
    private ICommand _showInteractionDiagramSectionSubViewCommand;
    /// <summary>
    /// Backing field of SelectedGraphType. ShowElsElu and InitGraphTypes write it directly, which
    /// skips the undo entry and the Refresh that the property setter performs.
    /// </summary>
    public IGraphVisibilityViewModel _selectedGraphType;
    /// <summary>
    /// All twelve graph parameters share one interface and are told apart only by position. Note
    /// that transversalSteelSection comes before longitudinalSteelSection. Each is stored in the
    /// property of the same name and gets its tooltip prefixes here.
    /// </summary>
    [InjectionConstructor]
    public CircularSteelSectionsTabViewModel(ICircularCageEditorViewModel circularCageEditor
        , IScageFile scageFile
        , IGraphWithTableViewModel tauFlexuralMobilised
        , IGraphWithTableViewModel axialForces
        , IGraphWithTableViewModel mCombined
        , IGraphWithTableViewModel tauShearMobilised
        , IGraphWithTableViewModel vCombined
        , IGraphWithTableViewModel tensileSteelStress
        , IGraphWithTableViewModel concreteCompressiveStress
        , IGraphWithTableViewModel circularSlsCrack
        , IGraphWithTableViewModel transversalSteelSection
        , IGraphWithTableViewModel longitudinalSteelSection
        , IGraphWithTableViewModel interactionDiagramOxyModel
        , IGraphWithTableViewModel slsStresDiagramOxyModel) : base(scageFile)
    {
        // Built on the inherited _context and disposed again in ManagedDispose.
        EnvelopesViewModel = new EnvelopesSteelSectionViewmodel(_context);

        CircularCageEditor = circularCageEditor;
        // Runs before the chart properties are assigned. It only fills the graph-type lists and
        // picks the first entry of whichever list GraphTypes returns.
        InitGraphTypes();
        TauFlexuralMobilised = tauFlexuralMobilised;
        AxialForces = axialForces;
        MCombined = mCombined;
        TauShearMobilised = tauShearMobilised;
        VCombined = vCombined;
        TensileSteelStress = tensileSteelStress;
        ConcreteCompressiveStress = concreteCompressiveStress;
        CircularSlsCrack = circularSlsCrack;
        LongitudinalSteelSection = longitudinalSteelSection;
        TransversalSteelSection = transversalSteelSection;
        InteractionDiagramOxyModel = interactionDiagramOxyModel;
        SlsStresDiagramOxyModel = slsStresDiagramOxyModel;

        // Each pair gives the prefixes shown before the X and Y values of a hovered point. Most
        // charts plot a quantity against depth Z; the interaction diagram plots M against N.
        TauFlexuralMobilised.GraphXTooltipDataLabel = "τ:";
        TauFlexuralMobilised.GraphYTooltipDataLabel = "Z:";
        AxialForces.GraphXTooltipDataLabel = "N:";
        AxialForces.GraphYTooltipDataLabel = "Z:";
        MCombined.GraphXTooltipDataLabel = "M:";
        MCombined.GraphYTooltipDataLabel = "Z:";
        TauShearMobilised.GraphXTooltipDataLabel = "τ:";
        TauShearMobilised.GraphYTooltipDataLabel = "Z:";
        VCombined.GraphXTooltipDataLabel = "y:";
        VCombined.GraphYTooltipDataLabel = "Z:";
        LongitudinalSteelSection.GraphXTooltipDataLabel = "As:";
        LongitudinalSteelSection.GraphYTooltipDataLabel = "Z:";
        TransversalSteelSection.GraphXTooltipDataLabel = "As:";
        TransversalSteelSection.GraphYTooltipDataLabel = "Z:";
        InteractionDiagramOxyModel.GraphXTooltipDataLabel = "N:";
        InteractionDiagramOxyModel.GraphYTooltipDataLabel = "M:";
        SlsStresDiagramOxyModel.GraphXTooltipDataLabel = "X:";
        SlsStresDiagramOxyModel.GraphYTooltipDataLabel = "Z:";
        GraphReloadingVisibility = Visibility.Hidden;
        // The `is { } level` pattern both tests the nullable length and unwraps it, so an empty
        // input is ignored without an exception.
        AddLevelCommand = new RelayCommand(() => { if (NewLevel is { } level) AddPersonnalizedLevel(level); });
        RemoveLevelCommand = new RelayCommand<CircularResultsUlsViewModel>(RemoveLevel);
        // Each mode command only changes the mode field and calls the full Refresh. Refresh
        // re-raises IsUlsShearForceVerification, IsInteractionDiagram and the other flags that the
        // toggle buttons bind to.
        ChangeToUlsShearForceVerificationCommand = new RelayCommand(() =>
        {
            _resultMode = CircularSteelSectionResultMode.Verifications;
            Refresh();
        });
        ChangeToCageInputCommand = new RelayCommand(() =>
        {
            _inputMode = CircularSteelSectionInputMode.Cage;
            Refresh();
        });
        ChangeToPhasesEnvelopesInputCommand = new RelayCommand(() =>
        {
            _inputMode = CircularSteelSectionInputMode.PhasesEnvelopes;
            Refresh();
        });
        ChangeToInteractionDiagramCommand = new RelayCommand(() =>
                        {
                            _resultMode = CircularSteelSectionResultMode.InteractionDiagram;
                            Refresh();
                        });
        ChangeToRetainedSteelSectionCommand = new RelayCommand(() =>
                                {
                                    _resultMode = CircularSteelSectionResultMode.RetainedSteelSection;
                                    Refresh();
                                });
        // Removes the selected level by value, not by index, then rebuilds the rows. ReloadResults
        // is started on the thread pool without being awaited, so RefreshResults runs on the
        // results present at that moment.
        RemoveSelectedLineCommand = new RelayCommand(() =>
        {
            if (Project.CircularCage.SelectedPersonnalizedLevel is { } selected)
            {
                Project.CircularCage.RemovePersonnalizedLevel(selected);
            }
            RefreshPersonnalizedLevelRows();
            Task.Run(ReloadResults);
            RefreshResults();

            // These flags depend on the selected level, which may just have been removed, so the
            // view must re-read them.
            OnPropertyChanged(nameof(ShowInteractionDiagramResults));
            OnPropertyChanged(nameof(ShowInteractionDiagramDrawingResults));
            OnPropertyChanged(nameof(ShowInteractionDiagramResultChoice));
            OnPropertyChanged(nameof(ShowSlsStresDiagram));
            OnPropertyChanged(nameof(SelectedPersonnalizedLevelIndex));
        });
        RemovePersonnalizedLevelRowCommand = new RelayCommand<PersonnalizedLevelRowViewModel>(RemovePersonnalizedLevel);
    }

    public ICommand ChangeToCageInputCommand { get; }
    public ICommand ChangeToPhasesEnvelopesInputCommand { get; }
    public ICommand ChangeToInteractionDiagramCommand { get; }
    public ICommand ChangeToUlsShearForceVerificationCommand { get; }
    public ICommand ChangeToRetainedSteelSectionCommand { get; }
    public ICommand RemoveSelectedLineCommand { get; }
    public ICommand RemovePersonnalizedLevelRowCommand { get; }
    public ICircularCageEditorViewModel CircularCageEditor { get; set; }

    #region Enveloppe

    protected override bool ShowPhases => false;
    protected override bool DisplayAllPhases => false;

    #endregion

    #region SteelConcreteRatio

    /// <summary>
    /// Gives the project's figures for 1 kg and for 1 m and divides the first by the cube of the
    /// second. If the formatter returns 2.2 for 1 kg and 3.28 for 1 m, the ratio is 2.2 / 35.3 ≈
    /// 0.062. Multiplying a kilogram-per-cubic-metre figure by it re-expresses that figure in the
    /// project's mass unit per cubed length unit.
    /// </summary>
    private double UnitConversionRatio
    {
        get
        {
            var massFormatter = DataFormatter.Formater<Mass>(Mass.FromKilograms(1), EnumDataFormat.KilogramMass);
            var oneKg = massFormatter.GetDouble(ProjectInfos.UnitSystem);
            var lengthFormatter = DataFormatter.Formater<UnitsNet.Length>(UnitsNet.Length.FromMeters(1), EnumDataFormat.MeterLength);
            var oneMeter = lengthFormatter.GetDouble(ProjectInfos.UnitSystem);
            var cubicKiloNewtonsPerMeterWithUnit = oneKg / Math.Pow(oneMeter, 3);
            return cubicKiloNewtonsPerMeterWithUnit;
        }
    }

    /// <summary>
    /// NaN passes through both the multiplication and Math.Round, so a NaN ratio on the cage hides
    /// the line.
    /// </summary>
    public bool ShowSteelConcreteRatio => !double.IsNaN(SteelConcreteRatioValue);
    /// <summary>
    /// Rounded to one decimal: 123.46 becomes 123.5.
    /// </summary>
    private double SteelConcreteRatioValue => Math.Round(Project.CircularCage.SteelConcreteRatio * UnitConversionRatio, 1);

    /// <summary>
    /// Built as value, mass unit, the lowercased localised "Steel", a slash, the length unit cubed,
    /// and the lowercased localised "Concrete".
    /// </summary>
    public string SteelConcreteRatio =>
        $"{SteelConcreteRatioValue} {MassUnit} {LocalizationProvider.Get("Steel").ToLowerInvariant()}/ {LengthUnit}³ {LocalizationProvider.Get("Concrete").ToLowerInvariant()}";

    /// <summary>
    /// The mass and length units fall back to an empty string when the formatter gives null, so the
    /// header text never shows a null.
    /// </summary>
    public string MassUnit => KilogramMassDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
    public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
    public string AreaPerLengthUnit => DataFormatToStringConverter.Convert(EnumDataFormat.SquareCentimeterAreaPerMeter, ProjectInfos.UnitSystem);
    public string ForceUnit => DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, ProjectInfos.UnitSystem);
    public string TorqueUnit => KiloNewtonTorqueDataFormater.GetUnit(ProjectInfos.UnitSystem);

    #endregion

    #region Phases

    private string PerPile => LocalizationProvider.Get("Pile");

    /// <summary>
    /// Two-line column header: the localised label, a line break, then the unit in brackets.
    /// </summary>
    public string LevelHeader => LocalizationProvider.Get("Level") + "\n[" + LengthUnit + "]";
    /// <summary>
    /// Force and torque headers are expressed per pile, with the localised "Pile" word as the
    /// denominator.
    /// </summary>
    public string NEdHeader => $"N,Ed\n[{ForceUnit}/{PerPile}]";
    public string MEdHeader => $"M,Ed\n[{TorqueUnit}/{PerPile}]";
    public string MEdAllowableHeader => $"{LocalizationProvider.Get("MEdAllowable")}\n[{TorqueUnit}/{PerPile}]";
    public string MobilizationRateHeader => LocalizationProvider.Get("MobilizationRate") + "\n[%]";

    /// <summary>
    /// SLS with a permanent envelope gives six entries; SLS otherwise gives five; ULS gives five.
    /// Because the lists share their entry objects, a selection such as MCombined stays the same
    /// object when the list changes.
    /// </summary>
    public override ObservableCollection<IGraphVisibilityViewModel> GraphTypes
    {
        get
        {
            if (ShowElsElu == EnumSlsUls.Sls)
            {
                if (IsEnvelopeQuasiPermanent)
                {
                    return _slsGraphTypesWithCrack;
                }
                return _slsGraphTypes;
            }
            return _ulsGraphTypes;
        }
    }

    /// <summary>
    /// The order matters. The list change is announced first. If the current selection is missing
    /// from the new list, it falls back to the first entry; switching to SLS with TauShearMobilised
    /// selected, for example, selects TauFlexuralMobilised. The interaction-diagram mode is then
    /// dropped if it is no longer offered. No undo entry or Refresh happens here.
    /// </summary>
    protected override EnumSlsUls ShowElsElu
    {
        get => _internalShowElsElu;
        set
        {
            _internalShowElsElu = value;
            OnPropertyChanged(nameof(GraphTypes));
            if (!GraphTypes.Contains(_selectedGraphType) || _selectedGraphType == null)
            {
                _selectedGraphType = GraphTypes[0];
            }
            if (_resultMode == CircularSteelSectionResultMode.InteractionDiagram && !ShowInteractionDiagramResultChoice)
            {
                _resultMode = CircularSteelSectionResultMode.RetainedSteelSection;
            }
            OnPropertyChanged(nameof(SelectedGraphType));
        }
    }

    protected override CalculationType CalculationType => CalculationType.Module1;

    /// <summary>
    /// With no selected envelope this reports no change.
    /// </summary>
    protected override bool HasChanged => Project.Phasage.SelectedEnvelope?.HasChanged ?? false;
    public bool IsInputModeCage => _inputMode == CircularSteelSectionInputMode.Cage;
    public bool IsInputModePhasesEnvelopes => _inputMode == CircularSteelSectionInputMode.PhasesEnvelopes;
    /// <summary>
    /// Results at a level need a chosen level (not null) and a selected phase.
    /// </summary>
    public bool ShowInteractionDiagramResults => Project.CircularCage.SelectedPersonnalizedLevel != null && SelectedPhase != null;
    /// <summary>
    /// The interaction-diagram drawing exists only in ULS, so it needs both a selected level and
    /// phase and the ULS view.
    /// </summary>
    public bool ShowInteractionDiagramDrawingResults => ShowInteractionDiagramResults && ShowElsElu == EnumSlsUls.Uls;
    /// <summary>
    /// Always true in SLS. In ULS it is true for any selected graph except the two shear charts,
    /// and false when nothing is selected.
    /// </summary>
    public bool ShowInteractionDiagramResultChoice => ShowElsElu == EnumSlsUls.Sls ||
                                                      (_selectedGraphType is not null && _selectedGraphType.GraphType != EnumGraph.TauShearMobilised && _selectedGraphType.GraphType != EnumGraph.VCombined);
    public bool IsInteractionDiagramResultsSubView => !_showInteractionDiagramSectionSubView;
    public bool IsInteractionDiagramSectionSubView => _showInteractionDiagramSectionSubView;
    /// <summary>
    /// Both sub-panels also need a selected level and phase, so at most one of the two is true and
    /// both are false without a selection.
    /// </summary>
    public bool ShowInteractionDiagramResultsSubPanel => ShowInteractionDiagramResults && !_showInteractionDiagramSectionSubView;
    public bool ShowInteractionDiagramSectionSubPanel => ShowInteractionDiagramResults && _showInteractionDiagramSectionSubView;

    /// <summary>
    /// Raises the four sub-view flags together. Callers that change the selected level use it too,
    /// because two of the flags depend on ShowInteractionDiagramResults.
    /// </summary>
    private void RaiseInteractionDiagramSubViewChanged()
    {
        OnPropertyChanged(nameof(IsInteractionDiagramResultsSubView));
        OnPropertyChanged(nameof(IsInteractionDiagramSectionSubView));
        OnPropertyChanged(nameof(ShowInteractionDiagramResultsSubPanel));
        OnPropertyChanged(nameof(ShowInteractionDiagramSectionSubPanel));
    }
    /// <summary>
    /// Created lazily with ??= so every read returns the same command instance.
    /// </summary>
    public ICommand ShowInteractionDiagramResultsSubViewCommand => _showInteractionDiagramResultsSubViewCommand ??= new RelayCommand(() =>
    {
        _showInteractionDiagramSectionSubView = false;
        RaiseInteractionDiagramSubViewChanged();
    });
    public ICommand ShowInteractionDiagramSectionSubViewCommand => _showInteractionDiagramSectionSubViewCommand ??= new RelayCommand(() =>
    {
        _showInteractionDiagramSectionSubView = true;
        RaiseInteractionDiagramSubViewChanged();
    });
    /// <summary>
    /// Complements ShowInteractionDiagramResultChoice in ULS. TauShearMobilised offers only the
    /// verification; VCombined offers neither choice; the other graphs offer only the interaction
    /// diagram.
    /// </summary>
    public bool ShowUlsShearForceVerificationResultChoice =>
        ShowElsElu == EnumSlsUls.Uls && _selectedGraphType is not null && _selectedGraphType.GraphType == EnumGraph.TauShearMobilised;

    /// <summary>
    /// Null and the current value are ignored. The new value goes through StackUndo, and the value
    /// it returns is stored. The result mode is then corrected: the interaction diagram falls back
    /// to RetainedSteelSection when it is not offered. Verification mode falls back when the new
    /// graph is not TauShearMobilised; choosing MCombined in Verifications mode, for example, gives
    /// RetainedSteelSection.
    /// </summary>
    public IGraphVisibilityViewModel SelectedGraphType
    {
        get => _selectedGraphType;
        set
        {
            if (value == _selectedGraphType || value == null)
            {
                return;
            }
            _selectedGraphType = StackUndo(value, _selectedGraphType, nameof(SelectedGraphType));
            if (_resultMode == CircularSteelSectionResultMode.InteractionDiagram && !ShowInteractionDiagramResultChoice)
            {
                _resultMode = CircularSteelSectionResultMode.RetainedSteelSection;
            }
            if (_selectedGraphType.GraphType != EnumGraph.TauShearMobilised && IsUlsShearForceVerification)
            {
                _resultMode = CircularSteelSectionResultMode.RetainedSteelSection;
            }
            Refresh();
        }
    }

    /// <summary>
    /// Cached delegate returned by SelectLevel, created on first read.
    /// </summary>
    private Action<Point, DataPoint> _selectLevel;

    /// <summary>
    /// Result of the selected phase at the selected level. RefreshPhaseResults sets it; the
    /// interaction diagram, stress diagram and section geometry read it.
    /// </summary>
    private ScageBusinessLibrary.Results.Circular.ICircularLoadSectionResult _loadSectionResult;
    private ICommand _addPersonnalizedLevelCommand;
    private CircularSteelSectionResultMode _resultMode;

    /// <summary>
    /// Chart click handler. The clicked Y value is read as metres in the metric unit system and as
    /// feet otherwise, so p.Y = -12.5 becomes -12.5 m or -12.5 ft. The level goes to the cage, the
    /// rows are rebuilt, and a calculation is requested if needed. The messenger then sends a
    /// NoImpact data change and a refresh.
    /// </summary>
    public Action<Point, DataPoint> SelectLevel
    {
        get
        {
            if (_selectLevel == null)
            {
                _selectLevel = (p, dp) =>
                {
                    var unitSystem = ProjectInfos.UnitSystem;
                    var intervalle = unitSystem == EnumUnitSystem.Metric ? UnitsNet.Length.FromMeters(p.Y) : UnitsNet.Length.FromFeet(p.Y);
                    Project.CircularCage.AddPersonnalizedLevel(intervalle);
                    RefreshPersonnalizedLevelRows();
                    RequestCalculationIfLevelNotComputed(intervalle);
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
                };
            }
            return _selectLevel;
        }
    }

    /// <summary>
    /// Replaced with an instance from the service locator on each RefreshElevationDrawing.
    /// </summary>
    public IDrawingService<ICircularCage, IScageProject> ElevationDrawingService { get; set; }

    /// <summary>
    /// Each chart flag needs a circular section type and the matching selected graph. With no
    /// selection, every chart flag is false.
    /// </summary>
    public bool ShowTauFlexuralMobilised
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }
            return Project.CalculationParameters.SectionType == WallSectionType.Circular && SelectedGraphType.GraphType == EnumGraph.TauFlexuralMobilised;
        }
    }

    public IGraphWithTableViewModel TauFlexuralMobilised { get; }

    public bool ShowAxialForces
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }
            return Project.CalculationParameters.SectionType == WallSectionType.Circular && SelectedGraphType.GraphType == EnumGraph.Axial;
        }
    }

    public IGraphWithTableViewModel AxialForces { get; }

    public bool ShowMCombined
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }
            return Project.CalculationParameters.SectionType == WallSectionType.Circular && SelectedGraphType.GraphType == EnumGraph.MCombined;
        }
    }

    public IGraphWithTableViewModel MCombined { get; }

    public bool ShowTauShearMobilised
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }
            return Project.CalculationParameters.SectionType == WallSectionType.Circular && SelectedGraphType.GraphType == EnumGraph.TauShearMobilised;
        }
    }

    public IGraphWithTableViewModel TauShearMobilised { get; }

    public bool ShowVCombined
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }
            return Project.CalculationParameters.SectionType == WallSectionType.Circular && SelectedGraphType.GraphType == EnumGraph.VCombined;
        }
    }

    public IGraphWithTableViewModel VCombined { get; }

    public bool ShowTensileSteelStress
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }
            return Project.CalculationParameters.SectionType == WallSectionType.Circular && SelectedGraphType.GraphType == EnumGraph.TensileSteelStress;
        }
    }

    public IGraphWithTableViewModel TensileSteelStress { get; }
    public bool ShowConcreteCompressiveStress
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }
            return Project.CalculationParameters.SectionType == WallSectionType.Circular && SelectedGraphType.GraphType == EnumGraph.ConcreteCompressiveStress;
        }
    }
    public IGraphWithTableViewModel ConcreteCompressiveStress { get; }
    /// <summary>
    /// A Permanent SLS situation is what counts as quasi-permanent here. It is false when there is
    /// no project or no selected envelope.
    /// </summary>
    private bool IsEnvelopeQuasiPermanent => Project?.Phasage.SelectedEnvelope is not null && Project.Phasage.SelectedEnvelope.SlsSituation == EnumSlsSituation.Permanent;

    public bool ShowCircularSlsCrack
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }
            // Also needs a permanent envelope, so the crack chart stays hidden whenever the SLS
            // list without the crack entry applies.
            return Project.CalculationParameters.SectionType == WallSectionType.Circular && IsEnvelopeQuasiPermanent && SelectedGraphType.GraphType == EnumGraph.CircularSlsCrack;
        }
    }

    public IGraphWithTableViewModel CircularSlsCrack { get; }

    public bool ShowLongitudinalSteelSection
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }

            // The longitudinal steel chart accompanies the six bending, stress and crack graphs.
            // The transversal chart below accompanies the two shear graphs, so exactly one steel
            // chart shows for any selected graph on a circular section.
            return Project.CalculationParameters.SectionType == WallSectionType.Circular
                   && (SelectedGraphType.GraphType == EnumGraph.TauFlexuralMobilised
                       || SelectedGraphType.GraphType == EnumGraph.Axial
                       || SelectedGraphType.GraphType == EnumGraph.MCombined
                       || SelectedGraphType.GraphType == EnumGraph.TensileSteelStress
                       || SelectedGraphType.GraphType == EnumGraph.ConcreteCompressiveStress
                       || SelectedGraphType.GraphType == EnumGraph.CircularSlsCrack);
        }
    }

    public IGraphWithTableViewModel LongitudinalSteelSection { get; }

    public bool ShowTransversalSteelSection
    {
        get
        {
            if (SelectedGraphType == null)
            {
                return false;
            }

            return Project.CalculationParameters.SectionType == WallSectionType.Circular && (SelectedGraphType.GraphType == EnumGraph.TauShearMobilised
                                                                                             || SelectedGraphType.GraphType == EnumGraph.VCombined);
        }
    }

    public IGraphWithTableViewModel TransversalSteelSection { get; }

    public IGraphWithTableViewModel InteractionDiagramOxyModel { get; }
    /// <summary>
    /// The SLS stress diagram takes the place of the interaction-diagram drawing when the SLS view
    /// is active.
    /// </summary>
    public bool ShowSlsStresDiagram => ShowInteractionDiagramResults && ShowElsElu == EnumSlsUls.Sls;
    public IGraphWithTableViewModel SlsStresDiagramOxyModel { get; }
    /// <summary>
    /// Recreated on each RefreshSectionGeometry that has a load-section result.
    /// </summary>
    public ICircularCageSectionGeometrySlsStressDrawingService SectionGeometrySlsStressDrawingService { get; private set; }
    /// <summary>
    /// Returns an exact level match if there is one. Otherwise it looks for the pair of consecutive
    /// results whose levels strictly enclose the level, in ascending or descending order, and
    /// returns the nearer of the two; a tie goes to the second. With results at -10 m and -12 m:
    /// -10.8 gives -10 (0.8 &lt; 1.2), -11 gives -12, and -15 gives null. An empty or missing
    /// result list gives null.
    /// </summary>
    internal ScageBusinessLibrary.Results.Circular.ICircularLoadSectionResult GetLoadSectionResultForLevel(UnitsNet.Length level)
    {
        var loadResults = Project.Phasage.SelectedPhase?.CircularPhaseResult?.LoadResults;
        if (loadResults == null || loadResults.Count == 0)
        {
            return null;
        }

        for (int i = 0; i < loadResults.Count; i++)
        {
            var result = loadResults[i];
            if (result.Loads.Level.Equals(level))
            {
                return result;
            }

            // On the last result there is no following pair left, so a level that matched nothing
            // returns null.
            if (i == loadResults.Count - 1)
            {
                return null;
            }

            var nextResult = loadResults[i + 1];
            if ((level > result.Loads.Level && level < nextResult.Loads.Level)
                || (level > nextResult.Loads.Level && level < result.Loads.Level))
            {
                var distToResult = Math.Abs(level.Meters - result.Loads.Level.Meters);
                var distToNext = Math.Abs(level.Meters - nextResult.Loads.Level.Meters);
                return distToResult < distToNext ? result : nextResult;
            }
        }

        return null;
    }

    /// <summary>
    /// Picks the SLS or ULS results to match the current view. Item1 of EquivalentTorsor is the
    /// force and Item2 the torque. A null result gives four empty strings, so the cells show blank.
    /// </summary>
    internal (string verif, string EquivalentTorsor, string AllowableBending, string MobilizationRate) FormatLoadSectionResult(ScageBusinessLibrary.Results.Circular.ICircularLoadSectionResult loadSectionResult)
    {
        if (loadSectionResult is null)
        {
            return ("", "", "", "");
        }
        Force verif;
        Torque equivalentTorsor;
        Torque allowableBending;
        double mobilizationRate;
        if (ShowElsElu == EnumSlsUls.Sls)
        {
            verif = loadSectionResult.SlsCircularResults.EquivalentTorsor.Item1;
            equivalentTorsor = loadSectionResult.SlsCircularResults.EquivalentTorsor.Item2;
            allowableBending = loadSectionResult.SlsCircularResults.AllowableBending;
            mobilizationRate = loadSectionResult.SlsCircularResults.MobilizationRateOfBendingStrength;
        }
        else
        {
            verif = loadSectionResult.UlsCircularResults.EquivalentTorsor.Item1;
            equivalentTorsor = loadSectionResult.UlsCircularResults.EquivalentTorsor.Item2;
            allowableBending = loadSectionResult.UlsCircularResults.AllowableBending;
            mobilizationRate = loadSectionResult.UlsCircularResults.MobilizationRateOfBendingStrength;
        }
        var verifFormated = DataFormatter.Formater(verif, EnumDataFormat.KiloNewtonForce).Get(ProjectInfos.UnitSystem);
        var equivalentTorsorFormated = DataFormatter.Formater(equivalentTorsor, EnumDataFormat.KiloNewtonMeterTorque).Get(ProjectInfos.UnitSystem);
        var allowableBendingFormated = DataFormatter.Formater(allowableBending, EnumDataFormat.KiloNewtonMeterTorque).Get(ProjectInfos.UnitSystem);
        // "F0" keeps no decimals, so 87.6 becomes "88", written with the current culture.
        var mobilizationRateFormated = mobilizationRate.ToString("F0");
        return (verifFormated, equivalentTorsorFormated, allowableBendingFormated, mobilizationRateFormated);
    }

    public UnitsNet.Length? NewLevel
    {
        get => _newLevel;
        // SetProperty raises a notification only when the value actually changes.
        set => SetProperty(ref _newLevel, value);
    }

    public RelayCommand AddLevelCommand { get; }
    /// <summary>
    /// With no level entered (a null NewLevel) the command does not call this. A level already in
    /// the list is not added again, but a calculation is still requested if it has no results.
    /// </summary>
    private void AddPersonnalizedLevel(UnitsNet.Length level)
    {
        // Length equality decides whether the level is already present, so a duplicate is not
        // stored twice.
        if (!Project.CircularCage.PersonnalizedLevels.Contains(level))
        {
            Project.CircularCage.AddPersonnalizedLevel(level);
        }

        // Requested even for an existing level, because that level may still lack a result in the
        // selected phase.
        RequestCalculationIfLevelNotComputed(level);
        Refresh();
        RefreshResults();
    }

    /// <summary>
    /// Only an exact level match counts as computed. A level between two computed points therefore
    /// still sends the Module1 message, even though GetLoadSectionResultForLevel could pick a
    /// nearest result. No selected phase or no results also sends it.
    /// </summary>
    private void RequestCalculationIfLevelNotComputed(UnitsNet.Length level)
    {
        var loadResults = Project.Phasage.SelectedPhase?.CircularPhaseResult?.LoadResults;
        if (loadResults != null && loadResults.Any(n => n.Loads.Level.Equals(level)))
        {
            return;
        }

        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1));
    }

    /// <summary>
    /// Removes by the row's index, its level's current position in the cage.
    /// </summary>
    private void RemovePersonnalizedLevel(PersonnalizedLevelRowViewModel row)
    {
        // A null row, such as a command fired with no parameter, is ignored.
        if (row == null)
        {
            return;
        }

        // Removal is by index, so row.Index must still match the level's position in the cage.
        Project.CircularCage.RemovePersonnalizedLevelAt(row.Index);
        RefreshPersonnalizedLevelRows();
        Task.Run(ReloadResults);
        RefreshResults();
        // The level count may have dropped to zero, which turns the interaction-diagram choice
        // off.
        OnPropertyChanged(nameof(EnableInteractionDiagram));
        OnPropertyChanged(nameof(ShowInteractionDiagramResults));
        OnPropertyChanged(nameof(ShowInteractionDiagramDrawingResults));
        OnPropertyChanged(nameof(ShowInteractionDiagramResultChoice));
        OnPropertyChanged(nameof(ShowSlsStresDiagram));
        OnPropertyChanged(nameof(SelectedPersonnalizedLevelIndex));
        RaiseInteractionDiagramSubViewChanged();
    }

    public RelayCommand<CircularResultsUlsViewModel> RemoveLevelCommand { get; }

    private void RemoveLevel(CircularResultsUlsViewModel strleveltodelete)
    {
        // With no level selected the command gets the empty view model, whose level reads 0 m:
        // nothing is removed (0 m is a level).
        if (SelectedPersonnalizedLevelIndex == -1)
        {
            return;
        }
        // Each cage level is formatted in the project unit with its unit suffix and compared with
        // the row's Level text. Matches are collected first and removed afterwards, so the cage
        // list is not changed while it is enumerated.
        var tb = new List<UnitsNet.Length>();
        foreach (var level in Project.CircularCage.PersonnalizedLevels)
        {
            var lvl = DataFormatter.Formater(level, EnumDataFormat.MeterLength).Get(ProjectInfos.UnitSystem) + " " +
                      MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem);
            if (strleveltodelete.Level.Equals(lvl))
            {
                tb.Add(level);
            }
        }
        tb.ForEach(n =>
        {
            Project.CircularCage.RemovePersonnalizedLevel(n);
            var resultToDelete = PersonalizedLevelUlsShearForceVerification.FindFirst(d => d.Level.Equals(d));
            PersonalizedLevelUlsShearForceVerification.Remove(resultToDelete);
        });
        Refresh();
        RefreshResults();
    }

    /// <summary>
    /// Builds one verification view model per cage level in cage order and keeps only those whose
    /// HasResults is true.
    /// </summary>
    public IReadOnlyList<CircularResultsUlsViewModel> GetUlsShearForceVerifications()
    {
        return Project.CircularCage.PersonnalizedLevels
            .Select(GetUlsShearForceVerificationForLevel)
            .Where(x => x.HasResults)
            .ToList();
    }

    /// <summary>
    /// With no valid selection, an empty view model at a zero level is returned so the binding
    /// always has an object.
    /// </summary>
    public CircularResultsUlsViewModel SelectedUlsShearForceVerification
    {
        // The index check also covers an index past the end of the level list.
        get
        {
            if (SelectedPersonnalizedLevelIndex == -1 || SelectedPersonnalizedLevelIndex >= Project.CircularCage.PersonnalizedLevels.Count)
            {
                return new CircularResultsUlsViewModel(_context, null, null, UnitsNet.Length.Zero);
            }
            var selectedLevel = Project.CircularCage.PersonnalizedLevels[SelectedPersonnalizedLevelIndex];
            return GetUlsShearForceVerificationForLevel(selectedLevel);
        }
    }

    /// <summary>
    /// Updates an existing view model in place instead of creating a new one, so bound rows keep
    /// their object. When no result matches the level, UpdateResults receives null.
    /// </summary>
    private void RefreshUlsShearForceVerificationForLevel(CircularResultsUlsViewModel resultsUlsVm, UnitsNet.Length selectedLevel)
    {
        var res = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedPhase?.CircularPhaseResult?.LoadResults.FindFirst(n => n.Loads.Level.Equals(selectedLevel));
        resultsUlsVm.UpdateResults(res?.UlsCircularResults);
    }

    /// <summary>
    /// Exact level match only. A level with no result, or with no selected phase, gets a view model
    /// with null results and no cage.
    /// </summary>
    private CircularResultsUlsViewModel GetUlsShearForceVerificationForLevel(UnitsNet.Length selectedLevel)
    {
        var res = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedPhase?.CircularPhaseResult?.LoadResults.FindFirst(n => n.Loads.Level.Equals(selectedLevel));
        if (res == null)
        {
            return new CircularResultsUlsViewModel(_context, null, null, selectedLevel);
        }
        return new CircularResultsUlsViewModel(_context, res.UlsCircularResults, Project.CircularCage, selectedLevel);
    }

    public int SelectedPersonnalizedLevelIndex
    {
        // Gives -1 when no level is selected or the selected level is no longer in the list.
        // Otherwise it gives the index of the first equal level.
        get
        {
            if (Project.CircularCage.PersonnalizedLevels.Exists(x =>
                    x.Equals(Project.CircularCage.SelectedPersonnalizedLevel)))
            {
                return Project.CircularCage.PersonnalizedLevels.IndexOf(Project.CircularCage.SelectedPersonnalizedLevel.Value);
            }
            return -1;
        }
        set
        {
            // -1 clears the selection by setting no (null) level; indices past the end are ignored.
            if (value == -1)
            {
                Project.CircularCage.SelectedPersonnalizedLevel = null;
            }
            else if (value < Project.CircularCage.PersonnalizedLevels.Count)
            {
                // The selection is pushed onto the undo stack, as the index this property takes back
                // on undo, before the results are reloaded for the new level.
                var selectedLevel = Project.CircularCage.PersonnalizedLevels[StackUndo(value, SelectedPersonnalizedLevelIndex)];
                Project.CircularCage.SelectedPersonnalizedLevel = selectedLevel;
                // ReloadResults runs on the thread pool without being awaited, while
                // RefreshResults works with the results already present.
                Task.Run(ReloadResults);
                RefreshResults();
                OnPropertyChanged(nameof(SelectedPersonnalizedLevelIndex));
                OnPropertyChanged(nameof(ShowInteractionDiagramResults));
                OnPropertyChanged(nameof(ShowInteractionDiagramDrawingResults));
                OnPropertyChanged(nameof(ShowInteractionDiagramResultChoice));
                OnPropertyChanged(nameof(ShowSlsStresDiagram));
                RaiseInteractionDiagramSubViewChanged();
                // NoImpact marks the project as changed without asking for a calculation.
                ServiceLocator.Current.GetInstance<IMessenger>().Send(
                    new DataChangedMessage(DataChangedType.NoImpact));
            }
        }
    }

    /// <summary>
    /// Adds a placeholder level with a zero depth and no name; the user then types the depth in the
    /// new row.
    /// </summary>
    public ICommand AddPersonnalizedLevelCommand => _addPersonnalizedLevelCommand ??= new RelayCommand(() =>
    {
        // Zero depth and an empty name. The same zero level can therefore be added twice, and the
        // rows match by level.
        Project.CircularCage.AddPersonnalizedLevel(UnitsNet.Length.Zero, "");
        RefreshPersonnalizedLevelRows();
        Task.Run(ReloadResults);
        RefreshResults();
        // The level count may just have gone from zero to one, which enables the interaction
        // diagram.
        OnPropertyChanged(nameof(EnableInteractionDiagram));
        OnPropertyChanged(nameof(ShowInteractionDiagramResults));
        OnPropertyChanged(nameof(ShowInteractionDiagramDrawingResults));
        OnPropertyChanged(nameof(ShowInteractionDiagramResultChoice));
        OnPropertyChanged(nameof(ShowSlsStresDiagram));
        OnPropertyChanged(nameof(SelectedPersonnalizedLevelIndex));
        RaiseInteractionDiagramSubViewChanged();
    });

    /// <summary>
    /// Called by a level row when its depth is edited. The level is replaced at its index, and a
    /// calculation is requested only if the new depth has no exact result.
    /// </summary>
    internal void UpdatePersonnalizedLevelRowValue(int index, UnitsNet.Length newLevel)
    {
        Project.CircularCage.UpdatePersonnalizedLevelAt(index, newLevel);
        RequestCalculationIfLevelNotComputed(newLevel);
        Task.Run(ReloadResults);
        RefreshResults();

        OnPropertyChanged(nameof(ShowInteractionDiagramResults));
        OnPropertyChanged(nameof(ShowInteractionDiagramDrawingResults));
        OnPropertyChanged(nameof(ShowInteractionDiagramResultChoice));
        OnPropertyChanged(nameof(ShowSlsStresDiagram));
        RaiseInteractionDiagramSubViewChanged();
    }
    /// <summary>
    /// Only renames the level in the cage; no results depend on the name, so nothing is reloaded.
    /// </summary>
    internal void RenamePersonnalizedLevelRow(int index, string name)
    {
        Project.CircularCage.RenamePersonnalizedLevelAt(index, name);
    }

    public bool IsRetainedSteelSection => _resultMode == CircularSteelSectionResultMode.RetainedSteelSection;
    public bool IsInteractionDiagram => _resultMode == CircularSteelSectionResultMode.InteractionDiagram;
    /// <summary>
    /// Both result modes that work per level need at least one personalised level.
    /// </summary>
    public bool EnableInteractionDiagram => Project.CircularCage.PersonnalizedLevels.Count > 0;
    public bool IsUlsShearForceVerification => _resultMode == CircularSteelSectionResultMode.Verifications;
    public bool EnableUlsShearForceVerification => Project.CircularCage.PersonnalizedLevels.Count > 0;
    /// <summary>
    /// The getter returns the line whose Phase is == to the project's selected phase. It gives null
    /// when Phases does not hold it, for example before RefreshPhaseLines has run for the current
    /// envelope.
    /// </summary>
    public ILinePhaseViewModel SelectedPhase
    {
        get
        {
            foreach (var phase in Phases)
            {
                if (Project.Phasage.SelectedPhase == phase.Phase)
                {
                    return phase;
                }
            }
            return null;
        }
        set
        {
            // Null and the already selected phase are ignored, so no messages are sent for them.
            if (Project.Phasage.SelectedPhase == value?.Phase || value == null)
            {
                return;
            }
            Project.Phasage.SelectedPhase = value?.Phase;
            // The phase change is broadcast through the messenger, and a refresh is requested so
            // other views follow the new phase.
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnChangePhaseSelectionMessage());
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
            OnPropertyChanged(nameof(SelectedPhase));
        }
    }

    /// <summary>
    /// Lists only the phases of the selected envelope. The project's selected phase is saved before
    /// the line view models are built and written back afterwards, so the selection is the same
    /// after the rebuild.
    /// </summary>
    protected void RefreshPhaseLines()
    {
        var selectedPhase = _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedPhase;
        Phases = new RangeObservableCollection<ILinePhaseViewModel>();
        Phases.AddRange(Project.Phasage.GetPhasesForEnvelope(Project.Phasage.SelectedEnvelope).Select(x => new LinePhaseViewModel(x, _context)));
        _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedPhase = selectedPhase;
        OnPropertyChanged(nameof(SelectedPhase));
        OnPropertyChanged(nameof(Phases));
        OnPropertyChanged(nameof(SelectedPhase));
    }

    /// <summary>
    /// Reads the selection and lists on the calling thread, then updates the collections through
    /// the UI dispatcher. Example: rows [-5, -10, -15] with the cage now [-5, -15, -20]. The
    /// backward pass removes the -10 row and its verification. The forward pass refreshes
    /// verifications 0 and 1 and appends -20.
    /// </summary>
    protected void RefreshPersonnalizedLevelRows()
    {
        var selectedPersonnalizedLevel = Project.CircularCage.SelectedPersonnalizedLevel;
        var levels = Project.CircularCage.PersonnalizedLevels;
        var names = Project.CircularCage.PersonnalizedLevelNames;

        DispatcherHelper.SafeInvoke(Application.Current.Dispatcher, () =>
        {
            // Walks backwards so that RemoveAt does not shift the indices still to be visited. The
            // same index is removed from both collections to keep them aligned.
            for (int i = PersonnalizedLevelRows.Count - 1; i >= 0; i--)
            {
                if (!levels.Contains(PersonnalizedLevelRows[i].Niveau))
                {
                    PersonnalizedLevelRows.RemoveAt(i);
                    PersonalizedLevelUlsShearForceVerification.RemoveAt(i);
                }
            }
            // Index i is used for the cage lists and for the verification collection alike, so
            // these lists must stay in the same order.
            for (int i = 0; i < levels.Count; i++)
            {
                if (!PersonnalizedLevelRows.Any(n => n.Niveau.Equals(levels[i])))
                {
                    PersonnalizedLevelRows.Add(new PersonnalizedLevelRowViewModel(this, levels[i], names[i]));
                    PersonalizedLevelUlsShearForceVerification.Add(GetUlsShearForceVerificationForLevel(levels[i]));
                }
                else
                {
                    RefreshUlsShearForceVerificationForLevel(PersonalizedLevelUlsShearForceVerification[i], levels[i]);
                }
            }
            foreach (var element in PersonnalizedLevelRows)
            {
                // Every row recomputes its derived values, including rows that were not added or
                // removed.
                element.RefreshComputedValues();
            }
        }, priority: DispatcherPriority.Normal);
        OnPropertyChanged(nameof(PersonnalizedLevelRows));
        OnPropertyChanged(nameof(SelectedPersonnalizedLevelIndex));
        OnPropertyChanged(nameof(PersonalizedLevelUlsShearForceVerification));
        // The selection is written back only if its level still exists, so a removed level stays
        // unselected.
        if (selectedPersonnalizedLevel is { } selected && levels.Contains(selected))
        {
            Project.CircularCage.SelectedPersonnalizedLevel = selectedPersonnalizedLevel;
        }
    }

    /// <summary>
    /// Sends the graph-or-table choice to each chart view model. The crack chart is switched only
    /// for a permanent envelope; the interaction and SLS stress diagrams are not switched.
    /// </summary>
    protected override void ChangeTableVisibility()
    {
        if (ShowGraphTable == EnumGraphTable.Graph)
        {
            TauFlexuralMobilised?.ShowGraphCommand?.Execute(null);
            AxialForces?.ShowGraphCommand?.Execute(null);
            MCombined?.ShowGraphCommand?.Execute(null);
            TauShearMobilised?.ShowGraphCommand?.Execute(null);
            VCombined?.ShowGraphCommand?.Execute(null);
            TensileSteelStress?.ShowGraphCommand?.Execute(null);
            ConcreteCompressiveStress?.ShowGraphCommand?.Execute(null);
            if (IsEnvelopeQuasiPermanent)
            {
                CircularSlsCrack?.ShowGraphCommand?.Execute(null);
            }
            LongitudinalSteelSection?.ShowGraphCommand?.Execute(null);
            TransversalSteelSection?.ShowGraphCommand?.Execute(null);
        }
        else
        {
            TauFlexuralMobilised?.ShowTableCommand?.Execute(null);
            AxialForces?.ShowTableCommand?.Execute(null);
            MCombined?.ShowTableCommand?.Execute(null);
            TauShearMobilised?.ShowTableCommand?.Execute(null);
            VCombined?.ShowTableCommand?.Execute(null);
            TensileSteelStress?.ShowTableCommand?.Execute(null);
            ConcreteCompressiveStress?.ShowTableCommand?.Execute(null);
            if (IsEnvelopeQuasiPermanent)
            {
                CircularSlsCrack?.ShowTableCommand?.Execute(null);
            }
            LongitudinalSteelSection?.ShowTableCommand?.Execute(null);
            TransversalSteelSection?.ShowTableCommand?.Execute(null);
        }

        Refresh();
    }

    /// <summary>
    /// Charts are updated one after another. The crack chart is filled only for a quasi-permanent
    /// envelope; each chart shows the personalised levels. Errors are logged and not
    /// thrown again, so a failed chart does not stop the screen.
    /// </summary>
    protected override async Task UpdateCharts(EnvelopeGraphResult results)
    {
        try
        {
            // The tables are read-only whenever the phase graphs are not shown.
            var readOnlyGraph = !Project.Phasage.PhasageParameters.ShowPhasesGraph;
            var chartHelper = new ChartHelper(Project, Project.Phasage.SelectedEnvelope, ProjectInfos);
            await chartHelper.UpdateChartsAsync(TauFlexuralMobilised, results, EnumGraph.TauFlexuralMobilised, isCircular: true, addPersonalizedLevels: true);
            await chartHelper.UpdateChartsAsync(AxialForces, results, EnumGraph.Axial, isCircular: true, addPersonalizedLevels: true);
            await chartHelper.UpdateChartsAsync(MCombined, results, EnumGraph.MCombined, isCircular: true, addPersonalizedLevels: true);
            await chartHelper.UpdateChartsAsync(TauShearMobilised, results, EnumGraph.TauShearMobilised, isCircular: true, addPersonalizedLevels: true);
            await chartHelper.UpdateChartsAsync(VCombined, results, EnumGraph.VCombined, isCircular: true, addPersonalizedLevels: true);
            await chartHelper.UpdateChartsAsync(TensileSteelStress, results, EnumGraph.TensileSteelStress, isCircular: true, addPersonalizedLevels: true);
            await chartHelper.UpdateChartsAsync(ConcreteCompressiveStress, results, EnumGraph.ConcreteCompressiveStress, isCircular: true, addPersonalizedLevels: true);
            if (IsEnvelopeQuasiPermanent)
            {
                await chartHelper.UpdateChartsAsync(CircularSlsCrack, results, EnumGraph.CircularSlsCrack, isCircular: true, addPersonalizedLevels: true);
            }
            await chartHelper.UpdateChartsAsync(LongitudinalSteelSection, results, EnumGraph.Longitudinal, isCircular: true, addPersonalizedLevels: true);
            await chartHelper.UpdateChartsAsync(TransversalSteelSection, results, EnumGraph.Transversal, isCircular: true, addPersonalizedLevels: true);
            TauFlexuralMobilised.IsTableReadOnly = readOnlyGraph;
            AxialForces.IsTableReadOnly = readOnlyGraph;
            MCombined.IsTableReadOnly = readOnlyGraph;
            TauShearMobilised.IsTableReadOnly = readOnlyGraph;
            VCombined.IsTableReadOnly = readOnlyGraph;
            TensileSteelStress.IsTableReadOnly = readOnlyGraph;
            ConcreteCompressiveStress.IsTableReadOnly = readOnlyGraph;
            // Set on the crack chart too, even when it was not updated above.
            CircularSlsCrack.IsTableReadOnly = readOnlyGraph;
            LongitudinalSteelSection.IsTableReadOnly = readOnlyGraph;
            TransversalSteelSection.IsTableReadOnly = readOnlyGraph;
            Refresh();
        }
        catch (Exception ex)
        {
            ServiceLocator.Current.GetInstance<SydeNo.Logging.ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
        }
    }

    /// <summary>
    /// Clears _loadSectionResult when the phase has no results. When no level is selected or no
    /// result is found for it, the previous _loadSectionResult is kept.
    /// </summary>
    private void RefreshPhaseResults()
    {
        var loadResults = Project.Phasage.SelectedPhase?.CircularPhaseResult?.LoadResults;
        if (loadResults == null || loadResults.Count == 0)
        {
            _loadSectionResult = null;
            return;
        }
        else
        {
            var result = Project.CircularCage.SelectedPersonnalizedLevel is { } level ? GetLoadSectionResultForLevel(level) : null;
            if (result is null)
            {
                return;
            }
            _loadSectionResult = result;
        }
    }

    /// <summary>
    /// Declared async void, so callers go on at its first await without waiting. It draws nothing
    /// in SLS or without a result; the diagram is computed on the thread pool and then announced.
    /// </summary>
    private async void RefreshInteractionDiagramAsync()
    {
        if (_loadSectionResult is null)
        {
            return;
        }
        if (ShowElsElu == EnumSlsUls.Sls)
        {
            return;
        }
        var chartHelper = CircularUlsInteractionDiagramChartHelperFactory.Create(ProjectInfos);
        await Task.Run(() => chartHelper.UpdateInteractionDiagramAsync(InteractionDiagramOxyModel, _loadSectionResult));

        OnPropertyChanged(nameof(InteractionDiagramOxyModel));
    }

    /// <summary>
    /// Also declared async void. It runs even when _loadSectionResult is null and passes that value
    /// on. With no envelope, only the change notification is raised.
    /// </summary>
    private async void RefreshStressDiagramAsync()
    {
        var chartHelper = new StressDiagramChartHelper(ProjectInfos);
        if (Project.Phasage.SelectedEnvelope is not null)
        {
            await Task.Run(() => chartHelper.UpdateStressDiagramAsync(SlsStresDiagramOxyModel, _loadSectionResult,
                Project.WallMaterial,
                Project.Phasage.SelectedEnvelope.SlsSituation));
        }
        OnPropertyChanged(nameof(SlsStresDiagramOxyModel));
    }

    /// <summary>
    /// The vertical scale is the cage height in metres plus 2, so a 20 m cage gives 22. X is left
    /// as NaN. A service instance is taken from the locator on each call.
    /// </summary>
    private void RefreshElevationDrawing()
    {
        IScalingParameters scalingParameters = new ScalingParameters
        {
            XScale = double.NaN,
            YScale = Project.CircularCage.GetHeight().Meters + 2,
            ScalingMargin = 0.05
        };
        ElevationDrawingService = ServiceLocator.Current.GetInstance<IDrawingService<ICircularCage, IScageProject>>();
        ElevationDrawingService.SetModel(Project.CircularCage, Project, scalingParameters, ProjectInfos);
        OnPropertyChanged(nameof(ElevationDrawingService));
    }

    /// <summary>
    /// Draws a square frame 1.15 times the section diameter in centimetres, so a 120 cm diameter
    /// gives 138. SLS stresses are shown only in the SLS view.
    /// </summary>
    private void RefreshSectionGeometry()
    {
        if (_loadSectionResult is null)
        {
            return;
        }
        const double scalingMargin = 0.05;
        IScalingParameters scalingParameters = new ScalingParameters
        {
            XScale = Project.CalculationParameters.CircularSectionGeometry.Diameter.Centimeters * 1.15,
            YScale = Project.CalculationParameters.CircularSectionGeometry.Diameter.Centimeters * 1.15,
            ScalingMargin = scalingMargin
        };
        SectionGeometrySlsStressDrawingService = new CircularCageSectionGeometryDrawingService()
        {
            ShowSlsStress = ShowElsElu == EnumSlsUls.Sls
        };
        SectionGeometrySlsStressDrawingService.SetModel(_loadSectionResult, Project, scalingParameters, ProjectInfos);
        OnPropertyChanged(nameof(SectionGeometrySlsStressDrawingService));
    }

    /// <summary>
    /// RefreshPhaseResults must come first because the next three calls read _loadSectionResult.
    /// The two diagram refreshes return at their first await, so the section geometry and elevation
    /// are drawn before the diagrams finish.
    /// </summary>
    private void RefreshResults()
    {
        RefreshPhaseResults();
        RefreshInteractionDiagramAsync();
        RefreshStressDiagramAsync();
        RefreshSectionGeometry();
        RefreshElevationDrawing();
    }
    /// <summary>
    /// Rebuilds the rows, phase lines and results after the base refresh. It then announces every
    /// view property, since units, headers and chart visibility can all change, and finally
    /// refreshes the cage editor.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        RefreshPersonnalizedLevelRows();
        RefreshPhaseLines();
        RefreshResults();

        #region Notify prop changed for views specific properties

        OnPropertyChanged(nameof(PersonnalizedLevelRows));
        OnPropertyChanged(nameof(PersonalizedLevelUlsShearForceVerification));
        OnPropertyChanged(nameof(SelectedPersonnalizedLevelIndex));
        OnPropertyChanged(nameof(SelectLevel));
        OnPropertyChanged(nameof(SteelConcreteRatio));
        OnPropertyChanged(nameof(ShowSteelConcreteRatio));
        OnPropertyChanged(nameof(MassUnit));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(ForceUnit));
        OnPropertyChanged(nameof(TorqueUnit));
        OnPropertyChanged(nameof(AreaPerLengthUnit));
        OnPropertyChanged(nameof(LevelHeader));
        OnPropertyChanged(nameof(NEdHeader));
        OnPropertyChanged(nameof(MEdHeader));
        OnPropertyChanged(nameof(MEdAllowableHeader));
        OnPropertyChanged(nameof(MobilizationRateHeader));
        OnPropertyChanged(nameof(IsInputModeCage));
        OnPropertyChanged(nameof(IsInputModePhasesEnvelopes));
        OnPropertyChanged(nameof(ShowInteractionDiagramResults));
        OnPropertyChanged(nameof(ShowInteractionDiagramDrawingResults));
        OnPropertyChanged(nameof(ShowInteractionDiagramResultChoice));
        OnPropertyChanged(nameof(ShowUlsShearForceVerificationResultChoice));
        OnPropertyChanged(nameof(IsUlsShearForceVerification));
        OnPropertyChanged(nameof(SelectedUlsShearForceVerification));
        OnPropertyChanged(nameof(ShowSlsStresDiagram));
        RaiseInteractionDiagramSubViewChanged();
        OnPropertyChanged(nameof(IsRetainedSteelSection));
        OnPropertyChanged(nameof(IsInteractionDiagram));
        OnPropertyChanged(nameof(EnableInteractionDiagram));
        OnPropertyChanged(nameof(SelectedGraphType));
        OnPropertyChanged(nameof(GraphTypes));
        OnPropertyChanged(nameof(ShowTauFlexuralMobilised));
        OnPropertyChanged(nameof(TauFlexuralMobilised));
        OnPropertyChanged(nameof(ShowAxialForces));
        OnPropertyChanged(nameof(AxialForces));
        OnPropertyChanged(nameof(ShowMCombined));
        OnPropertyChanged(nameof(MCombined));
        OnPropertyChanged(nameof(ShowTauShearMobilised));
        OnPropertyChanged(nameof(TauShearMobilised));
        OnPropertyChanged(nameof(ShowVCombined));
        OnPropertyChanged(nameof(VCombined));
        OnPropertyChanged(nameof(ShowTensileSteelStress));
        OnPropertyChanged(nameof(TensileSteelStress));
        OnPropertyChanged(nameof(ShowConcreteCompressiveStress));
        OnPropertyChanged(nameof(ConcreteCompressiveStress));
        OnPropertyChanged(nameof(ShowCircularSlsCrack));
        OnPropertyChanged(nameof(CircularSlsCrack));
        OnPropertyChanged(nameof(LongitudinalSteelSection));
        OnPropertyChanged(nameof(ShowLongitudinalSteelSection));
        OnPropertyChanged(nameof(ShowTransversalSteelSection));
        OnPropertyChanged(nameof(TransversalSteelSection));

        #endregion

        CircularCageEditor.Refresh();
    }
    /// <summary>
    /// Refreshes only the phase lines and the cage editor after the base update; the results and
    /// rows are left for Refresh.
    /// </summary>
    public override void Update()
    {
        base.Update();
        RefreshPhaseLines();
        CircularCageEditor.Update();
    }

    /// <summary>
    /// InitGraphTypes does nothing once the lists are filled. Loading another file therefore keeps
    /// the same entries and the current graph selection.
    /// </summary>
    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        InitGraphTypes();
        CircularCageEditor.SetDatas(scageFile);
    }

    /// <summary>
    /// Builds the eight entries once, guarded by the ULS list being empty, and shares the same
    /// instances across the three lists so a selection keeps its identity when the list changes.
    /// The axial entry uses the fixed label "N". TauFlexuralMobilised comes first in every list, so
    /// it is the initial selection.
    /// </summary>
    private void InitGraphTypes()
    {
        if (_ulsGraphTypes.Count == 0)
        {
            var tauFlexuralMobilised = new GraphVisibilityViewModel(_context, EnumGraph.TauFlexuralMobilised, true)
            {
                Label = LocalizationProvider.Get("EnumGraph_TauFlexuralMobilised")
            };
            var axialForces = new GraphVisibilityViewModel(_context, EnumGraph.Axial, true)
            {
                Label = "N"
            };
            var mCombined = new GraphVisibilityViewModel(_context, EnumGraph.MCombined, true)
            {
                Label = LocalizationProvider.Get("EnumGraph_MCombined")
            };
            var tauShearMobilised = new GraphVisibilityViewModel(_context, EnumGraph.TauShearMobilised, true)
            {
                Label = LocalizationProvider.Get("EnumGraph_TauShearMobilised")
            };
            var vCombined = new GraphVisibilityViewModel(_context, EnumGraph.VCombined, true)
            {
                Label = LocalizationProvider.Get("EnumGraph_VCombined")
            };
            var tensileSteelStress = new GraphVisibilityViewModel(_context, EnumGraph.TensileSteelStress, true)
            {
                Label = LocalizationProvider.Get("EnumGraph_TensileSteelStress")
            };
            var concreteCompressiveStress = new GraphVisibilityViewModel(_context, EnumGraph.ConcreteCompressiveStress,
                true)
            {
                Label = LocalizationProvider.Get("EnumGraph_ConcreteCompressiveStress")
            };
            var circularSlsCrack = new GraphVisibilityViewModel(_context, EnumGraph.CircularSlsCrack, true)
            {
                Label = LocalizationProvider.Get("EnumGraph_CircularSlsCrack")
            };
            _ulsGraphTypes.Add(tauFlexuralMobilised);
            _ulsGraphTypes.Add(axialForces);
            _ulsGraphTypes.Add(mCombined);
            _ulsGraphTypes.Add(tauShearMobilised);
            _ulsGraphTypes.Add(vCombined);

            _slsGraphTypes.Add(tauFlexuralMobilised);
            _slsGraphTypes.Add(axialForces);
            _slsGraphTypes.Add(mCombined);
            _slsGraphTypes.Add(tensileSteelStress);
            _slsGraphTypes.Add(concreteCompressiveStress);

            _slsGraphTypesWithCrack.Add(tauFlexuralMobilised);
            _slsGraphTypesWithCrack.Add(axialForces);
            _slsGraphTypesWithCrack.Add(mCombined);
            _slsGraphTypesWithCrack.Add(tensileSteelStress);
            _slsGraphTypesWithCrack.Add(concreteCompressiveStress);
            _slsGraphTypesWithCrack.Add(circularSlsCrack);

            _selectedGraphType = GraphTypes[0];
        }
    }

    /// <summary>
    /// Disposes the cage editor and the envelope view model created in the constructor after the
    /// base has released its own resources.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        CircularCageEditor.Dispose();
        EnvelopesViewModel.Dispose();
    }

    #endregion
}
