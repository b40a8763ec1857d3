/*
 * Prints the rectangular-section calculator report. After the shared header sections, it appends
 * one cross-section details block per design line, ordered from the highest level down. Each block
 * is computed on a view model resolved for that line. The results card is switched to ULS and
 * refreshed, its strain chart and side drawing are drawn, and then the same is done for SLS.
 */
using Scage.Printing.Sections;
using Scage.Printing.Sections.Calculator.Rectangular;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using SydeNo.Threading;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Print;


namespace Scage.Printing.Printers;

public class CalculatorRectangularPrinter : CalculatorPrinter
{
    public CalculatorRectangularPrinter(IPrintWizardViewModel printWizard, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher) : base(printWizard, flowToPrint, synchronize, dispatcher)
    {
    }

    public override void Print(int itemsToPrint, ref int printedItems)
    {
        base.Print(itemsToPrint, ref printedItems);

        // Lines are sorted by Level.Value descending, so levels 2, 5, 3 print as 5, 3, 2. Ties
        // keep their source order because OrderByDescending is stable.
        ObservableCollection<IRectangularLineDesignViewModel> orderedCollection = new ObservableCollection<IRectangularLineDesignViewModel>(_calculatorVm.Design.DesignLines.OrderByDescending(x => x.Level.Value).AsEnumerable());

        for (int i = 0; i < orderedCollection.Count; i++)
            PrintLine(orderedCollection[i]);

        // This counts once for all lines, matching the single item counted by the base class.
        printedItems++;
    }


    private void PrintLine(IRectangularLineDesignViewModel line)
    {
        IConcreteCalculatorViewModel calculatorVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IConcreteCalculatorViewModel>();
        calculatorVm.SetDatas(_scageFile);
        calculatorVm.DisconnectMessaging();
        calculatorVm.Update();
        calculatorVm.Design.SelectedLineDesignViewModel = line;
        // An exception from this RefreshSync is not caught here and propagates out of Print.
        calculatorVm.RefreshSync();

        DispatcherHelper.SafeInvoke(_dispatcher, () =>
        {
            // After switching to ULS, the line is selected again and recomputed, so Chart1 and
            // Chart2 are drawn from this line's ULS models.
            calculatorVm.RectangularCalculatorResultsCardViewModel.ChangeSlsUlsToUlsCommand.Execute(null);
            calculatorVm.Design.SelectedLineDesignViewModel = line;
            calculatorVm.RefreshSync();

            CrossSectionDetailsSection crossSectionDetails = new();
            crossSectionDetails.DocSection.DataContext = calculatorVm;

            PrintUtils.RenderGraphSafe(crossSectionDetails.ParentGrid, crossSectionDetails.Chart1, calculatorVm.RectangularCalculatorResultsCardViewModel.StrainChartUls.OxyModel);
            PrintUtils.RenderGraphSafe(crossSectionDetails.ParentGrid, crossSectionDetails.Chart2, calculatorVm.RectangularCalculatorResultsCardViewModel.AsideDrawUls.OxyModel);

            // Chart3 and Chart4 are drawn only after the switch to SLS and a further refresh. The
            // ULS charts were rendered before the switch.
            calculatorVm.RectangularCalculatorResultsCardViewModel.ChangeSlsUlsToSlsCommand.Execute(null);

            calculatorVm.RefreshSync();

            PrintUtils.RenderGraphSafe(crossSectionDetails.ParentGrid, crossSectionDetails.Chart3, calculatorVm.RectangularCalculatorResultsCardViewModel.StrainChartSls.OxyModel);
            PrintUtils.RenderGraphSafe(crossSectionDetails.ParentGrid, crossSectionDetails.Chart4, calculatorVm.RectangularCalculatorResultsCardViewModel.AsideDrawSls.OxyModel);

            _flowToPrint.FlowDoc.Blocks.AddRange(crossSectionDetails.FlowDoc.Blocks.ToList());
        });
    }

    /// <summary>
    /// The base Print calls this after loading and refreshing _calculatorVm, whose geometry view
    /// model the section binds to.
    /// </summary>
    protected override void PrintDimensions()
    {
        DispatcherHelper.SafeInvoke(_dispatcher, () =>
        {
            RectangularDimensionSection dimensionSitionSlsUlsSection = new();
            PrintUtils.PrepareSectionForPrint(dimensionSitionSlsUlsSection);
            dimensionSitionSlsUlsSection.DocSection.DataContext = _calculatorVm.GeometryViewModel;

            _flowToPrint.FlowDoc.Blocks.AddRange(dimensionSitionSlsUlsSection.FlowDoc.Blocks.ToList());
        });
    }
}
