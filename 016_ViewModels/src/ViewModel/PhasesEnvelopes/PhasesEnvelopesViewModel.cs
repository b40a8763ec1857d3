/*
 * Drives the phases-and-envelopes screen for the selected envelope. It owns one graph-with-table
 * view model per force component, plus the child phases and phasing-parameter view models.
 * UpdateCharts fills the axial graph first, then either the rectangular set (M, V) or the circular
 * set (Mx, My, Vx, Vy), depending on the project's wall section type. The Show flags decide
 * visibility: each combines the section type with the project's displayed-graph list, and the
 * shear flags also require IsUls. SetDatas, ConnectMessaging, DisconnectMessaging, Refresh and
 * disposal each run the base step first and then forward to both children, so they move together
 * with this view model.
 */
namespace ViewModels.ViewModel.PhasesEnvelopes;

using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using SydeNo.GraphWithTable.ViewModel;
using System;
using Unity;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ViewModels.Messages;
using ViewModels.Other;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

/// <summary>
/// Implement IphasesEnvelopesViewModel.
/// </summary>
public sealed class PhasesEnvelopesViewModel : PhasesEnvelopesBasedViewModel<IEnvelopesViewModel>, IPhasesEnvelopesViewModel
{
    /// <summary>
    /// Child view models are injected. Their data binding, messaging subscription, refresh and
    /// disposal are all driven from this class.
    /// </summary>
    public IPhasesViewModel PhasesViewModel { get; }
    public IPhasageParametersViewModel Parameters { get; set; }
    /// <summary>
    /// Initializes a new instance of the <see cref="PhasesEnvelopesViewModel"/> class.
    /// </summary>
    [InjectionConstructor]
    public PhasesEnvelopesViewModel(
	        IPhasesViewModel phasesViewModel,
            IPhasageParametersViewModel parameters,
            IScageFile scageFile,
    [Dependency(UnityNames.GraphWithTableBendingMomentsGraphType)] IGraphWithTableViewModel bendingMoments,
    [Dependency(UnityNames.GraphWithTableBendingMomentsXGraphType)] IGraphWithTableViewModel bendingMomentsX,
    [Dependency(UnityNames.GraphWithTableBendingMomentsYGraphType)] IGraphWithTableViewModel bendingMomentsY,
    [Dependency(UnityNames.GraphWithTableShearForcesGraphType)] IGraphWithTableViewModel shearForces,
    [Dependency(UnityNames.GraphWithTableShearForcesXGraphType)] IGraphWithTableViewModel shearForcesX,
    [Dependency(UnityNames.GraphWithTableShearForcesYGraphType)] IGraphWithTableViewModel shearForcesY,
    [Dependency(UnityNames.GraphWithTableAxialForcesGraphType)] IGraphWithTableViewModel axialForces)
        : base(scageFile)
    {
    	//Envelopes
        this.EnvelopesViewModel = new EnvelopesViewModel(this._context);
        
        // The envelopes view model is built from the base context, not injected, so it shares the
        // same project state as this instance.
        Parameters = parameters;
        this.PhasesViewModel = phasesViewModel;

        // Graphs
        this.BendingMoments = bendingMoments;
        this.BendingMomentsX = bendingMomentsX;
        this.BendingMomentsY = bendingMomentsY;
        this.ShearForces = shearForces;
        this.ShearForcesX = shearForcesX;
        this.ShearForcesY = shearForcesY;
        this.AxialForces = axialForces;

        // Circular sections offer five selectable graphs, split into X and Y components.
        // GraphTypes returns this list for every section type except Rectangular.
        this.CircularGraphTypes = new ObservableCollection<IGraphVisibilityViewModel>()
        {
            new GraphVisibilityViewModel(scageFile, EnumGraph.BendingX, false){ Label = "Mx" },
            new GraphVisibilityViewModel(scageFile, EnumGraph.BendingY, false){ Label = "My" },
            new GraphVisibilityViewModel(scageFile, EnumGraph.Axial, false){ Label = "N" },
            new GraphVisibilityViewModel(scageFile, EnumGraph.ShearX, false){ Label = "Vx" },
            new GraphVisibilityViewModel(scageFile, EnumGraph.ShearY, false){ Label = "Vy"}
        };

        // Rectangular sections offer three undivided graphs. Axial appears in both lists, as a
        // separate view model in each.
        this.RectangularGraphTypes = new ObservableCollection<IGraphVisibilityViewModel>()
        {
            new GraphVisibilityViewModel(scageFile, EnumGraph.Bending, false){ Label = "M" },
            new GraphVisibilityViewModel(scageFile, EnumGraph.Axial, false){ Label = "N" },
            new GraphVisibilityViewModel(scageFile, EnumGraph.Shear, false){ Label = "V"}
        };

        // Tooltips pair the force label with "Z:" on the other axis for every graph. Each label
        // matches the component the graph displays.
        this.BendingMoments.GraphXTooltipDataLabel = "M:";
        this.BendingMoments.GraphYTooltipDataLabel = "Z:";
        this.BendingMomentsX.GraphXTooltipDataLabel = "Mx:";
        this.BendingMomentsX.GraphYTooltipDataLabel = "Z:";
        this.BendingMomentsY.GraphXTooltipDataLabel = "My:";
        this.BendingMomentsY.GraphYTooltipDataLabel = "Z:";

        this.ShearForces.GraphXTooltipDataLabel = "V:";
        this.ShearForces.GraphYTooltipDataLabel = "Z:";
        this.ShearForcesX.GraphXTooltipDataLabel = "Vx:";
        this.ShearForcesX.GraphYTooltipDataLabel = "Z:";
        this.ShearForcesY.GraphXTooltipDataLabel = "Vy:";
        this.ShearForcesY.GraphYTooltipDataLabel = "Z:";

        this.AxialForces.GraphXTooltipDataLabel = "N:";
        this.AxialForces.GraphYTooltipDataLabel = "Z:";
        // The reloading indicator starts hidden.
        this.GraphReloadingVisibility = Visibility.Hidden;
    }

