/*
 * Base view model for screens that show envelope results. It owns an envelopes view model and
 * forwards data, update, refresh and messaging calls to it and to each graph-visibility item.
 * ShowResults picks rectangular or circular graph generation from the project's section type and
 * computes results for the visible graph types. It stores them in the slot for the current limit
 * state, passes them to the subclass's UpdateCharts, then hides the reloading indicator.
 * Subclasses supply the change flag, the data-changed type, the phase options and table
 * visibility.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using SydeNo.Builders.Interfaces;
using SydeNo.Localisation;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using UnitsNet.Units;
using ViewModels.Localization;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.Shared.Rectangular;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope;

public abstract class PhasesEnvelopesBasedViewModel : UndoableDataVm<IScageFile>, IPhasesEnvelopesBasedViewModel
{
    #region Fields

    /// <summary>
    /// ULS is the default limit state; writing this field directly skips the notifications and the
    /// refresh message the ShowElsElu setter sends.
    /// </summary>
    protected EnumSlsUls _showElsElu = EnumSlsUls.Uls;

    private EnumGraphTable _showGraphTable;

    private Visibility _graphReloadingVisibility;

    abstract protected bool _showDesignData { get; }
    /// <summary>
    /// Re-read on every access, so it follows the current case rather than a project captured
    /// earlier.
    /// </summary>
    protected IScageProject _project => _context.ProjectCaseManager.CurrentCase.ScageProject;
    protected IProjectInfos _projectInfos => _context.ProjectInfos;

    #endregion

    #region Properties

    public IEnvelopesViewModel EnvelopesViewModel { get; protected set; }

    /// <summary>
    /// The enum name is the localization key, so ULS looks up "Uls".
    /// </summary>
    public string ElsEluLocalizedText => LocalizationProvider.Get(ShowElsElu.ToString());

    public bool IsUls => ShowElsElu == EnumSlsUls.Uls;

    public virtual EnumSlsUls ShowElsElu
    {
        get => _showElsElu;
        set
        {
            // Every assignment, even of the same value, raises notifications and broadcasts a
            // RefreshMessage.
            _showElsElu = value;
            OnPropertyChanged();
            OnPropertyChanged("IsUls"); // notify IsUls when ShowElsElu change

            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }

    public EnumGraphTable ShowGraphTable
    {
        get => _showGraphTable;
        set
        {
            _showGraphTable = value;
            // The new value is stored before the subclass updates table visibility, so
            // ChangeTableVisibility can read ShowGraphTable.
            ChangeTableVisibility();
            OnPropertyChanged(nameof(ShowGraphTable));
        }
    }

    protected abstract void ChangeTableVisibility();

    /// <summary>
    /// Gives the length unit of the current unit system for any work width other than Cage, and
    /// "cage" for Cage or when there is no project; a null unit becomes an empty string.
    /// </summary>
    protected string LocalizedWorkWidth => _project is { WorkWidth: not EnumWorkWidth.Cage } ? DataFormater.MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem) ?? "" : "cage";

    #endregion

    #region Setup

    protected PhasesEnvelopesBasedViewModel(IScageFile scageFile) : base(scageFile)
    {
        // _showDesignData is an abstract property read inside the base constructor, so overrides
        // run before any derived constructor body and must not rely on fields it sets.
        EnvelopesViewModel = new EnvelopesViewmodel(_showDesignData, _context);
    }

    public override void SetDatas(IScageFile scageFile)
    {
        // The base data is set first; the envelope view model then receives _context and each
        // graph item receives the file.
        base.SetDatas(scageFile);

        //update envelope viewmodel
        EnvelopesViewModel.SetDatas(_context);


        foreach (var graph in GraphTypes)
        {
            graph.SetDatas(scageFile);
        }
    }

    /// <summary>
    /// Blocks until ShowResults completes; any exception it throws reaches the caller wrapped in an
    /// AggregateException.
    /// </summary>
    public void ReloadResultsSync() => ShowResults().Wait();

    #endregion

    #region Visibility elements

    public virtual bool ShowCalculateButton
    {
        get
        {
            // The button is shown only when automatic calculation is off and the parameters have
            // changed since the last calculation.
            if (ServiceLocator.Current.GetInstance<IOptionFile>().CalculateAutomatically) return false;
            if (_hasChanged) return true;
            return false;
        }
    }

    /// <summary>
    /// Graphs are dimmed to 0.2 opacity while a recalculation is pending, marking them as stale.
    /// </summary>
    public double GraphOpacity => ShowCalculateButton ? 0.2 : 1.0;

    protected abstract bool _showPhases { get; }

    public abstract ObservableCollection<IGraphVisibilityViewModel> GraphTypes { get; }

    #endregion


    #region Updates

    /// <summary>
    /// Starts true, so the first Update reloads the envelope view model. Later calls reload only
    /// after someone sets it back to true.
    /// </summary>
    public bool ToReload { get; set; } = true;

    public override void Update()
    {
        base.Update();
        if (ToReload)
        {
            EnvelopesViewModel.Update();

            ToReload = false;
        }
    }


    public override void Refresh()
    {
        base.Refresh();

        foreach (var graph in GraphTypes)
        {
            graph.Refresh();
        }
        

        // These values are derived from options and change flags that have no setters here, so a
        // refresh re-announces them explicitly.
        OnPropertyChanged("ShowElsElu");
        OnPropertyChanged("IsUls");
        OnPropertyChanged("ElsEluLocalizedText");
        OnPropertyChanged("ShowCalculateButton");
        OnPropertyChanged("GraphOpacity");
        EnvelopesViewModel.Refresh();
    }

    public async Task ReloadResults()
    {
        // ShowResults runs on a thread-pool thread; the button and opacity are re-announced only
        // after it finishes.
        await Task.Run(ShowResults);
        OnPropertyChanged("ShowCalculateButton");
        OnPropertyChanged("GraphOpacity");
    }

    public EnumUnitSystem UnitSystem => _projectInfos.UnitSystem;

    #endregion

    #region Messaging

    public override void ConnectMessaging()
    {
        base.ConnectMessaging();

        //envelopes viewmodel
        EnvelopesViewModel.ConnectMessaging();
    }

    public Visibility GraphReloadingVisibility
    {
        get => _graphReloadingVisibility;
        set => SetProperty(ref _graphReloadingVisibility, value);
    }

    public override void DisconnectMessaging()
    {
        base.DisconnectMessaging();

        //envelopes viewmodel
        EnvelopesViewModel.DisconnectMessaging();
    }

    public void WaitForResults()
    {
        // ShowResults hides this indicator again on both its early exit and its normal completion.
        GraphReloadingVisibility = Visibility.Visible;
        OnPropertyChanged("GraphReloadingVisibility");
    }

    #endregion

    #region Services


    protected virtual bool _showPhasesGraph => _project.Phasage.PhasageParameters.ShowPhasesGraph;
    public virtual async Task ShowResults()
    {
        // With no envelope selected in the project or the view model, or with parameters changed
        // since the last calculation, nothing is generated. Only the indicator is hidden.
        if (_project.Phasage.SelectedEnvelope == null || EnvelopesViewModel.SelectedEnvelope == null || _hasChanged)
        {
            GraphReloadingVisibility = System.Windows.Visibility.Hidden;
            OnPropertyChanged("GraphReloadingVisibility");
            return;
        }

        var sw = Stopwatch.StartNew();

        //get service
        IGraphGenerationService serviceLevel;
        // Only the Rectangular section type uses the rectangular service; every other type falls
        // through to the circular one.
        if (_project.CalculationParameters.SectionType == WallSectionType.Rectangular)
        {
            // Normal rectangular service
            serviceLevel = new RectangularGraphGenerationService(_context.ProjectCaseManager.CurrentCase.ScageProject, _context.ProjectInfos, _project.Phasage.SelectedEnvelope, ShowElsElu);
        }
        else
        {
            // Circular service
            serviceLevel = new CircularGraphGenerationService(_context.ProjectCaseManager.CurrentCase.ScageProject, _context.ProjectInfos, _project.Phasage.SelectedEnvelope, ShowElsElu);
        }

        // Each limit state keeps its own results slot. Only visible graph types are requested:
        // with three graph items and one hidden, two types are computed.
        if (ShowElsElu == EnumSlsUls.Uls)
        {
            EnvelopesViewModel.SelectedEnvelope!.ResultsUls =
                serviceLevel.GetGraphResults(GraphTypes.Where(x => x.IsVisible).Select(x => x.GraphType).ToList(), _showPhases,_showPhasesGraph);

            // UpdateCharts runs on a thread-pool thread and is awaited, so the indicator is hidden
            // only after the charts are updated.
            if (EnvelopesViewModel.SelectedEnvelope?.ResultsUls != null)
                await Task.Run(() => { return UpdateCharts(EnvelopesViewModel.SelectedEnvelope.ResultsUls); });
        }
        else
        {
            EnvelopesViewModel.SelectedEnvelope!.ResultsSls =
                serviceLevel.GetGraphResults(GraphTypes.Where(x => x.IsVisible).Select(x => x.GraphType).ToList(),
                    _showPhases, _showPhasesGraph);

            if (EnvelopesViewModel.SelectedEnvelope?.ResultsSls != null)
                await Task.Run(() => { return UpdateCharts(EnvelopesViewModel.SelectedEnvelope.ResultsSls); });
        }

        // The envelope view model is refreshed after the new results are stored so it reflects
        // them; the log reports the elapsed time in milliseconds.
        GraphReloadingVisibility = Visibility.Hidden;
        OnPropertyChanged("GraphReloadingVisibility");
        EnvelopesViewModel.Refresh();
        ServiceLocator.Current.GetInstance<ILoggerService>().Info($"Envelope results refreshed in {sw.ElapsedMilliseconds} ms");
    }

    // To implement in child class
    protected abstract Task UpdateCharts(EnvelopeGraphResult results);

    #endregion

    #region Triggers

    protected abstract void Notify();

    #endregion

    #region Manage Commands

    public ICommand CalculateCommand
    {
        get
        {
            // Created lazily on first access and then reused. Executing it broadcasts a
            // DataChangedMessage carrying the subclass's data-changed type, true and the command's
            // name.
            if (_calculateCommand == null)
                _calculateCommand = new RelayCommand(() =>
                    {
                        ServiceLocator.Current.GetInstance<IMessenger>()
                            .Send(new DataChangedMessage(_dataChangedType, true, nameof(CalculateCommand)));
                    }
                );
            return _calculateCommand;
        }
    }

    #endregion

    #region Validation

    private ICommand? _calculateCommand;

    protected abstract ViewModels.Messages.DataChangedType _dataChangedType { get; }

    /// <summary>
    /// Check if the parameters in the view has changed since the last calculation.
    /// If true, the calculating should be launch for the graph be updated.
    /// </summary>
    protected abstract bool _hasChanged { get; }

    #endregion

}
