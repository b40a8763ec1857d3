/*
 * Edits the list of phase sources of the current project case and drives the reload of phases and
 * results. PhaseSources holds one line view model per entry of Project.Phasage.PhaseSources, in
 * the same order. That shared index is what ties a grid line to its model entry on removal. The
 * list is rebuilt in the constructor, in SetDatas and in ReloadPhasesList. ReloadPhasesList clears
 * the project's phases, gathers them again line by line and then reloads results, announcing each
 * stage through the messenger. Refresh re-raises the UI flags, revalidates the two import Z levels
 * and refreshes each line, and it also runs whenever a PhaseSourceChangedMessage arrives.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using SydeNo.Localisation;
using SydeNo.Logging;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using SydeNo.ViewModels;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.Messages;
using ViewModels.Shared;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;
using SydeNo.ModelUtils;
using ViewModels.Helpers;

namespace ViewModels.ViewModel.PhasesEnvelopes;

public class PhasesViewModel : UndoableDataVm<IScageFile>, IPhasesViewModel
{
    #region Propriétés IPhasageViewModel

    public ObservableCollection<IPhaseSourceViewModel> PhaseSources { get; set; } = [];

    #endregion

    #region Constructeurs

    public PhasesViewModel(IScageFile scageFile) : base(scageFile)
    {
        // The wizard is fetched once and reused for every line whose wizard is opened.
        PhaseSourceCreationWizard = ServiceLocator.Current.GetInstance<IPhaseSourceCreationWizardViewModel>();

        foreach (IPhaseSourceViewModel phaseSource in PhaseSources)
            phaseSource.Dispose();
        PhaseSources.Clear();

        // One line view model is made per model phase source, in model order. Each shares this
        // view model's UndoRootValue and listens to messages from the start.
        foreach (var phaseSource in Project.Phasage.PhaseSources)
        {
            var phaseSourceVm = new PhaseSourceViewModel(phaseSource, _context) { UndoRootValue = UndoRootValue };
            phaseSourceVm.ConnectMessaging();
            PhaseSources.Add(phaseSourceVm);
        }

        // Both reload commands can always execute, so the NotifyCanExecuteChanged calls in Refresh
        // change nothing they show.
        ReloadPhasesListCommand = new RelayCommand(ReloadPhasesList, () => true);
        ReloadResultsCommand = new RelayCommand(() => { ReloadResults(); }, () => true);

        // Top must lie above bottom; the rule only applies when both levels are set, so a level
        // not set (null) raises no range error.
        _kreaImportZTopValidatable = new ValidatableProperty<Length>(() => PhasageParameters.KreaImportZTop ?? Length.Zero, null);
        _kreaImportZTopValidatable.Validations.Add(new LengthIsAboveValueRule(() => PhasageParameters.KreaImportZBottom ?? Length.Zero, true, () => LocalizationProvider.Get("KreaImportZRangeError"), () => AreBothImportZLevelsSet));
        // Editing either level revalidates both, since each rule reads the other value.
        // A level not set shows as 0 in centimetres, which differs from a typed 0 m or 0 ft, so that typing 0 sets it.
        KreaImportZTop = ObservablePropertyFactory.CreateObservableProperty(() => PhasageParameters.KreaImportZTop ?? Length.FromCentimeters(0), (x) => PhasageParameters.KreaImportZTop = x, OnImportZLevelChanged, () => _kreaImportZTopValidatable,  _disposableGroup);
        _kreaImportZBottomValidatable = new ValidatableProperty<Length>(() => PhasageParameters.KreaImportZBottom ?? Length.Zero, null);
        _kreaImportZBottomValidatable.Validations.Add(new LengthIsBelowValueRule(() => PhasageParameters.KreaImportZTop ?? Length.Zero, true, () => LocalizationProvider.Get("KreaImportZRangeError"), () => AreBothImportZLevelsSet));
        KreaImportZBottom = ObservablePropertyFactory.CreateObservableProperty(() => PhasageParameters.KreaImportZBottom ?? Length.FromCentimeters(0), (x) => PhasageParameters.KreaImportZBottom = x, OnImportZLevelChanged, () => _kreaImportZBottomValidatable, _disposableGroup);

        // Refresh must come last because it validates the two import Z validatables, which are
        // only created just above.
        Refresh();
    }

    private IPhasageParameters PhasageParameters => Project.Phasage.PhasageParameters;

    /// <summary>
    /// A level not set is null, 0 m being a level.
    /// </summary>
    private bool AreBothImportZLevelsSet => PhasageParameters.KreaImportZTop != null && PhasageParameters.KreaImportZBottom != null;
    #endregion

    #region KREA Imports Z levels

    private readonly IValidatableProperty<Length> _kreaImportZTopValidatable;
    private readonly IValidatableProperty<Length> _kreaImportZBottomValidatable;

    private void OnImportZLevelChanged()
    {
        _kreaImportZTopValidatable.Validate();
        _kreaImportZBottomValidatable.Validate();
        OnPropertyChanged(nameof(KreaImportZTop));
        OnPropertyChanged(nameof(KreaImportZBottom));
    }
    public IObservableProperty<Length> KreaImportZTop { get; set; }
    public IObservableProperty<Length> KreaImportZBottom { get; set; }

    #endregion

    #region Propriétés

    private IPhaseSourceCreationWizardViewModel PhaseSourceCreationWizard { get; set; }

    private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;
    protected IProjectInfos ProjectInfos => _context.ProjectInfos;
    /// <summary>
    /// This is null while there are no lines.
    /// </summary>
    public IPhaseSourceViewModel? FirstPhaseSource => PhaseSources?.Count > 0 ? PhaseSources[0] : null;

    public bool ShowRefLevelColumn
    {
        get
        {
            return PhaseSources.Any(x => x.ShowRefLevel);
        }

    }

    public bool ShowWallChoice => PhaseSources.Any(x => x.ShowDoubleWallSelector);

    /// <summary>
    /// Unlike the other Show flags, this one reads the model's phase sources rather than the line
    /// view models.
    /// </summary>
    public bool ShowCombination => Project.Phasage.PhaseSources.Any(x => x.PhaseSourceType == EnumPhaseSourceType.Foxta);

    public bool ShowPileSpacing
    {
        get
        {
            // Pile spacing is shown only for a circular wall section with at least one Foxta or
            // Excel phase source.
            return Project.CalculationParameters.SectionType == WallSectionType.Circular &&
                   Project.Phasage.PhaseSources.Any(x =>
                       x.PhaseSourceType == EnumPhaseSourceType.Foxta ||
                       x.PhaseSourceType == EnumPhaseSourceType.Excel);
        }
    }
    public bool ShowAdditionnalColumn => PhaseSources.Any(x => x.ShowExcelHelp || x.ShowCreationWizard);

    public DataGridLength AdditionnalColumnWidth
    {
        get
        {
            // Each line asks for 40 when it shows Excel help, otherwise 100 when it shows the
            // creation wizard, and the widest wins. For example, one Excel help line and one
            // wizard line give 100, and no such line gives a width of 0.
            int width = 0;
            foreach(var item in PhaseSources)
            {
                if(item.ShowExcelHelp)
                    width=Math.Max(width, 40);
                else if(item.ShowCreationWizard)
                    width=Math.Max(width, 100);
            }
            return new DataGridLength(width);
        }
    }

    /// <summary>
    /// Commands are created on first read and cached in the fields below.
    /// </summary>
    public ICommand AddLineCommand => _addLineCommand ??
        (_addLineCommand = new RelayCommand(AddLine));

    public ICommand RemoveLineCommand => _removeLineCommand ??
        (_removeLineCommand = new RelayCommand<IPhaseSourceViewModel>(RemoveLine));

    public ICommand OpenCreationWizardCommand => _openCreationWizardCommand ??
        (_openCreationWizardCommand = new RelayCommand<IPhaseSourceViewModel>(this.OpenCreationWizard));

    public ICommand DisplayExcelManual => _displayExcelManual ??
       (_displayExcelManual = new RelayCommand(() =>
       {
           // A failure to open the manual is only logged, and the user gets no dialog.
           try
           {
               ProcessHelper.OpenManual("excel_description.html");
           }
           catch (Exception e)
           {
               ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
           }
       }));

    #endregion

    #region Méthodes Publiques

    private void OpenCreationWizard(IPhaseSourceViewModel phaseSource)
    {
        // The wizard edits a copy, so a result other than OK leaves the phase source untouched.
        PhaseSourceCreationWizard.Model = phaseSource.PhaseSource.GetCopy();
        PhaseSourceCreationWizard.CloseActionCallback = x =>
        {
            if (x == MessageBoxResult.OK)
            {
                PhaseSourceCreationWizard.Model.CopyInto(phaseSource.PhaseSource);
                // After an OK, the copy is written back into the line's own phase source, a
                // NoImpact change is announced and the view is refreshed.
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
                Refresh();
            }
        };

        // The dialog is not shown directly; it is handed to whoever handles OnOpenDialogMessage.
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnOpenDialogMessage(PhaseSourceCreationWizard));
    }

    public override void SetDatas(IScageFile scageFile)
    {
        // The base runs first, and the lines below are then rebuilt from Project, which is read
        // through _context.
        base.SetDatas(scageFile);

        // Old line view models are disposed before clearing, as in the constructor and
        // ReloadPhasesList.
        foreach (IPhaseSourceViewModel oldPhaseSource in PhaseSources)
            oldPhaseSource.Dispose();
        PhaseSources.Clear();
        foreach (var phaseSource in Project.Phasage.PhaseSources)
        {
            var phaseSourceVm = new PhaseSourceViewModel(phaseSource, _context) { UndoRootValue = UndoRootValue };
            phaseSourceVm.ConnectMessaging();
            PhaseSources.Add(phaseSourceVm);
        }
    }
    public override void ConnectMessaging()
    {
        base.ConnectMessaging();
        // Any line change triggers a full Refresh. The recipient is passed in as r, so the handler
        // does not capture this.
        ServiceLocator.Current.GetInstance<IMessenger>().Register<PhasesViewModel, PhaseSourceChangedMessage>(this, (r, m) =>
        {
            r.Refresh();
        });
    }

    //Just a method to trigger all DataBinding
    //They are all UI property, we don't care of the UndoManager
    public override void Refresh()
    {
        OnPropertyChanged(nameof(ShowWallChoice));
        OnPropertyChanged(nameof(ShowRefLevelColumn));
        OnPropertyChanged(nameof(ShowPileSpacing));
        OnPropertyChanged(nameof(ShowCombination));
        OnPropertyChanged(nameof(ShowAdditionnalColumn));
        OnPropertyChanged(nameof(AdditionnalColumnWidth));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(UnitSystem));

        // Validation runs before the change notices, so the bindings read the current error state.
        _kreaImportZTopValidatable.Validate();
        _kreaImportZBottomValidatable.Validate();
        OnPropertyChanged(nameof(KreaImportZTop));
        OnPropertyChanged(nameof(KreaImportZBottom));

        // Each line is refreshed after the list notice, so the rows pick up changes to their own
        // flags too.
        OnPropertyChanged(nameof(PhaseSources));
        foreach (IPhaseSourceViewModel line in PhaseSources)
            line.Refresh();
        ReloadPhasesListCommand.NotifyCanExecuteChanged();
        ReloadResultsCommand.NotifyCanExecuteChanged();
    }

    public RelayCommand ReloadResultsCommand { get; }
    private void ReloadResults()
    {
        ServiceLocator.Current.GetInstance<ILoggerService>().Info("ReloadResults");

        // LoadsResults reports problems through the out text rather than by throwing.
        Providers.LoadsResultsService.LoadsResults(Project, out string loadsResultsIssues);
        ServiceLocator.Current.GetInstance<ILoggerService>().Info("Results loaded");

        if (!string.IsNullOrEmpty(loadsResultsIssues))
        {
            // Only an exact match with the localized cannot-open-3D-project text is shown as a
            // warning; any other issue is shown as an error.
            if (loadsResultsIssues == LocalizationProvider.Get("CannotOpen3DProject"))
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnWarningDialogMessage(loadsResultsIssues));
            else
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnErrorDialogMessage(loadsResultsIssues));
        }

        // The shifted-curves change is announced even when issues were reported.
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));
    }

    public RelayCommand ReloadPhasesListCommand { get; }
    private void ReloadPhasesList()
    {
        ServiceLocator.Current.GetInstance<ILoggerService>().Info("ReloadPhasesList");

        // Listeners are told the source data is changing before any line or phase is touched, and
        // told it has changed once phases are rebuilt.
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new SourcePhasageDataIsChangingMessage());

        // Line view models are disposed and rebuilt in grid order before the reload, so its error
        // messages and depth flags land on the lines the grid shows.
        foreach (IPhaseSourceViewModel phaseSource in PhaseSources)
            phaseSource.Dispose();
        PhaseSources.Clear();
        foreach (var phaseSource in Project.Phasage.PhaseSources)
            AddLine(phaseSource);

        // All phases are removed, then each line's phases are appended in grid order; a line
        // returning null adds none.
        Project.Phasage.RemoveAllPhases();

        foreach (IPhaseSourceViewModel phaseSource in PhaseSources)
        {
            var phases = phaseSource.ReloadPhasesList();

            if (phases != null)
                Project.Phasage.AddPhaseRange(phases);
        }

        ServiceLocator.Current.GetInstance<ILoggerService>().Info("Phases loaded");

        ServiceLocator.Current.GetInstance<IMessenger>().Send(new SourcePhasageDataChangedMessage());

        // Results are reloaded after every reload of the phase list.
        ReloadResults();
    }

    #endregion

    #region Cache liaison données

    public string LengthUnit
    {
        get
        {
            // The unit text falls back to an empty string when the formatter returns null.
            return MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
        }
    }

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    #endregion

    #region Manipulation lignes phases

    protected void AddLine()
    {
        // A new phase source comes from the service locator. It is added to the line list and the
        // model list at their ends, so both keep matching indices.
        var copyPhaseSource = ServiceLocator.Current.GetInstance<IPhaseSource>();
        AddLine(copyPhaseSource);

        Project.Phasage.AddPhaseSource(copyPhaseSource);
        // Update then Refresh re-raises the bindings, including the column flags that the new line
        // may change.
        Update();
        Refresh();
    }

    private void AddLine(IPhaseSource fromParams)
    {
        IPhaseSourceViewModel line = CreateLine(fromParams);
        line.ConnectMessaging();
        PhaseSources.Add(line);
    }

    protected IPhaseSourceViewModel CreateLine(IPhaseSource fromParams)
    {
        return new PhaseSourceViewModel(fromParams, _context) { UndoRootValue = UndoRootValue };
    }

    protected void RemoveLine(IPhaseSourceViewModel? line)
    {
        // The line's index in PhaseSources is assumed equal to its model index. For example,
        // removing the third line removes model source 2, and a null or unknown line leaves
        // everything unchanged.
        int lineIndex = PhaseSources.IndexOf(line);
        if (lineIndex == -1)
            return;

        // The line is disposed before it leaves the list, releasing its messaging, and only then
        // is the model entry removed.
        line.Dispose();
        PhaseSources.Remove(line);

        Project.Phasage.RemovePhaseSourceAt(lineIndex);
        Refresh();
    }

    #endregion

    #region Commands

    private ICommand? _addLineCommand;
    private ICommand? _removeLineCommand;
    private ICommand? _openCreationWizardCommand;
    private ICommand _displayExcelManual;

    #endregion

    #region IDisposable

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        // Each line view model is disposed after the base cleanup.
        foreach (IPhaseSourceViewModel viewModel in PhaseSources)
            viewModel.Dispose();
    }
    #endregion

}
