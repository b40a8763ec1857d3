/*
 * Holds the print wizard's state: the names of local and connected printers, plus one print entry
 * per project case and a calculator entry. Update rebuilds both from the current file and hands
 * each entry the file and the shared OnDataChanged callback. Disposing the wizard disposes each
 * entry and then disconnects messaging.
 */
using System.Collections.ObjectModel;
using System.Printing;
using CommonServiceLocator;
using ScageBusinessLibrary;
using SydeNo.Licence;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Print;

public class PrintWizardViewModel : UndoableDataVm<IScageFile>, IPrintWizardViewModel
{
    #region Fields

    private Action _onDataChanged;

    #endregion

    #region Commons

    public ObservableCollection<IPrintCaseViewModel> Cases { get; } = new();

    #endregion

    #region Constructor

    public PrintWizardViewModel() : base(null)
    {
    }

    #endregion

    #region Public Properties

    public IEnumerable<string> Printers { get; set; }

    /// <summary>
    /// Setting the callback forwards it to entries already in Cases, and Update passes the current
    /// value to entries it creates, so callback assignment and Update may come in either order.
    /// </summary>
    public Action OnDataChanged
    {
        get => _onDataChanged;
        set
        {
            _onDataChanged = value;
            foreach (var pcvm in Cases)
            {
                pcvm.OnDataChanged = value;
            }
        }
    }

    #endregion

    #region Selected Printable

    public string SelectedPrinter { get; set; }

    #endregion

    #region ViewsControl

    public IMainViewModel MainViewModel { get; set; }
    public bool OpenedFromConcreteCalculator { get; set; }

    public IScageFile CurrentFile => _context;

    /// <summary>
    /// Read from the licence provider on each access; false for an evaluation licence.
    /// </summary>
    public bool EnablePrint => !ServiceLocator.Current.GetInstance<ILicenceProvider>().IsEvaluation;

    #endregion

    #region Initialization

    public override void Update()
    {
        base.Update();

        try
        {
            // A queue with no full name is listed as an empty string.
            Printers = new LocalPrintServer().GetPrintQueues([EnumeratedPrintQueueTypes.Local,EnumeratedPrintQueueTypes.Connections]).Cast<PrintQueue>().ToList().Select((PrintQueue printer) => printer.FullName ?? "").ToList();

            // With no queue, First throws and the empty catch ends Update before the old entries
            // are disposed or replaced.
            SelectedPrinter = Printers.First();

            // Each old entry is disposed before Clear drops it from the list.
            foreach (var pcvm in Cases)
            {
                pcvm.Dispose();
            }
            Cases.Clear();

            foreach (var caseWrapper in _context.ProjectCaseManager.Cases)
            {
                PrintCaseViewModel printCaseViewModel = new PrintCaseViewModel(caseWrapper);
                printCaseViewModel.SetDatas(_context);
                printCaseViewModel.OnDataChanged = OnDataChanged;
                Cases.Add(printCaseViewModel);
            }
            
            PrintCalculatorViewModel printCalculatorViewModel = new PrintCalculatorViewModel();
            printCalculatorViewModel.SetDatas(_context);
            printCalculatorViewModel.OnDataChanged = OnDataChanged;
            // The calculator entry is always appended last, after one entry per case.
            Cases.Add(printCalculatorViewModel);
            
            // When opened from the concrete calculator, only the calculator entry stays selected
            // for printing. Entries that already match are skipped because each case entry's
            // IsCaseToPrint setter fires OnDataChanged and a message.
            if (OpenedFromConcreteCalculator)
            {
                foreach (var pcvm in Cases)
                {
                    bool shouldBePrintable = pcvm is PrintCalculatorViewModel;
                    if (pcvm.IsCaseToPrint != shouldBePrintable)
                    {
                        pcvm.IsCaseToPrint = shouldBePrintable;
                    }
                }
            }
        }
        catch(Exception)
        { }
    }

    #endregion

    #region Refreshment

    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(EnablePrint));
        OnPropertyChanged(nameof(Printers));
        OnPropertyChanged(nameof(SelectedPrinter));
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Entries are disposed here as well as on each Update rebuild.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        foreach (var pcvm in Cases)
        {
            pcvm.Dispose();
        }
        DisconnectMessaging();
    }

    #endregion
}
