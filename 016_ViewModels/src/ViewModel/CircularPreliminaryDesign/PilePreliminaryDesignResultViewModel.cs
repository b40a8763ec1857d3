/*
 * Shows the pile preliminary design results as a synthesis table with one row per pile, plus ULS
 * and SLS interaction diagrams for the selected row. ShowResults rebuilds the rows from the
 * current project's analysis results into a keyed cache, and a binding pushes them into
 * SynthesisTable. It then restores the selected row and picks valid situations for it. Each change
 * of row or situation recomputes both diagrams in a background task, which the synchronous helpers
 * can wait on. Refresh raises change notifications for every derived property, because none of
 * them notify on their own.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DynamicData;
using DynamicData.Binding;
using Microsoft.Win32;
using Providers.Excel;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SydeNo.Localisation;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using ViewModels.Messages;
using UnitsNet;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared;
using ViewModels.Shared;
using Providers.DataFormater;
using System.Diagnostics;
using SydeNo.GraphWithTable.ViewModel;

namespace ViewModels.ViewModel.CircularPreliminaryDesign
{
    public class PilePreliminaryDesignResultViewModel : UndoableDataVm<IScageFile>, IPilePreliminaryDesignResultViewModel
    {
        /// <summary>
        /// Writes the synthesis rows to the file chosen by the export command.
        /// </summary>
        public IExcelPreliminaryDesignSynthesisTableProvider _excelExportProvider;
        private ICommand _exportSynthesisToExcelCommand;
        /// <summary>
        /// Rows are keyed by PileName, so AddOrUpdate with a pile name already present replaces the
        /// earlier row: two results for "P1" leave one "P1" row.
        /// </summary>
        private readonly ISourceCache<IPilePreliminaryDesignSynthesisLineViewModel, string> _synthesisTableSource = new SourceCache<IPilePreliminaryDesignSynthesisLineViewModel, string>(x => x.PileName);

        /// <summary>
        /// Receives the cache's changes through the binding set up in the constructor; it is not
        /// edited directly.
        /// </summary>
        public ObservableCollectionExtended<IPilePreliminaryDesignSynthesisLineViewModel> SynthesisTable { get; } = new ObservableCollectionExtended<IPilePreliminaryDesignSynthesisLineViewModel>();

        private IPilePreliminaryDesignSynthesisLineViewModel _selectedResultLine;
        /// <summary>
        /// The SLS choices stay fixed, while the ULS list is replaced by RefreshSituationsChoice to
        /// hold only the situations the selected line has results for.
        /// </summary>
        public ObservableCollection<EnumSlsSituation> SlsSituationList { get; } = new ObservableCollection<EnumSlsSituation> { EnumSlsSituation.Frequent, EnumSlsSituation.Permanent };
        public ObservableCollection<EnumUlsSituation> UlsSituationList { get; private set; } = new ObservableCollection<EnumUlsSituation> { EnumUlsSituation.Transient, EnumUlsSituation.Accidental, EnumUlsSituation.Seismic };
        private EnumSlsSituation _selectedSlsSituation;
        private EnumUlsSituation _selectedUlsSituation;
        /// <summary>
        /// Holds only the most recently started diagram reload; it starts as a completed task so
        /// waiting before any reload returns at once.
        /// </summary>
        private Task _pendingInteractionDiagramsReload = Task.CompletedTask;

        public PilePreliminaryDesignResultViewModel(IScageFile context,
            IExcelPreliminaryDesignSynthesisTableProvider excelExportProvider,
            IGraphWithTableViewModel ulsInteractionDiagram,
            IGraphWithTableViewModel slsInteractionDiagram) : base(context)
        {
            GraphReloadingVisibility = Visibility.Hidden;
            UlsInteractionDiagram = ulsInteractionDiagram;
            SlsInteractionDiagram = slsInteractionDiagram;
            // The diagrams plot (N, Mres) pairs, so tooltip X values are labelled as N and Y
            // values as M.
            UlsInteractionDiagram.GraphXTooltipDataLabel = "N:";
            UlsInteractionDiagram.GraphYTooltipDataLabel = "M:";
            SlsInteractionDiagram.GraphXTooltipDataLabel = "N:";
            SlsInteractionDiagram.GraphYTooltipDataLabel = "M:";
            _excelExportProvider = excelExportProvider;

            // Operate DynamicData changes on the UI thread (when there is one)
            // so the bound collection is updated from the UI thread
            // and the bindings are not broken.
            IObservable<IChangeSet<IPilePreliminaryDesignSynthesisLineViewModel, string>> synthesisSource =
                _synthesisTableSource.Connect();

            // Without a synchronization context, for example when built off the UI thread, changes
            // are applied on whichever thread edits the cache.
            if (SynchronizationContext.Current != null)
            {
                synthesisSource = synthesisSource.ObserveOn(SynchronizationContext.Current);
            }

            // DisposeMany disposes rows as they leave the cache, and registering the subscription
            // in the base class's group ties its lifetime to this view model.
            _disposableGroup.Register(synthesisSource
                .Bind(SynthesisTable)
                .DisposeMany()
                .Subscribe());
        }

        public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;
        /// <summary>
        /// The unit labels follow the project's unit system, and a missing unit becomes an empty
        /// string rather than null.
        /// </summary>
        public string LengthUnit => MeterLengthDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";
        public string AreaUnit => SquareCentimeterAreaDataFormater.GetUnit(_context.ProjectInfos.UnitSystem) ?? "";
        public string AreaPerLengthUnit => DataFormatToStringConverter.Convert(Providers.DataFormater.EnumDataFormat.SquareCentimeterAreaPerMeter, _context.ProjectInfos.UnitSystem);

        public ICommand ExportSynthesisToExcelCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                if (_exportSynthesisToExcelCommand == null)
                {
                    _exportSynthesisToExcelCommand = new RelayCommand(() =>
                    {
                        var analysisResults = _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign?.PilePreliminaryDesignResults?.PileAnalysisResultItems;
                        // Exporting is refused while the results are missing or out of date
                        // (HasChanged), so the file never holds results that differ from the
                        // current inputs.
                        if (analysisResults == null || HasChanged)
                        {
                            MessageBox.Show(LocalizationProvider.Get(@"PleaseReloadResult"), "Scage", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        // The filter is labelled as Excel files but lists only *.csv.
                        var saveFileDialog = new SaveFileDialog
                        {
                            Filter = $@"{Resources.Strings.ExcelFiles} (*.csv)|*.csv"
                        };
                        if (saveFileDialog.ShowDialog() == true)
                        {
                            _excelExportProvider.Export(saveFileDialog.FileName, analysisResults, _context.ProjectInfos.UnitSystem);
                        }
                    });
                }

                return _exportSynthesisToExcelCommand;
            }
        }

        /// <summary>
        /// Both values are computed from the cache's rows: with 2 of 5 rows lacking a solution, the
        /// flag is true and the count 2 is formatted into the localized message.
        /// </summary>
        public bool ShowNoSolutionPileDetails => _synthesisTableSource.Items.Any(x => !x.IsThereASolution);
        public string NoSolutionPileDetailsText => $"{string.Format(LocalizationProvider.Get(@"NoSolutionFoundReviewParameters"), _synthesisTableSource.Items.Count(x => !x.IsThereASolution))}";

        public IPilePreliminaryDesignSynthesisLineViewModel SelectedResultLine
        {
            get => _selectedResultLine;
            set
            {
                // A null selection from the view is ignored, so the previous row stays selected.
                if (value == null)
                {
                    return;
                }

                // StackUndo records the change for undo and returns the value to store.
                _selectedResultLine = StackUndo(value, _selectedResultLine, nameof(SelectedResultLine));
                // Situations must be chosen before the reload starts, because the reload reads
                // them to pick which diagrams and torsors to plot.
                RefreshSituationsChoice();
                StartInteractionDiagramsReload();
                Refresh();
            }
        }

        /// <summary>
        /// Test-friendly synchronous selection: sets the result line and the required
        /// ULS/SLS situations and waits until the interaction diagrams are fully recalculated.
        /// </summary>
        public void SelectResultLineSync(IPilePreliminaryDesignSynthesisLineViewModel line, int ulsSituationIndex = 0, int slsSituationIndex = 0)
        {
            if (line == null)
            {
                return;
            }

            // Finishes any reload already running, so it cannot overwrite the diagrams computed
            // below.
            WaitPendingInteractionDiagramsReload();

            //compute situation lists directly (without starting a background job)
            _selectedResultLine = line;
            RefreshSituationsChoice();

            // An index of 0 or one out of range keeps the first available ULS situation chosen by
            // RefreshSituationsChoice.
            if (ulsSituationIndex > 0 && ulsSituationIndex < UlsSituationList.Count)
                _selectedUlsSituation = UlsSituationList[ulsSituationIndex];
            // The SLS index is used only when both SLS result sets exist; otherwise
            // RefreshSituationsChoice has already picked the only situation possible.
            if (SeveralSlsSituation)
                _selectedSlsSituation = slsSituationIndex > 0 && slsSituationIndex < SlsSituationList.Count
                    ? SlsSituationList[slsSituationIndex] : SlsSituationList[0];

            // Diagrams are computed in the background while the calling thread blocks until both are done.
            Task.Run(() => ReloadInteractionDiagramsAsync()).GetAwaiter().GetResult();
            // Unlike WaitPendingInteractionDiagramsReload, any diagram failure here is rethrown to
            // the caller before Refresh runs.
            Refresh();
        }

        public string PileDiameter => _selectedResultLine?.Diameter;
        public string PileLongitudinalSteelSection => _selectedResultLine?.LongitudinalSteelSection;
        public string PileLongitudinalSteelRatio => _selectedResultLine?.LongitudinalSteelRatio;
        public string PileTransversalSteelSection => _selectedResultLine?.TransversalSteelSection;
        protected IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;
        /// <summary>
        /// True only when a results object exists and the project flags the inputs as changed since
        /// those results were computed.
        /// </summary>
        protected bool HasChanged => Project.CircularPreliminaryDesign.PilePreliminaryDesignResults != null && this.Project.CircularPreliminaryDesign.PilePreliminaryDesignHasChanged;
        /// <summary>
        /// Builds the localization key from the enum name and value, for example
        /// "EnumSlsSituation_Frequent".
        /// </summary>
        public string SelectedSlsSituationName => LocalizationProvider.Get($@"{nameof(EnumSlsSituation)}_{_selectedSlsSituation}");

        public EnumSlsSituation SelectedSlsSituation
        {
            get => _selectedSlsSituation;
            set
            {
                // StackEnumUndo records the change for undo; the diagrams are then recomputed for
                // the new situation.
                _selectedSlsSituation = StackEnumUndo(value, _selectedSlsSituation, nameof(SelectedSlsSituation));
                StartInteractionDiagramsReload();
                Refresh();
            }
        }

        /// <summary>
        /// A choice is offered only when the line has both frequent and quasi-permanent torsors,
        /// while the diagram is shown when either one exists.
        /// </summary>
        public bool SeveralSlsSituation => _selectedResultLine?.Line != null && _selectedResultLine.Line.SlsFrequentResultantTorsorItems.Count > 0 && _selectedResultLine.Line.SlsQuasiPermanentResultantTorsorItems.Count > 0;
        public bool ShowSlsInteractionDiagram => _selectedResultLine?.Line != null && (_selectedResultLine.Line.SlsFrequentResultantTorsorItems.Count > 0 || _selectedResultLine.Line.SlsQuasiPermanentResultantTorsorItems.Count > 0);
        public string SelectedUlsSituationName => LocalizationProvider.Get($@"{nameof(EnumUlsSituation)}_{_selectedUlsSituation}");

        public EnumUlsSituation SelectedUlsSituation
        {
            get => _selectedUlsSituation;
            set
            {
                _selectedUlsSituation = StackEnumUndo(value, _selectedUlsSituation, nameof(SelectedUlsSituation));
                StartInteractionDiagramsReload();
                Refresh();
            }
        }

        /// <summary>
        /// The ULS selector appears only when RefreshSituationsChoice found results for more than
        /// one ULS situation.
        /// </summary>
        public bool SeveralUlsSituation => _selectedResultLine?.Line != null && this.UlsSituationList.Count > 1;
        public bool ShowUlsInteractionDiagram => _selectedResultLine?.Line != null && (_selectedResultLine.Line.UlsPersistentResultantTorsorItems.Count > 0 || _selectedResultLine.Line.UlsAccidentalResultantTorsorItems.Count > 0 || _selectedResultLine.Line.UlsSeismicResultantTorsorItems.Count > 0);
        public IGraphWithTableViewModel UlsInteractionDiagram { get; set; }
        public IGraphWithTableViewModel SlsInteractionDiagram { get; set; }

        private ICommand _calculateCommand;

        public ICommand CalculateCommand
        {
            get
            {
                if (_calculateCommand == null)
                {
                    _calculateCommand = new RelayCommand(CalculateCommandExecute);
                }

                return _calculateCommand;
            }
        }

        private void CalculateCommandExecute()
        {
            // The calculation is only requested through the messenger; this view model sees the
            // outcome when ShowResults runs again.
            var iMessenger = ServiceLocator.Current.GetInstance<IMessenger>();
            iMessenger.Send(new LaunchCalculationMessage(CalculationType.Module1));
        }

        public void ShowResults()
        {
            // Stale results are not shown; the overlay is hidden so the view can present the
            // calculate prompt instead.
            if (HasChanged)
            {
                GraphReloadingVisibility = Visibility.Collapsed;
                OnPropertyChanged(nameof(GraphReloadingVisibility));
                return;
            }

            var analysisResults = _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign?.PilePreliminaryDesignResults?.PileAnalysisResultItems;
            if (analysisResults == null || analysisResults.Count == 0)
            {
                GraphReloadingVisibility = Visibility.Collapsed;
                // Marking the design as changed asks for a new calculation, but HasChanged also
                // needs a non-null results object, so the calculate button depends on one
                // existing.
                this.Project.CircularPreliminaryDesign.PilePreliminaryDesignHasChanged = true;
                OnPropertyChanged(nameof(GraphReloadingVisibility));
                return;
            }

            // Times the rebuild for the log line written at the end.
            var sw = Stopwatch.StartNew();

            // Keep selected result line after refresh (if possible)
            var currentSelectedPileName = _selectedResultLine?.PileName;

            // First, dispose old view models (they hold resources/events)
            foreach (var item in _synthesisTableSource.Items)
            {
                item.Dispose();
            }

            // The cache is emptied before the new rows are added, so piles missing from the new
            // results do not remain in the table.
            _synthesisTableSource.Edit(update =>
            {
                update.Clear();
            });

            foreach (var line in analysisResults)
            {
                // Each analysis result item gets a new row view model; AddOrUpdate keys it by pile
                // name.
                var vm = new PilePreliminaryDesignSynthesisLineViewModel(_context, line);
                _synthesisTableSource.AddOrUpdate(vm);
            }

            var items = new List<IPilePreliminaryDesignSynthesisLineViewModel>();
            // Takes a snapshot list of the cache's rows and picks the selection from that list.
            lock (_synthesisTableSource)
            {
                items = _synthesisTableSource.Items.ToList();
            }

            // Restore selection if possible, otherwise select first item
            if (!string.IsNullOrEmpty(currentSelectedPileName)
                && items.Any(x => x.PileName == currentSelectedPileName))
            {
                // Example: if "P3" was selected and the new results still contain "P3", its new
                // row is selected; otherwise the first row of the snapshot is used. Setting the
                // field directly records no undo entry.
                _selectedResultLine = items.FirstOrDefault(x => x.PileName == currentSelectedPileName);
            }
            else if (items.Count > 0)
            {
                _selectedResultLine = items[0];
            }

            // Ensure correct ULS/SLS situations for selected line and start loading the interaction diagrams in background
            RefreshSituationsChoice();
            // The diagrams load in the background while the table is already shown.
            StartInteractionDiagramsReload();

            // Results cache loaded => hide the reloading overlay.
            GraphReloadingVisibility = Visibility.Collapsed;
            ServiceLocator.Current.GetInstance<ILoggerService>().Info($"Preliminary design results refreshed in {sw.ElapsedMilliseconds} ms");
            // Refresh pushes the new rows, selection, situations and unit labels to the view.
            Refresh();
        }

        private void RefreshSituationsChoice()
        {
            // Avoid crashes when there is no selected line yet.
            if (_selectedResultLine == null)
            {
                // With no line selected, the ULS choice falls back to the first entry of the
                // current list and no other situation is changed.
                _selectedUlsSituation = UlsSituationList.FirstOrDefault();
                if (_selectedResultLine == null)
                {
                    return;
                }
            }

            // Only one SLS case is forced: with no quasi-permanent torsors Frequent is used, with
            // only those torsors Permanent is used, and with both present the earlier choice is
            // kept. With neither present, Frequent is used.
            if (_selectedResultLine.Line.SlsQuasiPermanentResultantTorsorItems.Count == 0)
            {
                _selectedSlsSituation = EnumSlsSituation.Frequent;
            }
            else if (_selectedResultLine.Line.SlsFrequentResultantTorsorItems.Count == 0)
            {
                _selectedSlsSituation = EnumSlsSituation.Permanent;
            }

            // A new list is built, rather than the current one being cleared, and Refresh
            // announces the new instance. It is filled in Transient, Accidental, Seismic order,
            // and the first entry becomes the selection.
            UlsSituationList = new ObservableCollection<EnumUlsSituation>();
            if (_selectedResultLine.Line.UlsPersistentResultantTorsorItems.Count != 0)
            {
                UlsSituationList.Add(EnumUlsSituation.Transient);
            }

            if (_selectedResultLine.Line.UlsAccidentalResultantTorsorItems.Count != 0)
            {
                UlsSituationList.Add(EnumUlsSituation.Accidental);
            }

            if (_selectedResultLine.Line.UlsSeismicResultantTorsorItems.Count != 0)
            {
                UlsSituationList.Add(EnumUlsSituation.Seismic);
            }

            _selectedUlsSituation = UlsSituationList.FirstOrDefault();
        }

        private void StartInteractionDiagramsReload()
        {
            // Do not block UI thread.
            _pendingInteractionDiagramsReload = Task.Run(async () =>
            {
                await ReloadInteractionDiagramsAsync();
            });
        }

        private void WaitPendingInteractionDiagramsReload()
        {
            try
            {
                // Blocks until the latest reload ends, and logs a failure instead of rethrowing
                // it.
                _pendingInteractionDiagramsReload.GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILoggerService>().Error($"Interaction diagrams reload failed: {e.Message}: {e.StackTrace}");
            }
        }

        private async Task ReloadInteractionDiagramsAsync()
        {
            // The selected line and situations are read when the task runs, not when it was
            // started.
            var resDiagram = _selectedResultLine?.Line;
            if (resDiagram == null)
            {
                return;
            }

            var helperUls = new InteractionDiagramChartHelper<ICircularPreliminaryDesignPileAnalysisResults>(_context.ProjectInfos);
            // Each situation pairs its own interaction diagram with its torsors, turned into (N,
            // Mres) pairs. The ULS else branch covers Seismic and any other value.
            if (_selectedUlsSituation == EnumUlsSituation.Transient)
            {
                helperUls.GetPositiveInteractionDiagram = x => x.UlsTransientInteractionDiagram;
                helperUls.GetEquivalentTorsor = x => x.UlsPersistentResultantTorsorItems
                    .Select(y => new Tuple<Force, Torque>(y.N, y.Mres))
                    .ToList();
            }
            else if (_selectedUlsSituation == EnumUlsSituation.Accidental)
            {
                helperUls.GetPositiveInteractionDiagram = x => x.UlsAccidentalInteractionDiagram;
                helperUls.GetEquivalentTorsor = x => x.UlsAccidentalResultantTorsorItems
                    .Select(y => new Tuple<Force, Torque>(y.N, y.Mres))
                    .ToList();
            }
            else
            {
                helperUls.GetPositiveInteractionDiagram = x => x.UlsSeismicInteractionDiagram;
                helperUls.GetEquivalentTorsor = x => x.UlsSeismicResultantTorsorItems
                    .Select(y => new Tuple<Force, Torque>(y.N, y.Mres))
                    .ToList();
            }

            var helperSls = new InteractionDiagramChartHelper<ICircularPreliminaryDesignPileAnalysisResults>(_context.ProjectInfos);
            // The SLS else branch uses the quasi-permanent diagram and torsors, which matches the
            // Permanent choice.
            if (_selectedSlsSituation == EnumSlsSituation.Frequent)
            {
                helperSls.GetPositiveInteractionDiagram = x => x.SlsFrequentInteractionDiagram;
                helperSls.GetEquivalentTorsor = x => x.SlsFrequentResultantTorsorItems
                    .Select(y => new Tuple<Force, Torque>(y.N, y.Mres))
                    .ToList();
            }
            else
            {
                helperSls.GetPositiveInteractionDiagram = x => x.SlsQuasiPermanentInteractionDiagram;
                helperSls.GetEquivalentTorsor = x => x.SlsQuasiPermanentResultantTorsorItems
                    .Select(y => new Tuple<Force, Torque>(y.N, y.Mres))
                    .ToList();
            }

            // The ULS diagram is updated first and the SLS diagram only after it finishes.
            await Task.Run(() => helperUls.UpdateInteractionDiagramAsync(UlsInteractionDiagram, resDiagram));
            await Task.Run(() => helperSls.UpdateInteractionDiagramAsync(SlsInteractionDiagram, resDiagram));
        }

        public void WaitForResults()
        {
            // Shows the reloading overlay until ShowResults hides it.
            GraphReloadingVisibility = Visibility.Visible;
            OnPropertyChanged(nameof(GraphReloadingVisibility));
        }

        public void ReloadResultsSync()
        {
            // Waits for the table rebuild and then for the diagram reload it started. Wait wraps
            // any rebuild failure in an AggregateException.
            Task.Run(() => ReloadResults()).Wait();
            WaitPendingInteractionDiagramsReload();
        }

        public async Task ReloadResults()
        {
            // ShowResults runs on a worker thread, and table changes reach the UI through the
            // synchronization context captured in the constructor.
            await Task.Run(() => ShowResults());

            // Both values depend on HasChanged, which ShowResults may have set.
            OnPropertyChanged(nameof(ShowCalculateButton));
            OnPropertyChanged(nameof(GraphOpacity));
        }

        private Visibility _graphReloadingVisibility;

        public Visibility GraphReloadingVisibility
        {
            get => _graphReloadingVisibility;
            set => SetProperty(ref _graphReloadingVisibility, value);
        }

        public virtual bool ShowCalculateButton
        {
            get
            {
                // When the options calculate automatically, the button is never shown; otherwise
                // it is shown only while the results are out of date.
                if (ServiceLocator.Current.GetInstance<IOptionFile>().CalculateAutomatically)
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
        /// Dims the graphs to 0.2 opacity while they show results that differ from the current
        /// inputs.
        /// </summary>
        public double GraphOpacity => ShowCalculateButton ? 0.2 : 1.0;

        public override void Refresh()
        {
            // Every listed property is computed on read, so each needs an explicit notification to
            // update its bindings.
            base.Refresh();

            OnPropertyChanged(nameof(ShowCalculateButton));
            OnPropertyChanged(nameof(GraphOpacity));
            OnPropertyChanged(nameof(GraphReloadingVisibility));

            OnPropertyChanged(nameof(LengthUnit));
            OnPropertyChanged(nameof(AreaUnit));
            OnPropertyChanged(nameof(SelectedResultLine));
            OnPropertyChanged(nameof(SynthesisTable));
            OnPropertyChanged(nameof(ShowNoSolutionPileDetails));
            OnPropertyChanged(nameof(NoSolutionPileDetailsText));
            OnPropertyChanged(nameof(PileDiameter));
            OnPropertyChanged(nameof(PileLongitudinalSteelSection));
            OnPropertyChanged(nameof(PileLongitudinalSteelRatio));
            OnPropertyChanged(nameof(PileTransversalSteelSection));
            OnPropertyChanged(nameof(UlsSituationList));
            OnPropertyChanged(nameof(SeveralUlsSituation));
            OnPropertyChanged(nameof(SelectedUlsSituation));
            OnPropertyChanged(nameof(SelectedUlsSituationName));
            OnPropertyChanged(nameof(ShowUlsInteractionDiagram));
            OnPropertyChanged(nameof(SeveralSlsSituation));
            OnPropertyChanged(nameof(SelectedSlsSituation));
            OnPropertyChanged(nameof(SelectedSlsSituationName));
            OnPropertyChanged(nameof(ShowSlsInteractionDiagram));

            // Re-announces the diagram view models so bindings pick up the content updated by the
            // background reload.
            OnPropertyChanged(nameof(SlsInteractionDiagram));
            OnPropertyChanged(nameof(UlsInteractionDiagram));
        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();

            // Disposes the rows still in the cache, then the cache itself.
            foreach (var item in _synthesisTableSource.Items)
            {
                item.Dispose();
            }
            _synthesisTableSource.Dispose();
        }
    }
}
