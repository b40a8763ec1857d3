/*
 * Presents the results of a circular preliminary-design interaction diagram generator and lets the
 * user edit the ULS and SLS torsors (axial force N and resultant moment Mres) drawn on the
 * diagrams. Torsor commands change the model's torsor lists, rebuild the matching torsor view
 * models and then broadcast a DataChangedMessage. ShowResults rebuilds one result line per
 * diameter from the model's analysis results and tries to keep the previous line and sub-line
 * selection. Changing the selected line, sub-line or situation redraws both diagrams on background
 * tasks. A semaphore runs one redraw at a time, and an incrementing request id lets only the
 * newest request draw. The sync methods block until that background work has finished.
 */
using System;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using SydeNo.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Application = System.Windows.Application;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommonServiceLocator;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Win32;
using Providers;
using Providers.Excel;
using SydeNo.GraphWithTable.ViewModel;
using ViewModels.Helpers;
using ViewModels.Messages;
using SydeNo.Helpers;
using SydeNo.Localisation;
using SydeNo.Logging;
using UnitsNet;
using CommunityToolkit.Mvvm.Messaging;
using DynamicData;
using DynamicData.Binding;
using OxyPlot;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using ViewModels.Shared;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using SydeNo.ViewModels;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DynamicData;
using DynamicData.Binding;
using Microsoft.Win32;
using OxyPlot;
using Providers;
using Providers.Excel;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Helpers;
using SydeNo.Localisation;
using SydeNo.ViewModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;
using Providers.Excel;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Logging;
using UnitsNet;
using CommunityToolkit.Mvvm.Messaging;
using DynamicData;
using DynamicData.Binding;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using Providers.DataFormater;
using Resources;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

