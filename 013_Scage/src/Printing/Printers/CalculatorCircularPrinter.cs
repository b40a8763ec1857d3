/*
 * Prints the circular-section calculator report. The base printer first appends the shared header
 * sections. Then, for each design line in ascending number order, this class appends a page with
 * the line parameters and longitudinal bar tables, followed by one page per load with its forces,
 * results, interaction diagrams and stress diagrams. Each line is recomputed on a calculator view
 * model resolved from the service locator. Every UI section is built and appended to the shared
 * flow document inside dispatcher callbacks, in call order, so the order of the steps here is the
 * order of the printed pages.
 */
using Scage.Printing.Sections;
using Scage.Printing.Sections.Calculator.Circular;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using SydeNo.Logging;
using SydeNo.Localisation;
using SydeNo.Threading;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Calculator.Circular;
using ViewModels.ViewModel.Print;


namespace Scage.Printing.Printers;

public class CalculatorCircularPrinter : CalculatorPrinter
{
    /// <summary>
    /// Circular reports leave out the base class's behavior law section with its concrete and steel
    /// curves.
    /// </summary>
    protected override bool PrintsBehaviorLaw => false;

    public CalculatorCircularPrinter(IPrintWizardViewModel printWizard, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher) : base(printWizard, flowToPrint, synchronize, dispatcher)
    {
        // These checks run after the base constructor has stored the arguments, so a bad print
        // control fails at construction rather than on the first append to FlowDoc.Blocks.
        if (_flowToPrint == null)
        {
            throw new ArgumentNullException(nameof(flowToPrint), 
                "flowToPrint parameter cannot be null. " +
                "This usually indicates that the MainPrint control failed to initialize on the UI thread.");
        }
        if (_flowToPrint.FlowDoc == null)
        {
            throw new InvalidOperationException(
                "flowToPrint.FlowDoc is null - MainPrint control not properly initialized. " +
                "Ensure the control is created on the UI thread and properly loaded.");
        }
    }

    public override void Print(int itemsToPrint, ref int printedItems)
    {
        // This sets _scageFile and _calculatorVm and appends the header sections. PrintLine reads
        // both fields, so this call must come first.
        base.Print(itemsToPrint, ref printedItems);

        foreach (int lines in _calculatorVm.CircularDesign.DesignLines.Select(x => x.Number).OrderBy(x => x).ToList())
            PrintLine(lines);

        // This counts once for the whole report, however many lines were printed, which matches
        // CountItemsToPrint returning 1.
        printedItems++;
    }