    /// <summary>
    /// Charts are filled one after another from the same helper, which is bound to the selected
    /// envelope at the time of the call. The axial graph is updated for every section type; the
    /// other graphs only for the matching section type.
    /// </summary>
    protected override async Task UpdateCharts(EnvelopeGraphResult results)
    {
        try
        {
            // Tables can be edited only while the phases graph is shown. For example, with
            // ShowPhasesGraph false, every updated table becomes read-only.
            var isReadOnly = !this.Project.Phasage.PhasageParameters.ShowPhasesGraph;
            var helper = new ChartHelper(this.Project, this.Project.Phasage.SelectedEnvelope, this.ProjectInfos);
            // The last argument tells the helper whether the section is circular. The rectangular
            // calls below pass false and the circular ones pass true.
            await helper.UpdateChartsAsync(AxialForces, results, EnumGraph.Axial, this.Project.CalculationParameters.SectionType == WallSectionType.Circular);
            this.AxialForces.IsTableReadOnly = isReadOnly;
            OnPropertyChanged(nameof(AxialForces));

            // Only the graphs of the active section type are filled. The other set keeps whatever
            // series it held before.
            if (this.Project.CalculationParameters.SectionType == WallSectionType.Rectangular)
            {
                 await helper.UpdateChartsAsync(BendingMoments, results, EnumGraph.Bending,false);
                 await helper.UpdateChartsAsync(ShearForces, results, EnumGraph.Shear, false);
                 this.BendingMoments.IsTableReadOnly = isReadOnly;
                this.ShearForces.IsTableReadOnly = isReadOnly;
                OnPropertyChanged(nameof(BendingMoments));
                OnPropertyChanged(nameof(ShearForces));
                OnPropertyChanged(nameof(AxialForces));
            }
            else
            {
                await helper.UpdateChartsAsync(BendingMomentsX, results, EnumGraph.BendingX, true);
                await helper.UpdateChartsAsync(BendingMomentsY, results, EnumGraph.BendingY, true);
                await helper.UpdateChartsAsync(ShearForcesX, results, EnumGraph.ShearX, true);
                await helper.UpdateChartsAsync(ShearForcesY, results, EnumGraph.ShearY, true);
                this.BendingMomentsX.IsTableReadOnly = isReadOnly;
                this.BendingMomentsY.IsTableReadOnly = isReadOnly;
                this.ShearForcesX.IsTableReadOnly = isReadOnly;
                this.ShearForcesY.IsTableReadOnly = isReadOnly;
                OnPropertyChanged(nameof(BendingMomentsX));
                OnPropertyChanged(nameof(BendingMomentsY));
                OnPropertyChanged(nameof(ShearForcesX));
                OnPropertyChanged(nameof(ShearForcesY));
            }

            // Raised after all updates so the view re-reads GraphVisibility against the new
            // series.
            this.OnPropertyChanged(nameof(GraphVisibility));
        }
        catch (Exception e)
        {
	        // Any failure is logged with its message and stack trace and then swallowed. Graphs
	        // after the failing step keep their old data and raise no change.
	        ServiceLocator.Current.GetInstance<SydeNo.Logging.ILoggerService>().Error(e.Message + ": " + e.StackTrace);
        }
    }

