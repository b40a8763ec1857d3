/*
 * Lets the user edit the pile torsor table of the current case's circular preliminary design and
 * run its result search. Each row is a PilePreliminaryDesignTorsorViewModel that wraps one model
 * torsor, and TorsorList is rebuilt from the model list after edits, so the model list stays the
 * source of truth. Edits send a DataChangedMessage so that other parts of the app can react. An
 * Excel import reads torsors on a worker thread and replaces the model list. It then builds row
 * view models in batches, yielding to the UI so the progress bar can move. SetDatas, Update,
 * Refresh and ManagedDispose pass the same call on to the rows, SearchParameters and Results.
 */
using ViewModels.Messages;
using ViewModels.ObservableModels.CircularPreliminaryDesign;
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using Providers.DataFormater;
using Providers.Excel;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using UnitsNet;
using UnitsNet.Units;
using System.Collections.ObjectModel;
using Common;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using SydeNo.Logging;
using SydeNo.ViewModels;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Input;
using System.Linq;
using ViewModels.ViewModel.Shared;
using ViewModels.Helpers;
using SydeNo.Localisation;

// pour désactiver et réactiver le warning en linux
#nullable disable

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

public class PilePreliminaryDesignTabViewModel : UndoableDataVm<IScageFile>, IPilePreliminaryDesignTabViewModel
{
    public ObservableCollection<EnumSlsUls> CombinationList { get; } =
    [
        EnumSlsUls.Uls,
        EnumSlsUls.Sls
    ];

    public ObservableCollection<EnumSlsSituation> SlsSituationList { get; } =
    [
        EnumSlsSituation.Frequent,
        EnumSlsSituation.Permanent
    ];

    public ObservableCollection<EnumUlsSituation> UlsSituationList { get; } =
    [
        EnumUlsSituation.Transient,
        EnumUlsSituation.Accidental
    ];

    public RangeObservableCollection<IPilePreliminaryDesignTorsorViewModel> TorsorList { get; protected set; } = new();

    private readonly IExcelPreliminaryDesignTorsorProvider _excelTorsorProvider;

    [Unity.InjectionConstructor]
    public PilePreliminaryDesignTabViewModel(IScageFile context, IPilePreliminaryDesignSearchParametersViewModel searchParameters, IPilePreliminaryDesignResultViewModel results, 
        IExcelPreliminaryDesignTorsorProvider excelTorsorProvider)
        : base(context)
    {
        _excelTorsorProvider = excelTorsorProvider;
        SearchParameters = searchParameters;
        Results = results;
    }

    public IPilePreliminaryDesignSearchParametersViewModel SearchParameters { get; set; }
    public IPilePreliminaryDesignResultViewModel Results { get; set; }

    /// <summary>
    /// This is read again on every access, so after the current case changes it points to that
    /// case's design without any rebinding.
    /// </summary>
    private ICircularPreliminaryDesign Model => _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign;

    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    public string ForceUnit => KiloNewtonForceDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";

    public string TorqueUnit => KiloNewtonTorqueDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";

    /// <summary>
    /// True as soon as any torsor uses the ULS combination, so the view only shows shear columns
    /// when at least one row has one.
    /// </summary>
    public bool ShowVColumns => Model.CircularTorsorPreliminaryDesignItems.Any(x => x.Combination == EnumSlsUls.Uls);
    
    private bool _isImporting;
    public bool IsImporting
    {
        get => _isImporting;
        private set => SetProperty(ref _isImporting, value);
    }

    private double _importProgress;
    public double ImportProgress
    {
        get => _importProgress;
        private set => SetProperty(ref _importProgress, value);
    }
    
    private IAsyncRelayCommand _excelImportWizardCommand;
    /// <summary>
    /// The command is disabled while IsImporting is true. The import method raises
    /// NotifyCanExecuteChanged when it starts and again in finally, so the button state follows the
    /// flag.
    /// </summary>
    public ICommand ExcelImportWizardCommand => _excelImportWizardCommand ??= new AsyncRelayCommand(ImportTorsorsFromExcelAsync, () => !IsImporting);

