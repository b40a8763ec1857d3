/*
 * Builds the opening sections shared by every calculator report and defines the dimensions hook
 * that subclasses fill in. Print assembles a file object from the print wizard's current project
 * info and calculator data. It loads that file into a calculator view model with messaging
 * disconnected, then refreshes results and stress charts. Finally it appends dimensions, general
 * materials, the optional behavior law and partial factors, in that order. Subclasses call
 * base.Print first and add their per-line pages after it.
 */
using Scage.Printing.Sections;
using ScageBusinessLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using SydeNo.Logging;
using SydeNo.Threading;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Print;


namespace Scage.Printing.Printers;

public abstract class CalculatorPrinter : Printer
{
    /// <summary>
    /// These fields are assigned in Print and are null before it runs, so PrintDimensions and any
    /// subclass line printing must come after that assignment.
    /// </summary>
    protected IConcreteCalculatorViewModel _calculatorVm;
    protected IScageFile _scageFile;

    protected abstract void PrintDimensions();

    public CalculatorPrinter(IPrintWizardViewModel printWizard, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher) : base(printWizard, flowToPrint, synchronize, dispatcher)
    {
    }

    public override void Print(int itemsToPrint, ref int printedItems)
    {
        _scageFile = CommonServiceLocator.ServiceLocator.Current.GetInstance<IScageFile>();
        // Only ProjectInfos and ReinforcedConcreteCalculator are copied from the wizard's current
        // file into the resolved file object.
        _scageFile.ProjectInfos = _printWizard.CurrentFile.ProjectInfos;
        _scageFile.ReinforcedConcreteCalculator = _printWizard.CurrentFile.ReinforcedConcreteCalculator;

        _calculatorVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IConcreteCalculatorViewModel>();

        ILoggerService logger = CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>();

        // The view model is loaded, updated and refreshed, stress charts included, before
        // PrintDimensions and the sections below read it.
        _calculatorVm.DisconnectMessaging();
        _calculatorVm.SetDatas(_scageFile);
        _calculatorVm.Update();
        _calculatorVm.Refresh();
        _calculatorVm.StressesCharts.Refresh();
        PrintDimensions();

        DispatcherHelper.SafeInvoke(_dispatcher, () =>
        {
            GeneralMaterialsSection generalMaterialsSection = new();
            PrintUtils.PrepareSectionForPrint(generalMaterialsSection);
            generalMaterialsSection.DocSection.DataContext = _calculatorVm;
            _flowToPrint.FlowDoc.Blocks.AddRange(generalMaterialsSection.FlowDoc.Blocks.ToList());
        });

        // Subclasses turn this section off by overriding PrintsBehaviorLaw.
        if (PrintsBehaviorLaw)
            PrintBehaviorLaw(logger);

        DispatcherHelper.SafeInvoke(_dispatcher, () =>
        {
            PartialFactors partialFactors = new();
            partialFactors.DocSection.DataContext = _calculatorVm;
            _flowToPrint.FlowDoc.Blocks.AddRange(partialFactors.FlowDoc.Blocks.ToList());
        });
    }

    protected virtual bool PrintsBehaviorLaw => true;

    private void PrintBehaviorLaw(ILoggerService logger)
    {
        DispatcherHelper.SafeInvoke(_dispatcher, () =>
        {
            BehaviorLaw behaviorLlaw = new();
            behaviorLlaw.DocSection.DataContext = _calculatorVm;
            PrintUtils.PrepareSectionForPrint(behaviorLlaw);

            var concretePlotModel = _calculatorVm.StressesCharts?.ConcreteCurve?.OxyModel;
            // A missing curve model is logged and its chart is left empty. The behavior law
            // section is appended either way.
            if (concretePlotModel is null)
            {
                logger.Error("[Print][BehaviorLaw] ConcreteCurve.OxyModel null: impression du graphique béton ignorée.");
            }
            else
            {
                PrintUtils.RenderGraphSafe(behaviorLlaw.ParentGrid, behaviorLlaw.Chart1, concretePlotModel);
            }

            var steelPlotModel = _calculatorVm.StressesCharts?.SteelCurve?.OxyModel;
            if (steelPlotModel is null)
            {
                logger.Error("[Print][BehaviorLaw] SteelCurve.OxyModel null: impression du graphique acier ignorée.");
            }
            else
            {
                PrintUtils.RenderGraphSafe(behaviorLlaw.ParentGrid, behaviorLlaw.Chart2, steelPlotModel);
            }

            _flowToPrint.FlowDoc.Blocks.AddRange(behaviorLlaw.FlowDoc.Blocks.ToList());
        });
    }

    public override string Name
    {
        get { return ""; }
    }

    /// <summary>
    /// A report counts as a single item, so a subclass's Print increments printedItems once after
    /// all its lines.
    /// </summary>
    public override int CountItemsToPrint() => 1;


}