    /// <summary>
    /// True when at least one graph is visible. Each Show flag already includes its section-type
    /// gate, so at most the graphs of one section type can count.
    /// </summary>
    public bool ShowGraphs => this.ShowBendingMomentsX || this.ShowBendingMomentsY || this.ShowBendingMoments || this.ShowShearForces || this.ShowShearForcesX || this.ShowShearForcesY || this.ShowAxialForces;

    /// <summary>
    /// Gets a value indicating whether the Show bending moments.
    /// </summary>
    public bool ShowBendingMomentsX => this.Project.CalculationParameters.SectionType == WallSectionType.Circular && this.Project.Phasage.DisplayedGraphs.Exists(x => x == EnumGraph.BendingX);
    public IGraphWithTableViewModel BendingMomentsX { get; }
    /// <summary>
    /// Gets a value indicating whether the Show bending moments.
    /// </summary>
    public bool ShowBendingMomentsY => this.Project.CalculationParameters.SectionType == WallSectionType.Circular && this.Project.Phasage.DisplayedGraphs.Exists(x => x == EnumGraph.BendingY);
    public IGraphWithTableViewModel BendingMomentsY { get; }
    /// <summary>
    /// Gets a value indicating whether the Show bending moments.
    /// </summary>
    public bool ShowBendingMoments => this.Project.CalculationParameters.SectionType == WallSectionType.Rectangular && this.Project.Phasage.DisplayedGraphs.Exists(x => x == EnumGraph.Bending);
    public IGraphWithTableViewModel BendingMoments{ get; }

    /// <summary>
    /// Gets a value indicating whether the Show shear forces.
    /// </summary>
    public bool ShowShearForces => this.IsUls && this.Project.CalculationParameters.SectionType == WallSectionType.Rectangular && this.Project.Phasage.DisplayedGraphs.Exists(x => x == EnumGraph.Shear);
    public IGraphWithTableViewModel ShearForces{ get; }

    /// <summary>
    /// Same rule as the other circular graphs, but shear graphs also require IsUls.
    /// </summary>
    public bool ShowShearForcesX => this.IsUls && this.Project.CalculationParameters.SectionType == WallSectionType.Circular && this.Project.Phasage.DisplayedGraphs.Exists(x => x == EnumGraph.ShearX);
    public IGraphWithTableViewModel ShearForcesX { get; }
    public bool ShowShearForcesY => this.IsUls && this.Project.CalculationParameters.SectionType == WallSectionType.Circular && this.Project.Phasage.DisplayedGraphs.Exists(x => x == EnumGraph.ShearY);
    public IGraphWithTableViewModel ShearForcesY { get; }