    private async Task ImportTorsorsFromExcelAsync()
    {
        // 1) File selection
        var ofd = new Microsoft.Win32.OpenFileDialog
        {
            Filter = Resources.Strings.ExcelFiles + " (*.xls; *.xlsx) | *.xls; *.xlsx"
        };
        // A cancelled dialog returns before any state changes, so neither the progress bar nor the
        // command state is touched.
        if (ofd.ShowDialog() != true)
        {
            return;
        }
        string filePath = ofd.FileName;

        // 2) Import asynchronously
        IsImporting = true;
        ImportProgress = 0;
        _excelImportWizardCommand.NotifyCanExecuteChanged();
        try
        {
            // Progress<T> posts reports to the context it was created on, here the UI thread. The
            // reader's ratio of 0 to 1 therefore fills the bar from 0 to 60, and
            // RefreshTorsorListAsync fills the remaining 40.
            IProgress<double> readingProgress = new Progress<double>(ratio => ImportProgress = ExcelReadingProgressShare * ratio);

            List<ICircularTorsorPreliminaryDesign>? torsors = null;
            string? error = null;
            // The lambda assigns both the result and the out error from the worker thread. The
            // awaiting code reads them only after the task completes.
            await Task.Run(() => torsors = _excelTorsorProvider.ImportTorsors(filePath, out error, readingProgress));

            // On error, the return still runs the finally block, but it skips RefreshValues, so no
            // data-changed message is sent and the model is left as it was.
            if (!string.IsNullOrEmpty(error))
            {
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnErrorDialogMessage(error));
                return;
            }

            // 3) Replace the torsor list in the model
            Model.CircularTorsorPreliminaryDesignItems = torsors;

            // 4) Rebuild the observable torsor view models in batches
            await RefreshTorsorListAsync();
        }
        finally
        {
            // This runs on success, on error and on exception, so the bar resets to 0 and the
            // command is enabled again.
            IsImporting = false;
            ImportProgress = 0;
            _excelImportWizardCommand.NotifyCanExecuteChanged();
        }
        RefreshValues();
    }

    private ICommand _showExcelImportManual;
    public ICommand ShowExcelImportManual
    {
        get
        {
            return _showExcelImportManual ??= new RelayCommand(() =>
            {
                try
                {
                    ProcessHelper.OpenManual("circular_prelim_torsors_excel_import_description.html");
                }
                catch (Exception ex)
                {
                    ServiceLocator.Current.GetInstance<ILoggerService>().Error(ex.Message + ": " + ex.StackTrace);
                }
            });
        }
    }

    private ICommand _deleteAllCommand;
    public ICommand DeleteAllCommand
    {
        get
        {
            return _deleteAllCommand ??= new RelayCommand(() =>
            {
                // With an empty table, the confirmation dialog is not shown at all.
                if ( TorsorList.Count == 0) return;

                var result = System.Windows.MessageBox.Show(LocalizationProvider.Get("AskDeleteAllTorsors"), "Scage", MessageBoxButton.YesNo, MessageBoxImage.Information);
                if (result == MessageBoxResult.No) return;
                // The model list is cleared first and the rows are rebuilt from it. Only Yes
                // reaches this point.
                Model.CircularTorsorPreliminaryDesignItems.Clear();
                RefreshTorsorList();
                RefreshValues();
            });
        }
    }

    private ICommand _addLineCommand;

    public ICommand AddLineCommand
    {
        get
        {
            return _addLineCommand ??= new RelayCommand(() =>
            {
                var line = new CircularTorsorPreliminaryDesign();
                Model.CircularTorsorPreliminaryDesignItems.Add(line);
                
                RefreshTorsorList();
                RefreshValues();
            });
        }
    }

    public ICommand _removeLineCommand;

    public ICommand RemoveLineCommand
    {
        get
        {
            return _removeLineCommand ??= new RelayCommand<IPilePreliminaryDesignTorsorViewModel>(x =>
            {
                // The row's own model object is removed by reference, and then every row is
                // rebuilt.
                Model.CircularTorsorPreliminaryDesignItems.Remove( x.Torsor);
                
                RefreshTorsorList();
                RefreshValues();
            });
        }
    }

    public ICommand _duplicateLineCommand;
    public ICommand DuplicateLineCommand
    {
        get
        {
            return _duplicateLineCommand ??= new RelayCommand<IPilePreliminaryDesignTorsorViewModel>(DuplicateLine);
        }
    }
    
    private ICommand _sortTorsorsCommand;
    public ICommand SortTorsorsCommand
    {
        get
        {
            return _sortTorsorsCommand ??= new RelayCommand(() =>
            {
                SortTorsors();
            });
        }
    }

    /// <summary>
    /// Sort the torsors by pile name and combination, then refresh the torsor list
    /// </summary>
    private void SortTorsors()
    {
        // The model sorts its own list. The rows are then rebuilt from it, and Refresh raises the
        // TorsorList notification that RefreshTorsorList does not raise itself.
        Model.SortTorsors();
        RefreshTorsorList();
        Refresh();
    }

    public void ReloadResultsSync()
    {
        // This blocks the caller until Results.ReloadResults finishes on the thread pool.
        // ConfigureAwait(false) in ReloadResults means the wait does not need the caller's context
        // to be free.
        ReloadResults().Wait();
    }
    
    public async Task ReloadResults()
    {
        await Task.Run(Results.ReloadResults).ConfigureAwait(false);
    }

    public void WaitForResults()
    {
        Results.WaitForResults();
    }

    private void RefreshValues()
    {
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.PilePreliminaryDesign));
    }

    protected void DuplicateLine(IPilePreliminaryDesignTorsorViewModel line)
    {
        // The row index is reused as the model index. This holds because TorsorList is always
        // built from the model list in the same order.
        int index = TorsorList.IndexOf(line);

        if (index == -1)
        {
            return;
        }

        // The clone is inserted straight after the original in both lists, so the two stay aligned
        // without a full rebuild.
        ICircularTorsorPreliminaryDesign lineCopy = line.Torsor.GetClone();
        PilePreliminaryDesignTorsorViewModel lineVm = new PilePreliminaryDesignTorsorViewModel(_context, lineCopy)
        {
            UndoRootValue = UndoRootValue
        };
        lineVm.ConnectMessaging();

        TorsorList.Insert(index + 1, lineVm);
        Model.CircularTorsorPreliminaryDesignItems.Insert(index + 1, lineCopy);
        OnPropertyChanged(nameof(TorsorList));
        // Update is run on the whole tab, which includes every row, SearchParameters and Results,
        // after the insert.
        Update();
        RefreshValues();
    }

    private IPilePreliminaryDesignTorsorViewModel CreateTorsorViewModel(ICircularTorsorPreliminaryDesign torsor)
    {
        // The row shares the tab's undo root, so its edits go on the same undo stack as the tab.
        var result = new PilePreliminaryDesignTorsorViewModel(_context, torsor) { UndoRootValue = UndoRootValue };
        result.Refresh();
        return result;
    }

    private void RefreshTorsorList()
    {
        // A new collection instance is assigned instead of clearing the old one. The auto-property
        // setter raises no notification.
        TorsorList = new RangeObservableCollection<IPilePreliminaryDesignTorsorViewModel>();
        TorsorList.AddRange(Model.CircularTorsorPreliminaryDesignItems.Select(CreateTorsorViewModel));
    }

    // Fill progress bar continuously
    private const double ExcelReadingProgressShare = 60;
    /// <summary>
    /// The number of row view models built between UI yields. For example, with 1000 torsors the
    /// bar is set after rows 200, 400, and so on: 60 + 40·200/1000 = 68, then 76, up to 92. It ends
    /// at 100 after the loop.
    /// </summary>
    private const int TorsorViewModelBatchSize = 200;

    private async Task RefreshTorsorListAsync()
    {
        var torsors = Model.CircularTorsorPreliminaryDesignItems;
        var torsorVms = new List<IPilePreliminaryDesignTorsorViewModel>(torsors.Count);
        for (int index = 0; index < torsors.Count; index++)
        {
            torsorVms.Add(CreateTorsorViewModel(torsors[index]));

            if ((index + 1) % TorsorViewModelBatchSize == 0)
            {
                ImportProgress = ExcelReadingProgressShare + (40d * (index + 1) / torsors.Count);
                await YieldToUiAsync();
            }
        }
        // The rows are published in one AddRange only after all of them are built, so the view
        // never shows a half-built list.
        TorsorList = new RangeObservableCollection<IPilePreliminaryDesignTorsorViewModel>();
        TorsorList.AddRange(torsorVms);
        OnPropertyChanged(nameof(TorsorList));
        ImportProgress = 100;
    }

    private static async Task YieldToUiAsync()
    {
        var dispatcher = System.Windows.Application.Current?.Dispatcher;
        // With no application dispatcher, or when called off its thread, there is nothing to yield
        // to, and the loop simply continues.
        if (dispatcher is null || !dispatcher.CheckAccess())
        {
            return;
        }
        // Yielding at Background priority lets pending higher-priority dispatcher work, such as
        // rendering the progress bar, run before the next batch.
        await System.Windows.Threading.Dispatcher.Yield(System.Windows.Threading.DispatcherPriority.Background);
    }

    public override void SetDatas(IScageFile context)
    {
        // The base call runs first, then the rows are rebuilt from the new context's model before
        // the child view models get the same context.
        base.SetDatas(context);
        // As far as time is not consumming, refreshing the view models each time is safer
        RefreshTorsorList();
        SearchParameters.SetDatas(context);
        Results.SetDatas(context);
    }

    public override void Update()
    {
        base.Update();

        foreach (IPilePreliminaryDesignTorsorViewModel? item in TorsorList)
        {
            item.Update();
        }
        SearchParameters.Update();
        Results.Update();
    }

    public override void Refresh()
    {
        base.Refresh();
        foreach (IPilePreliminaryDesignTorsorViewModel item in TorsorList)
        {
            item.Refresh();
        }
        SearchParameters.Refresh();
        Results.Refresh();
        
        OnPropertyChanged(nameof(TorsorList));
        // The derived properties are raised here because the model and the unit system may have
        // changed under them.
        OnPropertyChanged(nameof(ShowVColumns));
        OnPropertyChanged(nameof(ForceUnit));
        OnPropertyChanged(nameof(TorqueUnit));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        foreach (IPilePreliminaryDesignTorsorViewModel? item in TorsorList)
        {
            item.Dispose();
        }
        Results.Dispose();
        SearchParameters.Dispose();
    }
}