    private void PrintLine(int lineNumber)
    {
        // The line is recomputed on a view model resolved here, not on _calculatorVm. It is loaded
        // with the same _scageFile, disconnected from messaging and updated before a line is
        // selected on it.
        IConcreteCalculatorViewModel calculatorVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IConcreteCalculatorViewModel>();
        calculatorVm.SetDatas(_scageFile);
        calculatorVm.DisconnectMessaging();
        calculatorVm.Update();
        // The line is fetched again by number from this view model. A number with no match prints
        // nothing for that line.
        ICircularLineDesignViewModel? line = calculatorVm.CircularDesign.DesignLines.FirstOrDefault(x => x.Number == lineNumber);

        if (line is null)
            return;

        calculatorVm.CircularDesign.SelectedLineDesignViewModel = line;

        try
        {
            // The line is selected before this refresh, so the refresh runs with it as the
            // selected line.
            calculatorVm.RefreshSync();
        }
        catch (Exception ex)
        {
            // A calculation failure is only logged. Printing continues with whatever results the
            // line and its loads already hold.
            CommonServiceLocator.ServiceLocator.Current
                .GetInstance<ILoggerService>()?
                .Error($"Calculation failed during printing: {ex.Message}");
        }

        DispatcherHelper.SafeInvoke(_dispatcher, () =>
        {
           BlockCollection flowDocBlocks = _flowToPrint.FlowDoc.Blocks;
            // Each line starts on a new page: an empty section with BreakPageBefore is appended
            // ahead of the parameter section bound to the line.
            flowDocBlocks.Add(new Section { BreakPageBefore = true });

            CircularCalculatorLineParameterSection lineParamtersSection = new();
            PrintUtils.PrepareSectionForPrint(lineParamtersSection);
            lineParamtersSection.DocSection.DataContext = line;
            _flowToPrint.FlowDoc.Blocks.AddRange(lineParamtersSection.FlowDoc.Blocks.ToList());
        });

        // The table data is built outside the dispatcher callback. Only the rendering into Grid
        // controls below goes through the dispatcher.
        SydeNo.PrintingHelpers.FlowDocTable.IDataTable tableLongitudinalBarData = CircularCageRenderer.GetLongitudinalBarsTableData(line.LongitudinalBar, this._scageFile.ProjectInfos);

        DispatcherHelper.SafeInvoke(_dispatcher, () =>
        {
            // Each grid returned by Render is wrapped in its own untitled table section and
            // appended in turn.
            foreach (Grid item in SydeNo.PrintingHelpers.FlowDocTable.DocumentRenderer.Render(tableLongitudinalBarData, 13, 80))
            {
                TablePrintSection tablePrintSection = new();

                TablePrintSectionVm tablePrintSectionVm = new()
                {
                    Title = ""
                };

                tablePrintSection.DocSection.DataContext = tablePrintSectionVm;

                tablePrintSectionVm.RaiseAll();

                tablePrintSection.InnerStack.Children.Add(item);

                _flowToPrint.FlowDoc.Blocks.AddRange(tablePrintSection.FlowDoc.Blocks.ToList());
            }
        });

        foreach (ICircularLoadViewModel load in line.Loads)
        {
            // Each load's result is refreshed before its page is built. A load with no result
            // skips this and later prints only its forces and the Results title.
            load.Result?.RefreshSync();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                ICircularLoadViewModel currentLoad = load;

                BlockCollection flowDocBlocks = _flowToPrint.FlowDoc.Blocks;
                flowDocBlocks.Add(new Section { BreakPageBefore = true });

                CircularCalculatorTorsorLineSection torsorLineSection = new();
                PrintUtils.PrepareSectionForPrint(torsorLineSection);

                // The torsor section is bound to the load, but its ULS and SLS situation labels
                // come from the line, so all loads of one line show the same situation names.
                torsorLineSection.DocSection.DataContext = currentLoad;
                (torsorLineSection.UlsSituationRun).Text = line.UlsSituationName;
                (torsorLineSection.SlsSituationRun).Text = line.SlsSituationName;

                _flowToPrint.FlowDoc.Blocks.AddRange(torsorLineSection.FlowDoc.Blocks.ToList());


                TitleSection internalResultsTitleSection = new();
                internalResultsTitleSection.Title.Text = LocalizationProvider.Get("Results");
                _flowToPrint.FlowDoc.Blocks.AddRange(internalResultsTitleSection.FlowDoc.Blocks.ToList());


                if (currentLoad?.Result is not null)
                {
                    CircularCalculatorBendingResultSection bendingResultSection = new();
                    PrintUtils.PrepareSectionForPrint(bendingResultSection);

                    bendingResultSection.DocSection.DataContext = currentLoad.Result;
                    _flowToPrint.FlowDoc.Blocks.AddRange(bendingResultSection.FlowDoc.Blocks.ToList());

                    // One dual-graph section holds the ULS diagram in Chart1 and the SLS diagram
                    // in Chart2. A chart whose model is missing stays empty, but the section and
                    // both subtitles are still appended.
                    DualGraphSection ulsInteractionDualGraph = new();
                    ulsInteractionDualGraph.SubTitle1.Text = LocalizationProvider.Get("UlsInteractionDiagram");
                    if (currentLoad.Result.UlsInteractionDiagramOxyModel?.OxyModel is not null)
                        PrintUtils.RenderGraphSafe(ulsInteractionDualGraph.ParentGrid, ulsInteractionDualGraph.Chart1, currentLoad.Result.UlsInteractionDiagramOxyModel.OxyModel);

                    ulsInteractionDualGraph.SubTitle2.Text = LocalizationProvider.Get("SlsInteractionDiagram");

                    if (currentLoad.Result.SlsInteractionDiagramOxyModel?.OxyModel is not null)
                        PrintUtils.RenderGraphSafe(ulsInteractionDualGraph.ParentGrid, ulsInteractionDualGraph.Chart2, currentLoad.Result.SlsInteractionDiagramOxyModel.OxyModel);

                    _flowToPrint.FlowDoc.Blocks.AddRange(ulsInteractionDualGraph.FlowDoc.Blocks.ToList());





                    // The SLS stress distribution drawing is added only when the result has a
                    // drawing service. RenderInteractiveDrawing writes into _flowToPrint itself,
                    // so the drawing lands between the interaction diagrams and the stress graph.
                    if (currentLoad.Result.SectionGeometrySlsStressDrawingService is not null)
                    {
                        PrintSectionVm printSectionVm = new()
                        {
                            DrawingService = currentLoad.Result.SectionGeometrySlsStressDrawingService,
                            Title = LocalizationProvider.Get("SectionGeometrySlsStressesDistribution")
                        };
                        PrintUtils.RenderInteractiveDrawing(printSectionVm, _flowToPrint, 640, 175);
                    }



                    GraphSection slsStressesGraphSection = new();
                    slsStressesGraphSection.SubTitle.Text = LocalizationProvider.Get("SlsStressDiagram");

                    if (currentLoad.Result.SlsStresDiagramOxyModel?.OxyModel is not null)
                        PrintUtils.RenderGraphSafe(slsStressesGraphSection.ParentGrid, slsStressesGraphSection.Chart, currentLoad.Result.SlsStresDiagramOxyModel.OxyModel);

                    _flowToPrint.FlowDoc.Blocks.AddRange(slsStressesGraphSection.FlowDoc.Blocks.ToList());

                    CircularCalculatorShearResultSection shearResultSection = new();
                    PrintUtils.PrepareSectionForPrint(shearResultSection);

                    shearResultSection.DocSection.DataContext = currentLoad.Result;
                    _flowToPrint.FlowDoc.Blocks.AddRange(shearResultSection.FlowDoc.Blocks.ToList());

                    // Crack opening results print only when the line enables them. The shear
                    // section above is always printed for a load that has a result.
                    if (line.ShowCrackOpeningResults)
                    {
                        CircularCalculatorCrackOpeningResultSection crackOpeningResultSection = new();
                        PrintUtils.PrepareSectionForPrint(crackOpeningResultSection);

                        crackOpeningResultSection.DocSection.DataContext = currentLoad.Result;
                        _flowToPrint.FlowDoc.Blocks.AddRange(crackOpeningResultSection.FlowDoc.Blocks.ToList());
                    }
                }
            });
        }
    }

    protected override void PrintDimensions()
    {
        // The base Print calls this method before any other block is appended, so these checks are
        // the first use of _flowToPrint on that path.
        if (_flowToPrint == null)
        {
            throw new InvalidOperationException(
                "_flowToPrint is null in PrintDimensions(). " +
                "This indicates a constructor initialization issue.");
        }
        if (_flowToPrint.FlowDoc == null)
        {
            throw new InvalidOperationException(
                "_flowToPrint.FlowDoc is null in PrintDimensions(). " +
                "The MainPrint control was not properly initialized.");
        }

        DispatcherHelper.SafeInvoke(_dispatcher, () =>
        {
            CircularDimensionSection dimensionSitionSlsUlsSection = new();
            PrintUtils.PrepareSectionForPrint(dimensionSitionSlsUlsSection);
            dimensionSitionSlsUlsSection.DocSection.DataContext = _calculatorVm.GeometryViewModel;

            // If the prepared section has no blocks collection, nothing is appended and the report
            // continues without dimensions.
            if (dimensionSitionSlsUlsSection.FlowDoc?.Blocks is not null)
            {
                _flowToPrint.FlowDoc.Blocks.AddRange(dimensionSitionSlsUlsSection.FlowDoc.Blocks.ToList());
            }
        });
    }
}
