/*
 * Abstract base for printers: the constructor keeps a print wizard view model, the MainPrint
 * content, a two-int callback and a WPF dispatcher in protected fields for subclasses implementing
 * Print, CountItemsToPrint and Name.
 */
using System;
using ViewModels.ViewModel.Print;
using System.Windows.Threading;
using System.Windows;
using Scage.Printing.Sections;

namespace Scage.Printing.Printers
{
    public abstract class Printer
    {
        protected MainPrint _flowToPrint;

        protected IPrintWizardViewModel _printWizard;

        protected Action<int, int> _synchronize;

        protected Dispatcher _dispatcher;

        public Printer(IPrintWizardViewModel printWizard, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
        {
            _printWizard = printWizard;
            _flowToPrint = flowToPrint;
            _synchronize = synchronize;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// printedItems is passed by ref, so any change a subclass makes to it is visible to the
        /// caller after Print returns.
        /// </summary>
        public abstract void Print(int itemsToPrint, ref int printedItems);

        public abstract int CountItemsToPrint();

        public abstract string Name { get; }
    }
}
