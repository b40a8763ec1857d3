/*
 * Prints the T-section calculator results. After the inherited calculator output, each design line
 * is handled one at a time, highest level first. For each line, a calculator view model is loaded
 * from _scageFile and the line is selected. On the dispatcher, its ULS and then SLS charts are
 * rendered into a details section, and that section is appended to the shared flow document.
 * Dimensions are printed once from the geometry of the inherited _calculatorVm.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using CommonServiceLocator;
using Scage.Printing.Sections;
using Scage.Printing.Sections.Calculator;
using ScageBusinessLibrary;
using SydeNo.Threading;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Print;

namespace Scage.Printing.Printers
{
    public class CalculatorTSectionPrinter : CalculatorPrinter
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="CalculatorTSectionPrinter" /> class.</summary>
        public CalculatorTSectionPrinter(IPrintWizardViewModel printWizard, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
            : base(printWizard, flowToPrint, synchronize, dispatcher) { }

        #endregion

        #region Public Methods

        public override void Print(int itemsToPrint, ref int printedItems)
        {
            // The base output is appended first, so it comes ahead of the per-line detail sections
            // in the flow document.
            base.Print(itemsToPrint, ref printedItems);

            //Orderer l'affichage en commencant par les niveau les plus haut
            var designLines = new ObservableCollection<ITSectionLineDesignViewModel>(_calculatorVm.TSectionDesign.DesignLines.OrderByDescending(x => x.Level.Value));

            // The loop walks a sorted copy of DesignLines. Selecting lines in PrintLine happens on
            // another view model and does not touch this order.
            for (var i = 0; i < designLines.Count; i++)
                PrintLine(designLines[i]);

            // All design lines together count as one progress item, and no _synchronize call is
            // made here.
            printedItems++;
        }

        #endregion

        #region Private Methods

        private void PrintLine(ITSectionLineDesignViewModel line)
        {
            // The view model is loaded from _scageFile and refreshed with the line selected before
            // the dispatcher work. The UI-thread part then repeats the selection after switching
            // mode.
            var calculatorVm = ServiceLocator.Current.GetInstance<IConcreteCalculatorViewModel>();
            calculatorVm.SetDatas(_scageFile);
            calculatorVm.DisconnectMessaging();
            calculatorVm.Update();
            calculatorVm.TSectionDesign.SelectedLineDesignViewModel = line;
            calculatorVm.RefreshSync();
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // The result card switches between modes on a single view model, so the order
                // matters. In ULS mode, charts 1 and 2 are drawn; in SLS mode, charts 3 and 4.
                // Drawing after the wrong command would render the other limit state.
                calculatorVm.SectionTCalculatorResultsCardViewModel.ChangeSlsUlsToUlsCommand.Execute(null);
                // The line is selected again and refreshed after the mode switch, so the ULS
                // models reflect this line.
                calculatorVm.TSectionDesign.SelectedLineDesignViewModel = line;
                calculatorVm.RefreshSync();

                var printingSection1 = new TSectionDetailsSection();
                PrintUtils.PrepareSectionForPrint(printingSection1);
                printingSection1.DocSection.DataContext = calculatorVm;
                PrintUtils.RenderGraphSafe(printingSection1.ParentGrid, printingSection1.Chart1, calculatorVm.SectionTCalculatorResultsCardViewModel.StrainChartUls.OxyModel);
                PrintUtils.RenderGraphSafe(printingSection1.ParentGrid, printingSection1.Chart2, calculatorVm.SectionTCalculatorResultsCardViewModel.AsideDrawUls.OxyModel);

                // This switches the same card to SLS; the refresh rebuilds the SLS chart models
                // before they are rendered.
                calculatorVm.SectionTCalculatorResultsCardViewModel.ChangeSlsUlsToSlsCommand.Execute(null);
                calculatorVm.RefreshSync();

                PrintUtils.RenderGraphSafe(printingSection1.ParentGrid, printingSection1.Chart3, calculatorVm.SectionTCalculatorResultsCardViewModel.StrainChartSls.OxyModel);
                PrintUtils.RenderGraphSafe(printingSection1.ParentGrid, printingSection1.Chart4, calculatorVm.SectionTCalculatorResultsCardViewModel.AsideDrawSls.OxyModel);
                // The section's blocks are snapshotted with ToList before being added to the
                // shared document.
                _flowToPrint.FlowDoc.Blocks.AddRange(printingSection1.FlowDoc.Blocks.ToList());
            }, priority: DispatcherPriority.Normal);

        }

        /// <summary>
        /// The dimensions section binds to the inherited _calculatorVm geometry, not to a per-line
        /// view model, so it is printed once.
        /// </summary>
        protected override void PrintDimensions()
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new TSectionDimensionSection();
                PrintUtils.PrepareSectionForPrint(section);
                section.DocSection.DataContext = _calculatorVm.GeometryViewModel;
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            }, priority: DispatcherPriority.Normal);
        }

        #endregion
    }
}
