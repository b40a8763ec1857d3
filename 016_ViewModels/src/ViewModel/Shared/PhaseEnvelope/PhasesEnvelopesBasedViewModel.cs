/*
 * Shares the behaviour of envelope result screens: an envelope selection view model, a ULS/SLS
 * display switch, a graph/table switch and envelope graph loading. Derived classes must assign
 * EnvelopesViewModel before SetDatas, Update, Refresh, the messaging hooks or disposal, which all
 * dereference it. They also supply graph types, phase flags, HasChanged, the calculation type and
 * chart drawing. ShowResultsAsync loads results, picks a rectangular or circular graph service,
 * stores the results on the selected envelope for the shown limit state and passes them to
 * UpdateCharts, while Refresh keeps that limit state one the envelope's phases have.
 */
using System.Diagnostics;
using System.Linq;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SydeNo.Localisation;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using ViewModels.Helpers;
using ViewModels.Messages;
using SydeNo;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope;
public abstract class PhasesEnvelopesBasedViewModel<TEnvelopeViewModel>(IScageFile scageFile) : UndoableDataVm<IScageFile>(scageFile), IPhasesEnvelopesBasedViewModel<TEnvelopeViewModel>, IContainsResultViewModel
    where TEnvelopeViewModel : IEnvelopeSelectionHandlerViewModel
{
    private EnumGraphTable _showGraphTable = EnumGraphTable.Graph;
    #region " Environment "
    /// <summary>
    /// Resolved through the current case on every access, so it follows a case change without
    /// reassignment.
    /// </summary>
    protected IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;
    protected IProjectInfos ProjectInfos => _context.ProjectInfos;
    /// <summary>
    /// Backing fields for the lazily built commands, protected so overriding getters can share
    /// them.
    /// </summary>
    protected ICommand _changeSlsUlsToUlsCommand;
    protected ICommand _changeSlsUlsToSlsCommand;
    #endregion

    public static ObservableCollection<EnumSlsUls> LimitStateChoices { get; } = [EnumSlsUls.Uls, EnumSlsUls.Sls];
    public static ObservableCollection<EnumGraphTable> ResultsFormatChoices { get; } = [EnumGraphTable.Graph, EnumGraphTable.Table];

    /// <summary>
    /// Starts true so the first Update reloads the envelopes; set it to true again to force another
    /// reload.
    /// </summary>
    public bool ToReload { get; set; } = true;

    public TEnvelopeViewModel EnvelopesViewModel { get; protected set; }

    public string ElsEluLocalizedText
    {
        get
        {
            return LocalizationProvider.Get(ShowElsElu.ToString());
        }
    }

    /// <summary>
    /// With no envelope selected SLS graphs stay enabled; otherwise at least one of its phases must
    /// be Sls or Sls_Uls, e.g. an envelope whose phases are all Uls gives false.
    /// </summary>
    public virtual bool EnableSlsGraphs
    {
        get
        {
            if (Project.Phasage.SelectedEnvelope == null)
                return true;

            return Project.Phasage.GetPhasesForEnvelope(Project.Phasage.SelectedEnvelope).Any(x => x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.Sls_Uls);
        }
    }

    public virtual bool EnableUlsGraphs
    {
        get
        {
            if (Project.Phasage.SelectedEnvelope == null)
                return true;

            return Project.Phasage.GetPhasesForEnvelope(Project.Phasage.SelectedEnvelope).Any(x => x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.Sls_Uls);
        }
    }

    public bool IsUls
    {
        get => ShowElsElu == EnumSlsUls.Uls;
    }

    public EnumSlsUls SelectedLimitState
    {
        get => ShowElsElu;
        set
        {
            // Going through the commands also notifies IsUls and broadcasts RefreshMessage.
            if (ShowElsElu == value)
                return;

            if (value == EnumSlsUls.Uls)
                ChangeSlsUlsToUlsCommand.Execute(null);
            else
                ChangeSlsUlsToSlsCommand.Execute(null);

            OnPropertyChanged(nameof(SelectedLimitState));
        }
    }

    public virtual ICommand ChangeSlsUlsToUlsCommand
    {
        get
        {
            // Built on first access; it raises no SelectedLimitState notification itself, which
            // the setter above or Refresh supplies.
            _changeSlsUlsToUlsCommand ??= new RelayCommand(() =>
                {
                    ShowElsElu = EnumSlsUls.Uls;
                    OnPropertyChanged(nameof(IsUls));
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
                });
            return _changeSlsUlsToUlsCommand;
        }
    }

    public virtual ICommand ChangeSlsUlsToSlsCommand
    {
        get
        {
            _changeSlsUlsToSlsCommand ??= new RelayCommand(() =>
                {
                    ShowElsElu = EnumSlsUls.Sls;
                    OnPropertyChanged(nameof(IsUls));
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
                });
            return _changeSlsUlsToSlsCommand;
        }
    }

    protected EnumSlsUls _internalShowElsElu = EnumSlsUls.Uls;
    /// <summary>
    /// Virtual so derived classes can keep the choice elsewhere; assigning it raises no
    /// notification, so callers raise IsUls and SelectedLimitState themselves.
    /// </summary>
    protected virtual EnumSlsUls ShowElsElu
    {
        get { return _internalShowElsElu; }
        set { _internalShowElsElu = value; }
    }
    public EnumGraphTable ShowGraphTable
    {
        get
        {
            return _showGraphTable;
        }
        // No equality guard: every assignment goes through ChangeTableVisibility before notifying.
        set
        {
            _showGraphTable = value;
            ChangeTableVisibility();
            OnPropertyChanged(nameof(ShowGraphTable));
        }
    }

    protected abstract void ChangeTableVisibility();

    #region " Methods "
    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        // The envelopes receive _context as read after the base call, not the scageFile argument.
        EnvelopesViewModel.SetDatas(_context);

        foreach (IGraphVisibilityViewModel item in GraphTypes)
            item.SetDatas(scageFile);
    }

    public void ReloadResultsSync()
    {
        // Blocks the calling thread until ShowResultsAsync completes; a failure surfaces wrapped
        // in an AggregateException.
        ShowResultsAsync().Wait();
    }

    public override void Update()
    {
        base.Update();

        // The envelope reload happens once per setting of ToReload, not on every Update.
        if (ToReload)
        {
            EnvelopesViewModel.Update();
            ToReload = false;
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        foreach (IGraphVisibilityViewModel item in GraphTypes)
            item.Refresh();

        // With an envelope selected, a shown limit state that has no matching phase is switched to
        // the other one, e.g. Sls shown with only Uls phases becomes Uls; when neither is enabled
        // the choice is left as is.
        if (Project.Phasage.SelectedEnvelope != null)
        {
            if (EnableSlsGraphs || EnableUlsGraphs)
            {
                if (!EnableSlsGraphs && ShowElsElu == EnumSlsUls.Sls)
                    ShowElsElu = EnumSlsUls.Uls;
                else if (!EnableUlsGraphs && ShowElsElu == EnumSlsUls.Uls)
                    ShowElsElu = EnumSlsUls.Sls;
            }
        }

        OnPropertyChanged(nameof(EnableSlsGraphs));
        OnPropertyChanged(nameof(EnableUlsGraphs));
        OnPropertyChanged(nameof(IsUls));
        OnPropertyChanged(nameof(SelectedLimitState));
        OnPropertyChanged(nameof(ElsEluLocalizedText));
        OnPropertyChanged(nameof(ShowCalculateButton));
        OnPropertyChanged(nameof(HideCalculateButton));
        OnPropertyChanged(nameof(GraphOpacity));

        EnvelopesViewModel.Refresh();
    }

    public async Task ReloadResults()
    {
        // Runs the load on the thread pool; the button and opacity properties are raised only
        // after it and its chart update have finished.
        await Task.Run(() =>
        {
            return ShowResultsAsync();
        }).ContinueWith(async t =>
        {
            // Awaiting the task rethrows any failure from the reload; the outer await waits
            // for the whole continuation to finish.
            await t;

            OnPropertyChanged(nameof(ShowCalculateButton));
            OnPropertyChanged(nameof(HideCalculateButton));
            OnPropertyChanged(nameof(GraphOpacity));
        }).Unwrap();
    }
    #endregion

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    #region " Messenger "
    public override void ConnectMessaging()
    {
        base.ConnectMessaging();
        EnvelopesViewModel.ConnectMessaging();
    }

    Visibility _graphReloadingVisibility;
    public Visibility GraphReloadingVisibility
    {
        get => _graphReloadingVisibility;
        set => SetProperty(ref _graphReloadingVisibility, value);
    }

    public override void DisconnectMessaging()
    {
        base.DisconnectMessaging();
        EnvelopesViewModel.DisconnectMessaging();
    }

    /// <summary>
    /// Shows the reloading indicator; ShowResultsAsync hides it on its early exit and after
    /// updating the charts.
    /// </summary>
    public void WaitForResults()
    {
        GraphReloadingVisibility = Visibility.Visible;
        OnPropertyChanged(nameof(GraphReloadingVisibility));
    }
    #endregion

    protected virtual bool ShowPhasesGraph => Project.Phasage.PhasageParameters.ShowPhasesGraph;
    protected abstract Task UpdateCharts(EnvelopeGraphResult results);
    public virtual async Task ShowResultsAsync()
    {
        ILoggerService loggerService = ServiceLocator.Current.GetInstance<ILoggerService>();

        loggerService.Info(
            $"[ShowResultsAsync] type={GetType().Name}, " +
            $"Project.SelectedEnvelope={Project.Phasage.SelectedEnvelope?.Number.ToString() ?? "null"}, " +
            $"EnvVm.SelectedEnvelope={(EnvelopesViewModel?.SelectedEnvelope == null ? "null" : "set")}, " +
            $"HasChanged={HasChanged}");

        // Nothing is drawn unless the project and the envelope view model both have a selected
        // envelope and HasChanged is false.
        if (Project.Phasage.SelectedEnvelope == null || EnvelopesViewModel.SelectedEnvelope == null || HasChanged)
        {
            loggerService.Info("[ShowResultsAsync] Exit early (one of the guards failed).");
            GraphReloadingVisibility = Visibility.Hidden;
            OnPropertyChanged(nameof(GraphReloadingVisibility));
            return;
        }

        ResultsLoaderHelper.LoadAllResults(_context);

        Stopwatch sw = Stopwatch.StartNew();
        IGraphGenerationService graphGenerationService;
        // Any section type other than Rectangular uses the circular service; both receive the
        // limit state currently shown.
        if (Project.CalculationParameters.SectionType == ScageBusinessLibrary.CalcParameters.WallSectionType.Rectangular)
            graphGenerationService = new RectangularGraphGenerationService(_context.ProjectCaseManager.CurrentCase.ScageProject, _context.ProjectInfos, Project.Phasage.SelectedEnvelope, ShowElsElu);
        else
            graphGenerationService = new CircularGraphGenerationService(_context.ProjectCaseManager.CurrentCase.ScageProject, _context.ProjectInfos, Project.Phasage.SelectedEnvelope, ShowElsElu);

        if (ShowElsElu == EnumSlsUls.Uls)
        {
            // Only visible graph types are generated; the results are stored on the selected
            // envelope before UpdateCharts runs on the thread pool.
            EnvelopesViewModel.SelectedEnvelope.ResultsUls = graphGenerationService.GetGraphResults(GraphTypes.Where(x => x.IsVisible).Select(x => x.GraphType).ToList(), ShowPhases, ShowPhasesGraph, DisplayAllPhases);
            if (EnvelopesViewModel.SelectedEnvelope?.ResultsUls != null)
                await Task.Run(() => UpdateCharts(EnvelopesViewModel.SelectedEnvelope.ResultsUls));
        }
        else
        {
            EnvelopesViewModel.SelectedEnvelope.ResultsSls = graphGenerationService.GetGraphResults(GraphTypes.Where(x => x.IsVisible).Select(x => x.GraphType).ToList(), ShowPhases, ShowPhasesGraph, DisplayAllPhases);
            if (EnvelopesViewModel.SelectedEnvelope?.ResultsSls != null)
                await Task.Run(() => UpdateCharts(EnvelopesViewModel.SelectedEnvelope.ResultsSls));
        }

        GraphReloadingVisibility = Visibility.Hidden;
        OnPropertyChanged(nameof(GraphReloadingVisibility));
        EnvelopesViewModel.Refresh();
        // The elapsed time covers graph generation, chart update and envelope refresh, not result
        // loading, which ran before the stopwatch started.
        ServiceLocator.Current.GetInstance<ILoggerService>().Info($"Envelope results refreshed in {sw.ElapsedMilliseconds} ms");
        sw.Stop();
    }

    protected abstract bool ShowPhases { get; }
    protected abstract bool DisplayAllPhases { get; }
    public abstract ObservableCollection<IGraphVisibilityViewModel> GraphTypes { get; }

    private ICommand _calculateCommand;
    public ICommand CalculateCommand
    {
        get
        {
            // Requests a calculation of the derived class's type through the messenger instead of
            // running it here.
            _calculateCommand ??= new RelayCommand(() => { ServiceLocator.Current.GetInstance<IMessenger>().Send(new LaunchCalculationMessage(CalculationType)); });
            return _calculateCommand;
        }
    }

    protected abstract CalculationType CalculationType { get; }

    public virtual bool ShowCalculateButton
    {
        get
        {
            // Automatic calculation hides the button; otherwise it shows exactly when HasChanged
            // is true.
            if (ServiceLocator.Current.GetInstance<IOptionFile>().CalculateAutomatically)
                return false;

            if (HasChanged)
                return true;

            return false;
        }
    }
    public bool HideCalculateButton
    {
        get => !ShowCalculateButton;
    }

    public double GraphOpacity
    {
        get
        {
            // Graphs are dimmed to 0.2 while the calculate button is shown and fully opaque
            // otherwise.
            if (!ShowCalculateButton)
                return 1;

            return 0.2;
        }
    }

    protected abstract bool HasChanged { get; }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();

        // The envelope view model is disposed with this one, after the base cleanup.
        EnvelopesViewModel.Dispose();
    }
}
