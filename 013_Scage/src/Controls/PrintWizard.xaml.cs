/*
 * Hosts a print preview that rebuilds an XPS document in the background whenever the bound print
 * view model reports a change or the control's visibility changes, and prints that preview on
 * request. On load, a polling loop starts on the thread pool and waits for a quiet period after
 * the last change before it generates a temporary XPS file. To do so, a MainPrint flow document is
 * built on the UI thread, filled by one printer per selected case, paginated after each case, and
 * written through a page wrapper. The file is then opened on the UI thread and shown in the
 * preview viewer. One cancellation token, cancelled on unload, stops the loop and any generation
 * in progress, while the progress and enabled properties drive the UI state throughout.
 */
using Common;
using ScageBusinessLibrary.CalcParameters;
using Scage.Printing;
using Scage.Printing.Printers;
using Scage.Printing.Sections;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using SydeNo.Licence;
using SydeNo.Logging;
using SydeNo.Services;
using SydeNo.Threading;
using ViewModels.ViewModel.Print;
using Locator = CommonServiceLocator;

namespace Scage.Controls
{
    /// <summary>
    /// Wizard d'impression
    /// </summary>
    public partial class PrintWizard : UserControl
    {
        /// <summary>
        /// These dependency properties let XAML bind to the progress value, the progress bar
        /// visibility, the waiting state and whether the inputs are enabled.
        /// </summary>
        public static readonly DependencyProperty CurrentProgressProperty = DependencyProperty.Register("CurrentProgress", typeof(int), typeof(PrintWizard), new PropertyMetadata(0));
        public static readonly DependencyProperty ProgressVisibilityProperty = DependencyProperty.Register("ProgressVisibility", typeof(Visibility), typeof(PrintWizard), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty IsWaitingProperty = DependencyProperty.Register("IsWaiting", typeof(bool), typeof(PrintWizard), new PropertyMetadata(false));
        public static readonly DependencyProperty IsEnabledIhmProperty = DependencyProperty.Register("IsEnabledIhm", typeof(bool), typeof(PrintWizard), new PropertyMetadata(false));
        /// <summary>
        /// Restarted on every data change and after every generation, so its elapsed time is the
        /// quiet period that the polling loop compares to 3000 ms.
        /// </summary>
        private readonly Stopwatch _printReloadTimer = new Stopwatch();
        /// <summary>
        /// Context of the constructing (UI) thread; printer progress callbacks post progress
        /// updates through it from the background generation thread.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext;
        private readonly ITempFileService _tempFileService;
        /// <summary>
        /// One source is shared by the polling loop, every preview generation and the dispatcher
        /// calls they make; it is cancelled and disposed only on unload.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// XPS package currently shown in the preview; it stays open while displayed and is closed
        /// before a new one is opened, or on unload.
        /// </summary>
        private XpsDocument? _previewXpsDocument;
        /// <summary>
        /// Set once the control has loaded; generation is skipped until then.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Set by the view model's change callback and cleared by the polling loop just before it
        /// regenerates.
        /// </summary>
        private bool _hasChanged;
        /// <summary>
        /// Starts true so the polling loop builds the first preview at once, without waiting for a
        /// change or the 3000 ms delay.
        /// </summary>
        private bool _forceReload = true;

        public PrintWizard()
        {
            this.InitializeComponent();
            // Going through the property setter also sets IsWaiting to true.
            this.ProgressVisibility = Visibility.Hidden;
            _synchronizationContext = SynchronizationContext.Current!;
            _tempFileService = Locator.ServiceLocator.Current.GetInstance<ITempFileService>();
            _cancellationTokenSource = new CancellationTokenSource();
            this.Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Gestionnaire pour la fermeture du contrôle
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Cancelling first stops the polling loop and any running generation before the view
            // model and the preview document they use are disposed; the source itself is disposed
            // last, once nothing here needs its token.
            _cancellationTokenSource?.Cancel();
            this.Unloaded -= OnUnloaded;
            this.Loaded -= UserControl_Loaded;
            this.IsVisibleChanged -= UserControl_IsVisibleChanged;
            // The view model is disposed only if it implements IDisposable.
            if (this.DataContext is IDisposable disposableViewModel)
            {
                disposableViewModel.Dispose();
            }
            DisposePreviewDocument();
            _cancellationTokenSource?.Dispose();
        }

        /// <summary>
        /// Dispose le document d'aperçu XPS s'il existe
        /// </summary>
        private void DisposePreviewDocument()
        {
            try
            {
                // Close releases the package opened for the preview; errors are only logged at
                // info level, so unloading never fails because of them.
                _previewXpsDocument?.Close();
            }
            catch (Exception ex)
            {
                Locator.ServiceLocator.Current
                    .GetInstance<ILoggerService>()
                    .Info($"Erreur lors de la libération du document d'aperçu XPS: {ex.Message}");
            }
            finally
            {
                // Clearing the field in finally makes repeated calls harmless, even when Close
                // threw.
                _previewXpsDocument = null;
            }
        }

        public int CurrentProgress
        {
            get => (int)GetValue(CurrentProgressProperty);
            set => SetValue(CurrentProgressProperty, value);
        }

        public Visibility ProgressVisibility
        {
            get => (Visibility)GetValue(ProgressVisibilityProperty);
            set
            {
                this.SetValue(ProgressVisibilityProperty, value);
                // IsWaiting is always the inverse of visible progress: Visible gives false, while
                // Hidden or Collapsed give true.
                if (value == Visibility.Visible)
                    this.IsWaiting = false;
                else
                    this.IsWaiting = true;
            }
        }

        public bool IsWaiting
        {
            get => (bool)GetValue(IsWaitingProperty);
            set => SetValue(IsWaitingProperty, value);
        }

        public bool IsEnabledIhm
        {
            get => (bool)GetValue(IsEnabledIhmProperty);
            set => SetValue(IsEnabledIhmProperty, value);
        }

        /// <summary>
        /// Prints the document already shown in the preview through the system print dialog, so the
        /// output is the last generated XPS and nothing is rebuilt; nothing happens if the dialog
        /// is cancelled.
        /// </summary>
        private void CommandBinding_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            bool? r = printDialog.ShowDialog();
            if (r == true)
            {
                printDialog.PrintDocument(this.PreviewD.Document.DocumentPaginator, "ScagePrint");
            }
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Printing is allowed unless a print view model is bound and reports EnablePrint
            // false; with no such view model the command stays enabled. Setting Handled stops the
            // query from routing further.
            var viewmodel = this.DataContext as IPrintWizardViewModel;
            if (viewmodel is not null && !viewmodel.EnablePrint)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Génère un document d'impression XPS dans un thread d'arrière-plan
        /// </summary>
        private void GeneratePrintDocument(IPrintWizardViewModel printWizard, string fileName, CancellationToken cancellationToken)
        {
            // Runs on a thread-pool thread started by GeneratePreviewAsync, so every access to WPF
            // objects goes through the dispatcher. The directory check, the control-creation check
            // and the catch blocks all hide progress and re-enable the inputs, while success
            // queues UpdatePreviewControl, which does the same after loading the file.
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Vérifier l'accès au fichier et au répertoire
                string directory = Path.GetDirectoryName(fileName)!;
                // An unwritable temp directory ends the run before any file is created, and no
                // preview update is queued.
                if (!_tempFileService.IsDirectoryWritable(directory))
                {
                    Locator.ServiceLocator.Current
                        .GetInstance<ILoggerService>()
                        .Error($"Répertoire non accessible en écriture: {directory}");
                    
                    DispatcherHelper.SafeInvoke(Dispatcher, (Action)(() =>
                    {
                        ProgressVisibility = Visibility.Hidden;
                        IsEnabledIhm = true;
                    }), cancellationToken, DispatcherPriority.Normal);
                    return;
                }

                // Ouvrir le fichier XPS en écriture
                using (var doc = new XpsDocument(fileName, FileAccess.ReadWrite))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    
                    var licenceProvider = Locator.ServiceLocator.Current.GetInstance<ILicenceProvider>();
                    XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(doc);
                    // LogIn is called on every generation; if the user is still not logged in
                    // afterwards, the method returns inside the using block, so no pages are
                    // written and no preview update is queued.
                    licenceProvider.LogIn();
                    
                    if(!licenceProvider.IsLoggedScage)
                        return;

                    // Créer le flowdoc sur le thread UI
                    var flowToPrint = DispatcherHelper.SafeInvoke(Dispatcher, () =>
                    {
                        var printMain = new MainPrint();
                        // Evaluation licences get a watermark, drawn with the DPI scale of the new
                        // control.
                        if (licenceProvider.IsEvaluation)
                            PrintUtils.DrawWaterMark(printMain.FlowDoc, VisualTreeHelper.GetDpi(printMain).PixelsPerDip);
                        
                        printMain.DataContext = DataContext;
                        // Progress is shown and the inputs are disabled as soon as a document is
                        // being built.
                        ProgressVisibility = Visibility.Visible;
                        IsEnabledIhm = false;
                        printMain.FlowDoc.PagePadding = new Thickness(24);
                        // An infinite column width keeps the flow document to a single column per
                        // page.
                        printMain.FlowDoc.ColumnWidth = double.PositiveInfinity;
                        
                        return printMain;
                    }, cancellationToken, DispatcherPriority.Normal);
                    
                    // A null result from SafeInvoke is treated as a failure to build the control:
                    // it is logged, the UI state is restored and nothing is written.
                    if (flowToPrint == null)
                    {
                        Locator.ServiceLocator.Current
                            .GetInstance<ILoggerService>()
                            .Error("Failed to create MainPrint control on UI thread");
                        
                        DispatcherHelper.SafeInvoke(Dispatcher, (Action)(() =>
                        {
                            ProgressVisibility = Visibility.Hidden;
                            IsEnabledIhm = true;
                        }), cancellationToken, DispatcherPriority.Normal);
                        return;
                    }
                    
                    List<Printer> printers = new();
                    int totalItemsToPrint = 0;
                    int currentItemsPrinted = 0;
                    
                    // First pass: choose a printer for each selected case and add up their item
                    // counts, so that progress in the second pass is measured against the total
                    // over all cases. Cases with IsCaseToPrint false get no printer and add
                    // nothing to the total.
                    foreach (var calculator in printWizard.Cases)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        
                        Printer printer;
                        if (calculator.IsCaseToPrint)
                        {
                            // Converts the pair through PrintUtils.GetProgressValue and posts the
                            // result via the captured UI context; calls made after cancellation
                            // are dropped.
                            Action<int, int>? progressCallback = (x, y) =>
                            {
                                if (!cancellationToken.IsCancellationRequested)
                                {
                                    _synchronizationContext?.Post(value => CurrentProgress = (int)value!,
                                            PrintUtils.GetProgressValue(x, y));
                                }
                            };

                            // Calculator view models pick a printer by shape: rectangular,
                            // circular, or otherwise T-section. Other cases go by the project's
                            // section type and then its project type: rectangular sections get
                            // RectangularPrinter, non-rectangular DetailedDesign projects get
                            // CircularPrinter, and all remaining cases get CircularPrelimPrinter.
                            if (calculator is PrintCalculatorViewModel)
                            {
                                if (calculator.IsRectangular)
                                {
                                    printer = new CalculatorRectangularPrinter(printWizard, flowToPrint, progressCallback, Dispatcher);
                                }
                                else if (calculator.IsCircular)
                                {
                                    printer = new CalculatorCircularPrinter(printWizard, flowToPrint, progressCallback, Dispatcher);
                                }
                                else
                                {
                                    printer = new CalculatorTSectionPrinter(printWizard, flowToPrint, progressCallback, Dispatcher);
                                }
                            }
                            else if (calculator.Case.ScageProject.CalculationParameters.SectionType == WallSectionType.Rectangular)
                            {
                                printer = new RectangularPrinter(
                                    printWizard, calculator, flowToPrint, progressCallback, Dispatcher);
                            }
                            else if (calculator.Case.ScageProject.CalculationParameters.ProjectType == ProjectType.DetailedDesign)
                            {
                                printer = new CircularPrinter(
                                    printWizard, calculator, flowToPrint, progressCallback, Dispatcher);
                            }
                            else
                            {
                                printer = new CircularPrelimPrinter(
                                    printWizard, calculator, flowToPrint, progressCallback, Dispatcher);
                            }

                            totalItemsToPrint += printer.CountItemsToPrint();
                            printers.Add(printer);
                        }
                    }

                    // Every printer after the first starts with an empty section that forces a
                    // page break, so each case begins on a new page; with three printers, two
                    // breaks are added.
                    bool addFirstSectionPage = false;
                    List<Tuple<int, string>>? pageCounts = null;
                    // The list is filled only on the UI thread, with one entry per printer.
                    DispatcherHelper.SafeInvoke(Dispatcher, (Action)(() => pageCounts = new List<Tuple<int, string>>()), cancellationToken, DispatcherPriority.Normal);

                    foreach (var printer in printers)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        
                        if (addFirstSectionPage)
                            DispatcherHelper.SafeInvoke(Dispatcher, () =>
                            {
                                var blocks = flowToPrint.FlowDoc.Blocks;
                                Section nextCase = new Section();
                                nextCase.BreakPageBefore = true;
                                blocks.Add(nextCase);
                            }, cancellationToken, DispatcherPriority.Normal);

                        addFirstSectionPage = true;
                        
                        // currentItemsPrinted is passed by reference so that one running count
                        // spans all printers. For example, with 10 items in the first printer and
                        // 5 in the second, the second continues from whatever count the first
                        // left, and progress is judged against the total of 15.
                        printer.Print(totalItemsToPrint, ref currentItemsPrinted);
                        
                        // After each printer the whole flow document is repaginated, so the
                        // recorded page count is cumulative. If the first case ends on page 4 and
                        // the second on page 9, the list holds (4, first name) and (9, second
                        // name); these pairs go to DocumentPaginatorWrapper.
                        DispatcherHelper.SafeInvoke(Dispatcher, () =>
                        {
                            ((IDocumentPaginatorSource)flowToPrint.FlowDoc).DocumentPaginator.ComputePageCount();
                            pageCounts!.Add(new Tuple<int, string>(
                                ((IDocumentPaginatorSource)flowToPrint.FlowDoc).DocumentPaginator.PageCount, printer.Name));
                        }, cancellationToken, DispatcherPriority.Normal);
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    
                    // Écrire le document final
                    if (Dispatcher.CheckAccess())
                    {
                        var documentPaginatorWrapper = new DocumentPaginatorWrapper(
                            ((IDocumentPaginatorSource)flowToPrint.FlowDoc).DocumentPaginator,
                            new Size(800, 1120), new Size(10, 30), 2, printWizard,
                            pageCounts!);
                        writer.Write(documentPaginatorWrapper);
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            var documentPaginatorWrapper = new DocumentPaginatorWrapper(
                                ((IDocumentPaginatorSource)flowToPrint.FlowDoc).DocumentPaginator,
                                new Size(800, 1120), new Size(10, 30), 2, printWizard,
                                pageCounts!);
                            writer.Write(documentPaginatorWrapper);
                        }), DispatcherPriority.SystemIdle, cancellationToken);
                    }
                }

                // Reached only after the using block has closed the package, so the file on disk
                // is complete when the preview opens it.
                Locator.ServiceLocator.Current.GetInstance<ILoggerService>().Info($"Fichier XPS créé avec succès: {fileName}");
            }
            catch (OperationCanceledException)
            {
                // Cancellation, whether from ThrowIfCancellationRequested or from a cancelled
                // dispatcher call, only logs and restores the UI; no preview update is queued.
                Locator.ServiceLocator.Current
                    .GetInstance<ILoggerService>()
                    .Info("Génération du document XPS annulée par l'utilisateur");
                
                DispatcherHelper.SafeInvoke(Dispatcher, (Action)(() =>
                {
                    ProgressVisibility = Visibility.Hidden;
                    IsEnabledIhm = true;
                }), cancellationToken, DispatcherPriority.Normal);
                return;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access errors are logged separately from other failures, but they restore the UI
                // in the same way.
                Locator.ServiceLocator.Current
                    .GetInstance<ILoggerService>()
                    .Error($"Droits insuffisants pour créer le fichier XPS {fileName}: {ex.Message}");
                
                DispatcherHelper.SafeInvoke(Dispatcher, (Action)(() =>
                {
                    ProgressVisibility = Visibility.Hidden;
                    IsEnabledIhm = true;
                }), cancellationToken, DispatcherPriority.Normal);
                return;
            }
            catch (Exception ex)
            {
                Locator.ServiceLocator.Current
                    .GetInstance<ILoggerService>()
                    .Error($"Erreur lors de la génération du document XPS {fileName}: {ex.Message}: {ex.StackTrace}");
                
                DispatcherHelper.SafeInvoke(Dispatcher, (Action)(() =>
                {
                    ProgressVisibility = Visibility.Hidden;
                    IsEnabledIhm = true;
                }), cancellationToken, DispatcherPriority.Normal);
                return;
            }

            // Mettre à jour l'interface utilisateur seulement si pas annulé
            if (!cancellationToken.IsCancellationRequested)
            {
                Thread.Sleep(100);
                // Runs on the UI thread at SystemIdle priority; UpdatePreviewControl hides
                // progress and re-enables the inputs whether loading succeeds or not.
                DispatcherHelper.SafeInvoke(Dispatcher, () => UpdatePreviewControl(fileName),
                    cancellationToken, DispatcherPriority.SystemIdle);
            }
        }

        /// <summary>
        /// Polling loop started on the thread pool when the control loads; every 100 ms it checks
        /// whether to regenerate. It rebuilds at once when a reload is forced, or when data has
        /// changed and at least 3000 ms have passed since the last change or generation. For
        /// example, changes at 0, 1 and 2 s each restart the stopwatch, so the preview rebuilds at
        /// about 5 s, within one 100 ms poll. Generations run one at a time because each one is
        /// awaited.
        /// </summary>
        private async Task HandlePrintReloadTimerAsync(object sender, IPrintWizardViewModel dc, CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // && binds tighter than ||, so _forceReload alone triggers a rebuild, while
                    // _hasChanged also needs the 3000 ms.
                    if (_printReloadTimer.ElapsedMilliseconds >= 3000 && _hasChanged || _forceReload)
                    {
                        // The flags are cleared before generating, so a change or a forced
                        // reload that arrives during the generation triggers the next one.
                        _hasChanged = false;
                        _forceReload = false;
                        await GeneratePreviewAsync(sender, dc, cancellationToken);
                        _printReloadTimer.Restart();
                    }
                    else
                    {
                        // WhenAny does not throw when the delay is cancelled, so cancellation ends
                        // the loop through its condition rather than through an exception.
                        await Task.WhenAny(Task.Delay(100, cancellationToken));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // This exception comes from an awaited generation whose Task.Run was cancelled.
                Locator.ServiceLocator.Current.GetInstance<ILoggerService>()
                    .Info("Timer d'impression arrêté lors de la fermeture");
            }
            catch (Exception ex)
            {
                Locator.ServiceLocator.Current.GetInstance<ILoggerService>()
                    .Error($"Erreur dans HandlePrintReloadTimer: {ex.Message}: {ex.StackTrace}");
                
                DispatcherHelper.SafeInvoke(Dispatcher, (Action)(() =>
                {
                    ProgressVisibility = Visibility.Hidden;
                    IsEnabledIhm = true;
                }), cancellationToken, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Gestionnaire pour le chargement du contrôle
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
            // The DataContext must implement IPrintWizardViewModel; otherwise the cast throws.
            var printwizard = (IPrintWizardViewModel)DataContext;

            // The returned task is discarded, so the loop catches and logs its own errors.
            _ = Task.Run(() => this.HandlePrintReloadTimerAsync(sender, printwizard, _cancellationTokenSource.Token));

            // Each change flags a rebuild and restarts the quiet-period stopwatch, which holds
            // back generation until the changes stop for 3000 ms.
            printwizard.OnDataChanged = () =>
            {
                _hasChanged = true;
                _printReloadTimer.Restart();
            };
        }

        private async Task GeneratePreviewAsync(object sender, IPrintWizardViewModel printwizard, CancellationToken cancellationToken)
        {
            // A Progress<int> created off the UI thread has no UI context to post to, so its
            // handler dispatches the update itself.
            IProgress<int> progress = new Progress<int>(value =>
            {
                if (!cancellationToken.IsCancellationRequested)
                {
                    DispatcherHelper.SafeInvoke(Dispatcher, () => CurrentProgress = value,
                        cancellationToken, DispatcherPriority.Normal);
                }
            });

            // Each generation writes to a new temp path, so the file still shown in the preview is
            // not overwritten.
            string localFileName = _tempFileService.GenerateTempFilePath("ScagePrintPreview", "xps", "Scage");

            // Affiche la barre de progression sur le thread UI
            DispatcherHelper.SafeInvoke(Dispatcher, (Action)(() =>
            {
                ProgressVisibility = Visibility.Visible;

                // Nettoyer les anciens fichiers temporaires
                _tempFileService.CleanupOldTempFiles("ScagePrintPreview_*.xps", 5, "Scage");
            }), cancellationToken, DispatcherPriority.Normal);

            // If the token is cancelled before the task starts, the awaited task ends cancelled,
            // and the polling loop sees this as OperationCanceledException.
            await Task.Run(() =>
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                progress.Report(0);

                // Nothing is generated while the control is not yet loaded or is hidden. Because
                // the loop has already cleared its flags, a later visibility change sets
                // _forceReload so the preview is rebuilt.
                if (_loaded && ((PrintWizard)sender).IsVisible)
                {
                    this.GeneratePrintDocument(printwizard, localFileName, cancellationToken);
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Met à jour le contrôle d'aperçu avec le fichier XPS généré
        /// </summary>
        private void UpdatePreviewControl(string xpsFileName)
        {
            // Runs on the UI thread after a successful generation. Every path hides progress and
            // re-enables the inputs, whether the file is missing, fails to open, fails to load or
            // loads.
            try 
            {
                if (!File.Exists(xpsFileName))
                {
                    Locator.ServiceLocator.Current
                        .GetInstance<ILoggerService>()
                        .Info($"Fichier XPS introuvable: {xpsFileName}");
                    ProgressVisibility = Visibility.Hidden;
                    IsEnabledIhm = true;
                    return;
                }
                
                // The previous package is closed before the new one replaces it in the field.
                DisposePreviewDocument();
                
                // Opened read-only and kept open, because the displayed FixedDocumentSequence is
                // read from this package.
                _previewXpsDocument = new XpsDocument(xpsFileName, FileAccess.Read);
                
                try
                {
                    this.PreviewD.Document = _previewXpsDocument.GetFixedDocumentSequence();
                    ProgressVisibility = Visibility.Hidden;
                    IsEnabledIhm = true;
                }
                catch (Exception ex)
                {
                    Locator.ServiceLocator.Current
                        .GetInstance<ILoggerService>()
                        .Error($"Erreur lors du chargement du document XPS: {ex.Message}");
                    // If the sequence cannot be read, the newly opened package is closed as well,
                    // so no preview document is left held.
                    DisposePreviewDocument();
                    ProgressVisibility = Visibility.Hidden;
                    IsEnabledIhm = true;
                }
            }
            catch (Exception ex)
            {
                Locator.ServiceLocator.Current
                    .GetInstance<ILoggerService>()
                    .Error($"Erreur lors de l'ouverture du fichier XPS {xpsFileName}: {ex.Message}");
                ProgressVisibility = Visibility.Hidden;
                IsEnabledIhm = true;
            }
        }

        /// <summary>
        /// Gestionnaire pour le changement de visibilité du contrôle
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Fires on both show and hide. _forceReload is set before the null check, so even
            // without a view model the next loop pass rebuilds, as long as GeneratePreviewAsync
            // finds the control loaded and visible.
            var model = (IPrintWizardViewModel)this.DataContext;
            _forceReload = true;
            if (model is null)
                return;
            // The callback set on load also marks the data as changed and restarts the stopwatch.
            model.OnDataChanged?.Invoke();
        }
    }
}