public class InteractionDiagramGeneratorPreliminaryDesignResultViewModel
    : UndoableDataVm<IScageFile>, IInteractionDiagramGeneratorPreliminaryDesignResultViewModel
{
    /// <summary>
    /// Result lines keyed by their Diameter string, so adding a line whose diameter is already
    /// present replaces the earlier one. The constructor binds this cache into Results, so the view
    /// sees cache edits and nothing should add to Results directly.
    /// </summary>
    private readonly ISourceCache<IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel, string> _resultsCache =
        new SourceCache<IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel, string>(x => x.Diameter);

    /// <summary>
    /// Reads torsor lists from an Excel workbook for the two import wizard commands.
    /// </summary>
    private readonly IExcelPreliminaryDesignTorsorProvider _excelTorsorProvider;
    private ICommand _showExcelImportManual;
    private ICommand _ulsExcelImportWizardCommand;
    private ICommand _slsExcelImportWizardCommand;
    private ICommand _addSlsLineCommand;
    private ICommand _removeSlsLineCommand;
    private ICommand _removeAllSlsLineCommand;
    private ICommand _duplicateSlsLineCommand;
    private ICommand _addUlsLineCommand;
    private ICommand _removeUlsLineCommand;
    private ICommand _removeAllUlsLineCommand;
    private ICommand _duplicateUlsLineCommand;
    /// <summary>
    /// Selection state that the background reload tasks read when they draw. ShowResults and
    /// SelectResultLineSync assign it directly, which skips the undo stack.
    /// </summary>
    private IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel _selectedResultLine;
    private IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel _selectedResultSubLine;
    private EnumSlsSituation _selectedSlsSituation;
    private EnumUlsSituation _selectedUlsSituation;
    private ICommand _calculateCommand;
    /// <summary>
    /// Each reload request claims the next value of this counter, and only the request whose id
    /// still equals it when it gets the semaphore draws anything. Example: requests 5 and 6 are
    /// queued; 5 gets the semaphore, reads 6 and returns, then 6 draws.
    /// </summary>
    private int _reloadInteractionDiagramsRequestId;

    /// <summary>
    /// One view model per torsor in the model's SLS list, in the same order; DuplicateLineSls
    /// relies on the same index meaning the same torsor in both lists.
    /// </summary>
    public ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel> SlsTorsorList { get; } =
        new ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel>();

    public ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel> UlsTorsorList { get; } =
        new ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel>();

    /// <summary>
    /// Mirror of _resultsCache, filled through the binding set up in the constructor.
    /// </summary>
    public ObservableCollectionExtended<IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel>
        Results
    {
        get;
    } = new();

    /// <summary>
    /// Order matters: SelectResultLineSync chooses a situation by index, and index 0 (Frequent) is
    /// its fallback.
    /// </summary>
    public ObservableCollection<EnumSlsSituation> SlsSituationList { get; } =
        new() { EnumSlsSituation.Frequent, EnumSlsSituation.Permanent };

    /// <summary>
    /// Index 0 (Transient) is the fallback SelectResultLineSync uses for an out-of-range index.
    /// </summary>
    public ObservableCollection<EnumUlsSituation> UlsSituationList { get; } =
        new()
        {
            EnumUlsSituation.Transient, EnumUlsSituation.Accidental, EnumUlsSituation.Seismic
        };

    private Visibility _graphReloadingVisibility;

    /// <summary>
    /// Initial and maximum count of 1, so at most one reload draws at a time and later requests
    /// wait in ReloadInteractionDiagramsAsync.
    /// </summary>
    private readonly SemaphoreSlim _reloadInteractionDiagramsSemaphore = new(1, 1);
    /// <summary>
    /// Last task started by ReloadInteractionDiagrams; it starts out completed, so waiting on it
    /// before any reload returns at once.
    /// </summary>
    private Task _pendingInteractionDiagramsReload = Task.CompletedTask;

    public InteractionDiagramGeneratorPreliminaryDesignResultViewModel(
        IScageFile context,
        IExcelPreliminaryDesignTorsorProvider excelTorsorProvider,
        IGraphWithTableViewModel ulsInteractionDiagram,
        IGraphWithTableViewModel slsInteractionDiagram
    )
        : base(context)
    {
        // The reloading indicator stays hidden until WaitForResults shows it.
        GraphReloadingVisibility = Visibility.Hidden;
        UlsInteractionDiagram = ulsInteractionDiagram;
        SlsInteractionDiagram = slsInteractionDiagram;
        // The X axis carries axial force and the Y axis moment, matching the (N, Mres) pairs the
        // chart helpers supply as equivalent torsors.
        UlsInteractionDiagram.GraphXTooltipDataLabel = "N:";
        UlsInteractionDiagram.GraphYTooltipDataLabel = "M:";
        SlsInteractionDiagram.GraphXTooltipDataLabel = "N:";
        SlsInteractionDiagram.GraphYTooltipDataLabel = "M:";
        _excelTorsorProvider = excelTorsorProvider;

        // Change stream of the results cache, bound to Results below.
        var connectObservable = _resultsCache.Connect();
        // When built on a thread with a synchronization context, changes are delivered back on
        // that thread. This lets ShowResults run on the thread pool (via ReloadResults) while
        // Results is still updated on the constructing thread. Without a context, changes arrive
        // on whichever thread edited the cache.
        if (SynchronizationContext.Current is { } syncContext)
        {
            connectObservable = connectObservable.ObserveOn(syncContext);
        }

        // Bind keeps Results in step with the cache, and DisposeMany disposes lines as they leave
        // the cache. Registering the subscription in _disposableGroup ends it along with this view
        // model.
        _disposableGroup.Register(connectObservable.Bind(Results)
            .DisposeMany()
            .Subscribe());
    }

    /// <summary>
    /// Resolved on every access through the current case, so the commands always act on the case
    /// that is current at that moment.
    /// </summary>
    private ICircularPreliminaryDesign Model =>
        _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign;

    public ICommand ShowExcelImportManual
    {
        get
        {
            // Created lazily on first read and reused afterwards; the other command properties
            // follow the same pattern.
            if (_showExcelImportManual == null)
            {
                // Create a command
                _showExcelImportManual = new RelayCommand(() =>
                    {
                        try
                        {
                            // Opens the help page that describes the Excel torsor layout; any
                            // failure is only logged, so the command never throws to the view.
                            ProcessHelper.OpenManual("circular_interaction_diagram_torsors_excel_import_description.html");
                        }
                        catch (Exception e)
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error(
                                $"{e.Message}: {e.StackTrace}");
                        }
                    }
                );
            }

            return _showExcelImportManual;
        }
    }

    public ICommand UlsExcelImportWizardCommand
    {
        get
        {
            if (_ulsExcelImportWizardCommand == null)
            {
                // Create a command
                _ulsExcelImportWizardCommand = new RelayCommand(() =>
                    {
                        // Only Excel workbooks are offered for selection.
                        var fileToOpen = new OpenFileDialog
                        {
                            Filter = $"{Strings.ExcelFiles} (*.xls; *.xlsx) | *.xls; *.xlsx"
                        };
                        // Cancelling the dialog leaves the model and lists untouched.
                        if (fileToOpen.ShowDialog() == false)
                        {
                            return;
                        }
                        var filename = fileToOpen.FileName;
                        var errorMessage = "";
                        // The provider reports problems through errorMessage; a non-empty message
                        // shows an error dialog and the imported list is discarded.
                        var torsors = _excelTorsorProvider.ImportTorsorsUls(filename, out errorMessage);
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>()
                                .Send<OnErrorDialogMessage>(new OnErrorDialogMessage(errorMessage));
                            return;
                        }

                        // Replaces the whole ULS list rather than appending to it, then rebuilds
                        // the view models and broadcasts the change.
                        Model.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors = torsors;
                        RefreshTorsorListUls();

                        // recalculation des résultats
                        RefreshValues();
                    }
                );
            }

            return _ulsExcelImportWizardCommand;
        }
    }

    public ICommand SlsExcelImportWizardCommand
    {
        get
        {
            if (_slsExcelImportWizardCommand == null)
            {
                // Create a command
                _slsExcelImportWizardCommand = new RelayCommand(() =>
                    {
                        var fileToOpen = new OpenFileDialog
                        {
                            Filter = $"{Strings.ExcelFiles} (*.xls; *.xlsx) | *.xls; *.xlsx"
                        };
                        if (fileToOpen.ShowDialog() == false)
                        {
                            return;
                        }
                        var filename = fileToOpen.FileName;
                        var errorMessage = "";
                        var torsors = _excelTorsorProvider.ImportTorsorsSls(filename, out errorMessage);
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>()
                                .Send<OnErrorDialogMessage>(new OnErrorDialogMessage(errorMessage));
                            return;
                        }

                        // Same flow as the ULS import: the SLS list is replaced wholesale by the
                        // imported torsors.
                        Model.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors = torsors;
                        RefreshTorsorListSls();

                        // recalculation des résultats
                        RefreshValues();
                    }
                );
            }

            return _slsExcelImportWizardCommand;
        }
    }

    public ICommand AddSlsLineCommand
    {
        get
        {
            if (_addSlsLineCommand == null)
            {
                // Create a command
                _addSlsLineCommand = new RelayCommand(() =>
                {
                    // A default torsor is appended at the end of the model list; the rebuilt view
                    // model list places it last as well.
                    var newTorsor = new CircularTorsorPreliminaryDesign();
                    Model.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors.Add(newTorsor);
                    RefreshTorsorListSls();

                    RefreshValues();
                });
            }

            return _addSlsLineCommand;
        }
    }

    public ICommand RemoveSlsLineCommand
    {
        get
        {
            if (_removeSlsLineCommand == null)
            {
                // Create a command
                _removeSlsLineCommand = new RelayCommand<IPilePreliminaryDesignTorsorViewModel>(x =>
                {
                    // The row's view model is disposed before its torsor leaves the model;
                    // RefreshTorsorListSls then disposes and recreates every remaining row.
                    x.Dispose();
                    Model.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors.Remove(x.Torsor);
                    RefreshTorsorListSls();

                    // recalculation des résultats
                    RefreshValues();
                });
            }

            return _removeSlsLineCommand;
        }
    }

    public ICommand RemoveAllSlsLineCommand
    {
        get
        {
            if (_removeAllSlsLineCommand == null)
            {
                // Create a command
                _removeAllSlsLineCommand = new RelayCommand(() =>
                {
                    // An empty list skips the confirmation prompt entirely.
                    if (Model.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors.Count == 0)
                    {
                        return;
                    }

                    // Only an explicit No aborts; Yes clears the list.
                    if (MessageBox.Show(
                            LocalizationProvider.Get("AskDeleteAllTorsors"),
                            "Scage", MessageBoxButton.YesNo,
                            MessageBoxImage.Information) == MessageBoxResult.No)
                    {
                        return;
                    }

                    Model.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors.Clear();
                    RefreshTorsorListSls();

                    // recalculation des résultats
                    RefreshValues();
                });
            }
            return _removeAllSlsLineCommand;
        }
    }

    public ICommand DuplicateSlsLineCommand
    {
        get
        {
            if (_duplicateSlsLineCommand == null)
            {
                // Duplication inserts the clone right after the source row; see DuplicateLineSls.
                _duplicateSlsLineCommand = new RelayCommand<IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel>(DuplicateLineSls);
            }

            return _duplicateSlsLineCommand;
        }
    }

    public ICommand AddUlsLineCommand
    {
        get
        {
            if (_addUlsLineCommand == null)
            {
                // Create a command
                _addUlsLineCommand = new RelayCommand(() =>
                {
                    var newTorsor = new CircularTorsorPreliminaryDesign();
                    Model.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors.Add(newTorsor);
                    RefreshTorsorListUls();

                    // recalculation des résultats
                    RefreshValues();
                });
            }

            return _addUlsLineCommand;
        }
    }

    public ICommand RemoveUlsLineCommand
    {
        get
        {
            if (_removeUlsLineCommand == null)
            {
                // Create a command
                _removeUlsLineCommand = new RelayCommand<IPilePreliminaryDesignTorsorViewModel>(x =>
                {
                    // Mirrors the SLS removal: dispose the row, drop its torsor from the model,
                    // rebuild the list and broadcast the change.
                    x.Dispose();
                    Model.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors.Remove(x.Torsor);
                    RefreshTorsorListUls();

                    // recalculation des résultats
                    RefreshValues();
                });
            }

            return _removeUlsLineCommand;
        }
    }

    public ICommand RemoveAllUlsLineCommand
    {
        get
        {
            if (_removeAllUlsLineCommand == null)
            {
                // Create a command
                _removeAllUlsLineCommand = new RelayCommand(() =>
                {
                    if (Model.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors.Count == 0)
                    {
                        return;
                    }

                    if (MessageBox.Show(
                            LocalizationProvider.Get("AskDeleteAllTorsors"),
                            "Scage", MessageBoxButton.YesNo,
                            MessageBoxImage.Information) == MessageBoxResult.No)
                    {
                        return;
                    }

                    // Clears every ULS torsor only after the user confirms.
                    Model.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors.Clear();
                    RefreshTorsorListUls();

                    // recalculation des résultats
                    RefreshValues();
                });
            }
            return _removeAllUlsLineCommand;
        }
    }

    public ICommand DuplicateUlsLineCommand
    {
        get
        {
            if (_duplicateUlsLineCommand == null)
            {
                _duplicateUlsLineCommand = new RelayCommand<IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel>(DuplicateLineUls);
            }

            return _duplicateUlsLineCommand;
        }
    }

    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    /// <summary>
    /// Falls back to an empty string when the formatter has no unit for the project's system.
    /// </summary>
    public string LengthUnit => MeterLengthDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";
    /// <summary>
    /// Unit labels follow the project's unit system; Refresh re-raises them so a system change
    /// reaches the view.
    /// </summary>
    public string ForceUnit => DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, _context.ProjectInfos.UnitSystem);
    public string TorqueUnit => DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, _context.ProjectInfos.UnitSystem);

    public IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel SelectedResultLine
    {
        get => _selectedResultLine;
        set
        {
            // Repeated and null assignments are ignored, so a binding that clears the selection
            // keeps the current line.
            if (SelectedResultLine == value) return;
            if (value == null) return;

            // The old sub-line is kept so the same steel ratio can be reselected on the new
            // diameter. Example: ratio 0.01 is selected and the user picks a diameter that also
            // has 0.01, so that sub-line is chosen; if it has no 0.01, its first sub-line is
            // chosen.
            var currentSelectedSubLine = _selectedResultSubLine;
            // StackUndo records the change for undo and returns the value to store.
            _selectedResultLine = StackUndo(value, _selectedResultLine, nameof(SelectedResultLine));
            
            // SubLines already reads from the new line here, because _selectedResultLine was
            // assigned just above.
            if (currentSelectedSubLine != null && SubLines != null && SubLines.Any(x => x.SteelRatio == currentSelectedSubLine.SteelRatio))
            {
                _selectedResultSubLine = SubLines.FirstOrDefault(x => x.SteelRatio == currentSelectedSubLine.SteelRatio);
            }
            else
            {
                _selectedResultSubLine = SubLines?.FirstOrDefault();
            }

            // The redraw runs in the background; Refresh notifies bindings straight away, before
            // the diagrams change.
            ReloadInteractionDiagrams();
            Refresh();
        }
    }

    /// <summary>
    /// Null while no line is selected; every caller checks for that.
    /// </summary>
    public ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel> SubLines => _selectedResultLine?.SubLines;

    public IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel SelectedResultSubLine
    {
        get => _selectedResultSubLine;
        set
        {
            // Unlike SelectedResultLine, null is accepted and stored here; the single-diagram
            // reload then draws nothing.
            if (_selectedResultSubLine == value) return;

            _selectedResultSubLine = StackUndo(value, _selectedResultSubLine, nameof(SelectedResultSubLine));

            ReloadInteractionDiagrams();
            Refresh();
        }
    }

    protected IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

    /// <summary>
    /// Set when inputs no longer match the stored results. ShowResults then keeps the old lines,
    /// and ShowCalculateButton can offer a recalculation.
    /// </summary>
    protected bool HasChanged => Project.CircularPreliminaryDesign.CircularPreliminaryDesignInteractionDiagramHasChanged;

    /// <summary>
    /// Looks up a localization key built from the enum type and value, e.g.
    /// "EnumSlsSituation_Frequent".
    /// </summary>
    public string SelectedSlsSituationName => LocalizationProvider.Get($"{nameof(EnumSlsSituation)}_{_selectedSlsSituation}");

    public EnumSlsSituation SelectedSlsSituation
    {
        get => _selectedSlsSituation;
        set
        {
            // There is no equality check, so even setting the same situation stacks an undo entry
            // and triggers a redraw.
            _selectedSlsSituation = StackEnumUndo(value, _selectedSlsSituation, nameof(SelectedSlsSituation));

            ReloadInteractionDiagrams();
            Refresh();
        }
    }

    public string SelectedUlsSituationName => LocalizationProvider.Get($"{nameof(EnumUlsSituation)}_{SelectedUlsSituation}");

    public EnumUlsSituation SelectedUlsSituation
    {
        get => _selectedUlsSituation;
        set
        {
            _selectedUlsSituation = StackEnumUndo(value, _selectedUlsSituation, nameof(SelectedUlsSituation));

            ReloadInteractionDiagrams();
            Refresh();
        }
    }

    public IGraphWithTableViewModel UlsInteractionDiagram { get; set; }

    public IGraphWithTableViewModel SlsInteractionDiagram { get; set; }

    public ICommand CalculateCommand
    {
        get
        {
            if (_calculateCommand == null)
            {
                _calculateCommand = new RelayCommand(() =>
                {
                    // This view model only asks for the calculation through the messenger; it
                    // computes nothing itself.
                    CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>()
                        .Send<LaunchCalculationMessage>(new LaunchCalculationMessage(CalculationType.Module1));
                });
            }

            return _calculateCommand;
        }
    }

    public void ShowResults()
    {
        // Results are stale: the indicator is hidden and the existing lines are left as they are.
        if (HasChanged)
        {
            GraphReloadingVisibility = Visibility.Collapsed;
            OnPropertyChanged(nameof(GraphReloadingVisibility));
            return;
        }

        // Verify if interaction diagram results exist - not just set the flag
        var diameterResults = _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign
            ?.InteractionDiagramGeneratorPreliminaryDesignResults?.DiameterAnalysisResultItems;
        
        // With no diameter results, the project is flagged as changed so that HasChanged and the
        // calculate button report the results as out of date.
        if (diameterResults == null || diameterResults.Count == 0)
        {
            // If results don't exist, mark them as changed
            Project.CircularPreliminaryDesign.CircularPreliminaryDesignInteractionDiagramHasChanged = true;
            GraphReloadingVisibility = Visibility.Collapsed;
            OnPropertyChanged(nameof(GraphReloadingVisibility));
            return;
        }
        
        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
        
        // The selection is captured before the cache is cleared, so it can be matched again by
        // value afterwards.
        var currentSelectedLine = _selectedResultLine;
        var currentSelectedSubLine = _selectedResultSubLine;
        
        // Dispose all items in the cache before clearing
        foreach (var item in _resultsCache.Items)
        {
            // The line view models are disposed before the cache is emptied.
            item.Dispose();
        }

        // Clearing inside Edit sends one change set to the bound Results.
        _resultsCache.Edit(edit =>
        {
            edit.Clear();
        });

        // One line view model per diameter result; if two results share a diameter, the later one
        // replaces the earlier in the cache.
        foreach (var line in diameterResults)
        {
            var newLine = new InteractionDiagramGeneratorPreliminaryDesignResultLineViewModel(_context, line);
            _resultsCache.AddOrUpdate(newLine);
        }

        // Take a snapshot of the cache items under lock before searching them
        var allResultsSnapshot = new List<IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel>();
        // A list copy is searched, so the lookups below do not enumerate the cache itself.
        lock (_resultsCache)
        {
            allResultsSnapshot = _resultsCache.Items.ToList();
        }

        // The previous line is restored by diameter value, because the old instance was disposed;
        // otherwise the first cached line is selected.
        if (currentSelectedLine != null && allResultsSnapshot.Any(x => x.Diameter == currentSelectedLine.Diameter))
        {
            _selectedResultLine = allResultsSnapshot.FirstOrDefault(x => x.Diameter == currentSelectedLine.Diameter);
        }
        else if (allResultsSnapshot.Count > 0)
        {
            _selectedResultLine = _resultsCache.Items[0];
        }
        
        // SubLines now reads from the restored line, and the sub-line is matched by steel ratio,
        // falling back to the first one.
        if (currentSelectedSubLine != null && SubLines != null && SubLines.Any(x => x.SteelRatio == currentSelectedSubLine.SteelRatio))
        {
            _selectedResultSubLine = SubLines.FirstOrDefault(x => x.SteelRatio == currentSelectedSubLine.SteelRatio);
        }
        else if (SubLines?.Count > 0)
        {
            _selectedResultSubLine = SubLines[0];
        }

        // Reload interaction diagrams
        ReloadInteractionDiagrams();
        
        // Assigned through SetProperty, so the view is notified without an explicit
        // OnPropertyChanged.
        GraphReloadingVisibility = Visibility.Collapsed;
        
        var logger = CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>();
        // Logs how long the rebuild took, measured from the stopwatch started before the cache was
        // cleared.
        logger.Info($"Preliminary design results refreshed in {stopwatch.ElapsedMilliseconds} ms");
        
        Refresh();
    }

    private void ReloadInteractionDiagrams()
    {
        // Interlocked makes each caller's id unique even when reloads are requested from several
        // threads.
        var requestId = Interlocked.Increment(ref _reloadInteractionDiagramsRequestId);
        // The caller does not wait; the selection fields are read later, when the task actually
        // draws.
        var task = Task.Run(() => ReloadInteractionDiagramsAsync(requestId));
        // The continuation runs only on failure and passes the innermost exception to the error
        // report.
        task.ContinueWith(
            t => ShowReloadInteractionDiagramsError(t.Exception?.GetBaseException()),
            TaskContinuationOptions.OnlyOnFaulted);
        // Kept so WaitPendingInteractionDiagramsReload and the sync methods can block on the
        // latest reload.
        _pendingInteractionDiagramsReload = task;
    }

    // Waits for the already-scheduled background reload.
    private void WaitPendingInteractionDiagramsReload()
    {
        // Failures here were already reported by the OnlyOnFaulted continuation, so they are only
        // logged again and not rethrown.
        try
        {
            _pendingInteractionDiagramsReload.GetAwaiter().GetResult();
        }
        catch (Exception e)
        {
            CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>()
                .Error($"Interaction diagrams reload failed: {e.Message}");
        }
    }

    /// <summary>
    /// Selects a result line (and optional situation) and regenerates the related diagram
    /// synchronously.
    /// </summary>
    public void SelectResultLineSync(
        IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel line,
        int ulsSituationIndex = 0,
        int slsSituationIndex = 0)
    {
        // A null line changes nothing, not even the situations.
        if (line == null)
        {
            return;
        }
        // Lets the last background reload finish before the selection fields change under it.
        WaitPendingInteractionDiagramsReload();
        // Direct assignment: no undo entry, and the sub-line resets to the first one instead of
        // matching the previous steel ratio.
        _selectedResultLine = line;
        _selectedResultSubLine = SubLines?.FirstOrDefault();

        // Only indexes from 1 to Count - 1 are used; anything else selects index 0. Example: 2
        // gives Seismic, while -1 or 5 give Transient.
        _selectedUlsSituation = UlsSituationList[
            ulsSituationIndex > 0 && ulsSituationIndex < UlsSituationList.Count ? ulsSituationIndex : 0];
        _selectedSlsSituation = SlsSituationList[
            slsSituationIndex > 0 && slsSituationIndex < SlsSituationList.Count ? slsSituationIndex : 0];

        // Claim the request id and reload this one eagerly
        var requestId = Interlocked.Increment(ref _reloadInteractionDiagramsRequestId);
        // Blocks the caller until both diagrams are drawn. Running the reload on the thread pool
        // keeps its awaits from trying to resume on the blocked caller's context.
        Task.Run(() => ReloadInteractionDiagramsAsync(requestId)).GetAwaiter().GetResult();

        Refresh();
    }

    private async Task ReloadInteractionDiagramsAsync(int requestId)
    {
        // Waits asynchronously, so queued requests hold no thread while they wait.
        await _reloadInteractionDiagramsSemaphore.WaitAsync();
        try
        {
            // A newer request exists, so this one returns and leaves the drawing to it.
            if (requestId != Volatile.Read(ref _reloadInteractionDiagramsRequestId))
            {
                return;
            }

            // The aggregate sub-line draws one curve per steel ratio of the selected line; any
            // other sub-line draws a single diagram.
            if (_selectedResultSubLine is AllInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel)
            {
                await ReloadAllInteractionDiagramsAsync();
                return;
            }

            await ReloadSingleInteractionDiagramsAsync();
        }
        finally
        {
            // Released in finally, so a failed draw does not block every later reload.
            _reloadInteractionDiagramsSemaphore.Release();
        }
    }

    private static void ShowReloadInteractionDiagramsError(Exception exception)
    {
        // The fault continuation passes null when there is no inner exception to report.
        if (exception == null)
        {
            return;
        }

        var logger = CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>();
        logger.Error(exception.Message);
        logger.Error(exception.StackTrace);

        var message = LocalizationProvider.Get("UnexpectedErrorOccurred") + Environment.NewLine + exception.Message;
        // Posted to the UI dispatcher because this runs on a task continuation thread; with no
        // current Application, nothing is shown.
        Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
        {
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>()
                .Send(new UserErrorMessage(message, MessageBoxButton.OK));
        }));
    }

    private async Task ReloadAllInteractionDiagramsAsync()
    {
        // The line is read at draw time, so it reflects the newest selection, not the one at
        // request time.
        var resLine = _selectedResultLine?.Line;
        if (resLine == null)
        {
            return;
        }

        var helperUls = GetUlsDiagramChartHelper();
        var helperSls = GetSlsDiagramChartHelper();
        // GetRatio lets the helper label each curve with its steel ratio in percent when several
        // are drawn together.
        helperUls.GetRatio = x => x.SteelRatio * 100;
        helperSls.GetRatio = x => x.SteelRatio * 100;

        // ULS is drawn first and SLS only after it, each on a thread-pool task.
        await Task.Run(async () =>
            await helperUls.UpdateInteractionDiagramAsync(UlsInteractionDiagram, resLine.SteelRatioAnalysisResults));
        await Task.Run(async () =>
            await helperSls.UpdateInteractionDiagramAsync(SlsInteractionDiagram, resLine.SteelRatioAnalysisResults));
    }

    private async Task ReloadSingleInteractionDiagramsAsync()
    {
        // Draws nothing when no sub-line is selected or it carries no result.
        var resDiagram = _selectedResultSubLine?.SubLine;
        if (resDiagram == null)
        {
            return;
        }

        var helperUls = GetUlsDiagramChartHelper();
        var helperSls = GetSlsDiagramChartHelper();

        await Task.Run(async () => await helperUls.UpdateInteractionDiagramAsync(UlsInteractionDiagram, resDiagram));
        await Task.Run(async () => await helperSls.UpdateInteractionDiagramAsync(SlsInteractionDiagram, resDiagram));
    }

    private InteractionDiagramChartHelper<ICircularPreliminaryDesignSteelRatioAnalysisResults> GetUlsDiagramChartHelper()
    {
        // A new helper is built for every reload, configured for the current ULS situation.
        var helperUls = new InteractionDiagramChartHelper<ICircularPreliminaryDesignSteelRatioAnalysisResults>(
            _context.ProjectInfos);
        // Transient and Accidental are matched explicitly; every other value, including Seismic,
        // uses the seismic diagram.
        if (_selectedUlsSituation == EnumUlsSituation.Transient)
        {
            helperUls.GetPositiveInteractionDiagram = x => x.UlsTransientInteractionDiagram;
        }
        else if (_selectedUlsSituation == EnumUlsSituation.Accidental)
        {
            helperUls.GetPositiveInteractionDiagram = x => x.UlsAccidentalInteractionDiagram;
        }
        else
        {
            helperUls.GetPositiveInteractionDiagram = x => x.UlsSeismicInteractionDiagram;
        }

        // Plots the model's ULS torsors for the selected situation as (N, Mres) points. The lambda
        // reads SelectedUlsSituation when the helper calls it, not when it is built.
        helperUls.GetEquivalentTorsor = x =>
            Model.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors
                .FindAll(y => y.UlsSituation == SelectedUlsSituation)
                .Select(y => new Tuple<Force, Torque>(y.CircularTorsor.N, y.CircularTorsor.Mres))
                .ToList();
        return helperUls;
    }

    private InteractionDiagramChartHelper<ICircularPreliminaryDesignSteelRatioAnalysisResults> GetSlsDiagramChartHelper()
    {
        var helperSls = new InteractionDiagramChartHelper<ICircularPreliminaryDesignSteelRatioAnalysisResults>(
            _context.ProjectInfos);
        // Frequent uses the frequent diagram; every other SLS situation uses the quasi-permanent
        // one.
        if (_selectedSlsSituation == EnumSlsSituation.Frequent)
        {
            helperSls.GetPositiveInteractionDiagram = x => x.SlsFrequentInteractionDiagram;
        }
        else
        {
            helperSls.GetPositiveInteractionDiagram = x => x.SlsQuasiPermanentInteractionDiagram;
        }

        // Only SLS torsors whose situation equals the selected one are plotted, as (N, Mres)
        // pairs.
        helperSls.GetEquivalentTorsor = x =>
            Model.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors
                .FindAll(y => y.SlsSituation == SelectedSlsSituation)
                .Select(y => new Tuple<Force, Torque>(y.CircularTorsor.N, y.CircularTorsor.Mres))
                .ToList();
        return helperSls;
    }

    /// <summary>
    /// Shows the indicator while a calculation is pending; ShowResults hides it again.
    /// </summary>
    public void WaitForResults()
    {
        GraphReloadingVisibility = Visibility.Visible;
        OnPropertyChanged(nameof(GraphReloadingVisibility));
    }

    private void RefreshTorsorListUls()
    {
        // The old rows are disposed before the list is cleared and rebuilt from the model in model
        // order.
        foreach (var torsor in UlsTorsorList)
        {
            torsor.Dispose();
        }
        UlsTorsorList.Clear();
        foreach (var t in Model.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors)
        {
            // Each row gets a callback that triggers a diagram reload, and the row's UndoRootValue
            // is set to this view model's own.
            var newViewModel = new InteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel(_context, t, () =>
            {
                ReloadInteractionDiagrams();
            })
            {
                UndoRootValue = UndoRootValue,
            };
            // Each row is refreshed before it is added to the list, so its values are loaded
            // before the view shows it.
            newViewModel.Refresh();
            UlsTorsorList.Add(newViewModel);
        }

        OnPropertyChanged(nameof(UlsTorsorList));
    }

    private void RefreshTorsorListSls()
    {
        foreach (var torsor in SlsTorsorList)
        {
            torsor.Dispose();
        }
        SlsTorsorList.Clear();
        foreach (var t in Model.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors)
        {
            var newViewModel = new InteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel(_context, t, () =>
            {
                ReloadInteractionDiagrams();
            })
            {
                UndoRootValue = UndoRootValue,
            };
            newViewModel.Refresh();
            SlsTorsorList.Add(newViewModel);
        }

        OnPropertyChanged(nameof(SlsTorsorList));
    }

    protected void DuplicateLineUls(IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel line)
    {
        // The same index is used for the view model list and the model list, which relies on both
        // being in the same order. Example: duplicating row 2 inserts the clone at index 3 in both
        // lists.
        var index = UlsTorsorList.IndexOf(line);
        if(index == -1)
            return;
        
        // The model torsor is cloned rather than shared, so editing the copy leaves the source row
        // unchanged.
        var newTorsor = line.Torsor.GetClone();
        
        var newViewModel = new InteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel(_context, newTorsor, () =>
        {
            ReloadInteractionDiagrams();
        })
        {
            UndoRootValue = UndoRootValue,
        };
        // The new row has its messaging connected before it is inserted.
        newViewModel.ConnectMessaging();
        
        UlsTorsorList.Insert(index + 1, newViewModel);
        Model.InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors.Insert(index+1, newTorsor);
        OnPropertyChanged(nameof(UlsTorsorList));
        
        // Update runs before the data-change broadcast.
        Update();
        RefreshValues();
    }

    protected void DuplicateLineSls(IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel line)
    {
        // A row not in the SLS list is ignored.
        var index = SlsTorsorList.IndexOf(line);
        if(index == -1)
            return;
        
        var newTorsor = line.Torsor.GetClone();
        
        var newViewModel = new InteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel(_context, newTorsor, () =>
        {
            ReloadInteractionDiagrams();
        })
        {
            UndoRootValue = UndoRootValue,
        };
        newViewModel.ConnectMessaging();
        
        SlsTorsorList.Insert(index + 1, newViewModel);
        // Keeps the model list index-aligned with SlsTorsorList by inserting at the same position.
        Model.InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors.Insert(index+1, newTorsor);
        OnPropertyChanged(nameof(SlsTorsorList));
        
        Update();
        RefreshValues();
    }

    public void ReloadResultsSync()
    {
        // Blocks until ShowResults has finished on the thread pool.
        Task.Run(() => ReloadResults()).Wait();
        // ShowResults only starts the diagram reload, so this also waits for that reload to draw.
        WaitPendingInteractionDiagramsReload();
    }

    public async Task ReloadResults()
    {
        // Runs the rebuild off the calling thread; the cache binding returns changes to the
        // context captured in the constructor.
        await Task.Run(() => ShowResults());

        OnPropertyChanged(nameof(ShowCalculateButton));
        OnPropertyChanged(nameof(GraphOpacity));
    }

    public Visibility GraphReloadingVisibility
    {
        get => _graphReloadingVisibility;
        set => SetProperty(ref _graphReloadingVisibility, value);
    }

    /// <summary>
    /// Automatic calculation always hides the button; otherwise it is shown only while the results
    /// are stale.
    /// </summary>
    public virtual bool ShowCalculateButton
    {
        get
        {
            if (CommonServiceLocator.ServiceLocator.Current.GetInstance<IOptionFile>().CalculateAutomatically)
            {
                return false;
            }

            if (HasChanged)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Dims the diagrams to 0.2 opacity while stale results are waiting for a manual calculation.
    /// </summary>
    public double GraphOpacity
    {
        get
        {
            if (ShowCalculateButton)
            {
                return 0.2;
            }

            return 1;
        }
    }

    /// <summary>
    /// Broadcasts the change tagged NoImpact; this view model does not handle the message itself.
    /// </summary>
    private void RefreshValues()
    {
        CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>()
            .Send(new DataChangedMessage(DataChangedType.NoImpact));
    }

    /// <summary>
    /// After the base class takes the new context, both torsor lists are rebuilt from its model.
    /// </summary>
    public override void SetDatas(IScageFile context)
    {
        base.SetDatas(context);
        RefreshTorsorListUls();
        RefreshTorsorListSls();
    }

    /// <summary>
    /// Raises change notifications for every bound property, so the view rereads units, selections
    /// and diagrams.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(ShowCalculateButton));
        OnPropertyChanged(nameof(GraphOpacity));
        OnPropertyChanged(nameof(GraphReloadingVisibility));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(ForceUnit));
        OnPropertyChanged(nameof(TorqueUnit));

        OnPropertyChanged(nameof(SelectedResultLine));
        OnPropertyChanged(nameof(Results));

        OnPropertyChanged(nameof(SelectedResultSubLine));
        OnPropertyChanged(nameof(SubLines));

        OnPropertyChanged(nameof(SelectedUlsSituation));
        OnPropertyChanged(nameof(SelectedSlsSituation));

        OnPropertyChanged(nameof(SlsInteractionDiagram));

        OnPropertyChanged(nameof(UlsInteractionDiagram));

    }

    /// <summary>
    /// Disposes the selected line's sub-lines, every result line and every torsor row, and only
    /// then the cache itself.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        
        if (SubLines != null)
        {
            foreach (var resultLineSubDiagram in SubLines)
            {
                resultLineSubDiagram.Dispose();
            }
        }

        foreach (var resultLine in Results)
        {
            resultLine.Dispose();
        }

        foreach (var torsor in SlsTorsorList)
        {
            torsor.Dispose();
        }

        foreach (var torsor in UlsTorsorList)
        {
            torsor.Dispose();
        }
        
        _resultsCache.Dispose();
    }
}