    /// <summary>
    /// Gets a value indicating whether the show axial forces.
    /// </summary>
    public bool ShowAxialForces => this.Project.Phasage.DisplayedGraphs.Exists(x => x == EnumGraph.Axial);
    public IGraphWithTableViewModel AxialForces { get; }

    /// <summary>
    /// Switches all seven graphs at once, including those hidden for the current section type, so
    /// they stay in the same mode when the section type changes. Null-conditional calls skip any
    /// graph or command that is absent.
    /// </summary>
    protected override void ChangeTableVisibility()
    {
        if (this.ShowGraphTable == EnumGraphTable.Graph)
        {
            this.BendingMoments?.ShowGraphCommand?.Execute(null);
            this.BendingMomentsX?.ShowGraphCommand?.Execute(null);
            this.BendingMomentsY?.ShowGraphCommand?.Execute(null);
            this.ShearForces?.ShowGraphCommand?.Execute(null);
            this.ShearForcesX?.ShowGraphCommand?.Execute(null);
            this.ShearForcesY?.ShowGraphCommand?.Execute(null);
            this.AxialForces?.ShowGraphCommand?.Execute(null);
        }
        else
        {
            this.BendingMoments?.ShowTableCommand?.Execute(null);
            this.BendingMomentsX?.ShowTableCommand?.Execute(null);
            this.BendingMomentsY?.ShowTableCommand?.Execute(null);
            this.ShearForces?.ShowTableCommand?.Execute(null);
            this.ShearForcesX?.ShowTableCommand?.Execute(null);
            this.ShearForcesY?.ShowTableCommand?.Execute(null);
            this.AxialForces?.ShowTableCommand?.Execute(null);
        }
    }

    public Visibility GraphVisibility =>
        this.BendingMoments.SeriesCollection.Count > 0 ? Visibility.Visible : Visibility.Visible;

    /// <summary>
    /// Set datas.
    /// </summary>
    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        // The children receive the base context rather than the raw file, so they read the same
        // current case as this instance.
        this.PhasesViewModel.SetDatas(this._context);
        this.Parameters.SetDatas(this._context);
        // Both lists are rebound, not just the active one, so switching section type later shows
        // current data.
        foreach (var graphVisibilityViewModel in this.CircularGraphTypes)
            graphVisibilityViewModel.SetDatas(scageFile);
        foreach (var graphVisibilityViewModel in this.RectangularGraphTypes)
            graphVisibilityViewModel.SetDatas(scageFile);
    }

    /// <summary>
    /// Subscriptions are added to the base first, then to each child. DisconnectMessaging below
    /// removes them in the same order.
    /// </summary>
    public override void ConnectMessaging()
    {
        base.ConnectMessaging();
        this.PhasesViewModel.ConnectMessaging();
        this.Parameters.ConnectMessaging();
    }

    public override void DisconnectMessaging()
    {
        base.DisconnectMessaging();
        this.PhasesViewModel.DisconnectMessaging();
        this.Parameters.DisconnectMessaging();
    }

    /// <summary>
    /// Refreshes this instance.
    /// </summary>
    public override void Refresh()
    {
        // The graph-type entries are refreshed before GraphTypes is raised, so the view binds to
        // entries that already hold current values.
        base.Refresh();
        foreach (var graphVisibilityViewModel in this.CircularGraphTypes)
            graphVisibilityViewModel.Refresh();
        foreach (var graphVisibilityViewModel in this.RectangularGraphTypes)
            graphVisibilityViewModel.Refresh();
        // GraphTypes is raised because a change in section type swaps which list it returns.
        this.OnPropertyChanged(nameof(this.GraphTypes));
        this.OnPropertyChanged(nameof(this.ShowGraphs));
        this.OnPropertyChanged(nameof(this.ShowBendingMoments));
        this.OnPropertyChanged(nameof(this.ShowShearForces));
        this.OnPropertyChanged(nameof(this.ShowAxialForces));
        this.OnPropertyChanged(nameof(this.ShowBendingMomentsX));
        this.OnPropertyChanged(nameof(this.ShowBendingMomentsY));
        this.OnPropertyChanged(nameof(this.ShowShearForcesX));
        this.OnPropertyChanged(nameof(this.ShowShearForcesY));

        // The children are refreshed last, after this view's own flags have been re-raised.
        this.PhasesViewModel.Refresh();
        this.Parameters.Refresh();
    }

    /// <summary>
    /// These overrides make the base class show phases, include all phases, and enable both SLS and
    /// ULS graphs on this screen.
    /// </summary>
    protected override bool ShowPhases => true;
    protected override bool DisplayAllPhases => true;
    public override bool EnableSlsGraphs => true;
    public override bool EnableUlsGraphs => true;

    /// <summary>
    /// Any section type other than Rectangular falls back to the circular list.
    /// </summary>
    public override ObservableCollection<IGraphVisibilityViewModel> GraphTypes =>
        this.Project.CalculationParameters.SectionType != WallSectionType.Rectangular
            ? this.CircularGraphTypes
            : this.RectangularGraphTypes;

    private ObservableCollection<IGraphVisibilityViewModel> RectangularGraphTypes { get; }
    private ObservableCollection<IGraphVisibilityViewModel> CircularGraphTypes { get; }
    /// <summary>
    /// Tells the base whether the charts must be rebuilt, and logs which rule decided. It returns
    /// true when no envelope is selected. For rectangular sections it also returns true when any
    /// phase of the selected envelope has no PhaseResult; for example, one missing result among
    /// four phases logs "1/4" and returns true. In every other case it returns the envelope's
    /// HasChangedShiftedCurves flag.
    /// </summary>
    protected override bool HasChanged
    {
        get
        {
            if (Project.Phasage.SelectedEnvelope == null)
            {
                ServiceLocator.Current.GetInstance<SydeNo.Logging.ILoggerService>()
                    .Info("[HasChanged] SelectedEnvelope is null → true");
                return true;
            }

            // Circular sections skip the phase-result check and go straight to the envelope's
            // flag.
            if (Project.CalculationParameters.SectionType == WallSectionType.Rectangular)
            {
                var phases = Project.Phasage.GetPhasesForEnvelope(Project.Phasage.SelectedEnvelope);
                var results = phases.Select(x => x.PhaseResult).ToList();
                var nulls = results.Count(x => x == null);
                if (results == null || nulls > 0)
                {
                    ServiceLocator.Current.GetInstance<SydeNo.Logging.ILoggerService>()
                        .Info($"[HasChanged] env#{Project.Phasage.SelectedEnvelope.Number}: " +
                              $"phases={phases.Count}, PhaseResult==null on {nulls}/{phases.Count} → true");
                    return true;
                }
            }

            var flag = Project.Phasage.SelectedEnvelope.HasChangedShiftedCurves;
            ServiceLocator.Current.GetInstance<SydeNo.Logging.ILoggerService>()
                .Info($"[HasChanged] env#{Project.Phasage.SelectedEnvelope.Number}: HasChangedShiftedCurves={flag}");
            return flag;
        }
    }

    /// <summary>
    /// Identifies these results to the base class as Module1 calculations.
    /// </summary>
    protected override CalculationType CalculationType => CalculationType.Module1;

    /// <summary>
    /// The children are disposed here because this class owns them. The base is disposed before
    /// them.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();

        this.PhasesViewModel.Dispose();
        this.Parameters.Dispose();
    }
}
