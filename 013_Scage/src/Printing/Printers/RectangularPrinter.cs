/*
 * Builds the printed report for a project whose cage is rectangular by appending sections to the
 * shared flow document _flowToPrint and reporting progress through _synchronize. CountItemsToPrint
 * sizes the progress total from the print-case flags, Calculate or LoadResults make results
 * available, and PrintSpecificData prints the selected sections in a fixed order: envelope list,
 * per-envelope phase design, cross sections, cage module 2, section drawings, cage graphs,
 * elevation, then per-envelope ULS and SLS checks. Each section fetches a view model from the
 * service locator, loads it from the current file, switches it to ULS or SLS where needed, and
 * then builds, binds and renders a section inside a dispatcher call before moving its blocks into
 * the report. Envelope-dependent methods read Phasage.SelectedEnvelope, so PrintSpecificData
 * changes the project's selected envelope while printing.
 */
using Providers.Calculation;
using Providers.DataFormater;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using Scage.Printing.Sections;
using Scage.Printing.Sections.Case;
using Scage.Printing.Sections.Case.Rectangular;
using SydeNo.ModelUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Localisation;
using SydeNo.PrintingHelpers.FlowDocTable;
using SydeNo.Threading;
using ViewModels.Helpers;
using ViewModels.ViewModel.CalculationDetails;
using ViewModels.ViewModel.Cage;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Listing;
using ViewModels.ViewModel.Listing.RectangularCage;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Print;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.SlsChecks;
using ViewModels.ViewModel.SteelSections;
using ViewModels.ViewModel.SteelSectionsViewModel;
using ViewModels.ViewModel.UlsChecks;

namespace Scage.Printing.Printers;

/// <summary>
/// Class used to print a Project with a Rectangular section
/// </summary>
public class RectangularPrinter : CasePrinter
{
    /// <summary>
    /// Constructor of the RectangularPrinter
    /// </summary>
    /// <param name="printWizard">Print parameters</param>
    /// <param name="scagePrintCase">Print case</param>
    /// <param name="flowToPrint">Flow to print</param>
    /// <param name="dispatcher">Dispatcher from UI thread</param>
    /// <param name="synchronize">Method to update the progress</param>
    public RectangularPrinter(IPrintWizardViewModel printWizard, IPrintCaseViewModel scagePrintCase, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
        : base(printWizard, scagePrintCase, flowToPrint, synchronize, dispatcher)
    {
    }

    /// <summary>
    /// Method to print project data, a project must be launch just before this method
    /// </summary>
    /// <param name="currentFile">Project to print</param>
    /// <param name="itemsToPrint">Number of items to print</param>
    /// <param name="printedItems">Number of items printed</param>
    protected override void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
    {
        // The project is read from the case manager's current case, so the caller must have loaded
        // that case first; every helper below reads the same current case.
        var scageProject = currentFile.ProjectCaseManager.CurrentCase.ScageProject;
        var phasage = scageProject.Phasage;
        if (PrintCase.EnvelopesList)
        {
            PrintEnvelopeList(currentFile, itemsToPrint, ref printedItems);
        }

        // The envelope is selected on the project instead of being passed as an argument, because
        // PrintPhaseDesign and PrintPhaseDesignSteel read SelectedEnvelope. Once the loop ends,
        // the last envelope stays selected.
        foreach (var envelope in phasage.Envelopes)
        {
            scageProject.Phasage.SelectedEnvelope = envelope;
            // Either the graph or the table flag triggers the call, but only the graph flag is
            // passed on, and the called method appends blocks only when that flag is true.
            if (PrintCase.PhaseDesignGraph || PrintCase.PhaseDesignTable)
            {
                PrintPhaseDesign(currentFile, PrintCase.PhaseDesignGraph, itemsToPrint, ref printedItems);
            }

            if (PrintCase.PhaseDesignSteelGraph || PrintCase.PhaseDesignSteelTable)
            {
                PrintPhaseDesignSteel(currentFile, PrintCase.PhaseDesignSteelGraph, itemsToPrint, ref printedItems);
            }
        }

        if (PrintCase.CrossSectionDetails)
        {
            PrintCrossSectionDetails(currentFile, itemsToPrint, ref printedItems);
        }

        if (PrintCase.Mod2Sections)
        {
            PrintCageModule2(currentFile, itemsToPrint, ref printedItems);
        }

        if (PrintCase.SectionDrawings)
        {
            PrintSectionDrawings(currentFile, itemsToPrint, ref printedItems);
        }

        // One cage result view model is loaded here, whatever the flags, and shared by the graph
        // and elevation sections so that both print from the same loaded state.
        var vmCageResult = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICageResultViewModel>();
        vmCageResult.SetDatas(currentFile);
        vmCageResult.Update();
        vmCageResult.Refresh();

        if (PrintCase.Mod2Graphs)
        {
            PrintCageGraphs(vmCageResult, itemsToPrint, ref printedItems);
        }

        if (PrintCase.Mod2Elevation)
        {
            PrintCageElevation(vmCageResult, itemsToPrint, ref printedItems);
        }

        // A second pass over the envelopes places the check sections after all module 2 sections,
        // grouped per envelope with ULS before SLS.
        foreach (var envelope in phasage.Envelopes)
        {
            scageProject.Phasage.SelectedEnvelope = envelope;

            if (PrintCase.CageUlsChecks)
            {
                // An envelope gets a ULS check section only when at least one of its phases has
                // the Uls or Sls_Uls limit state; Sls_Uls phases count for both ULS and SLS.
                var hasUlsPhases = scageProject.Phasage.GetPhasesForEnvelope(envelope)
                    .Any(x => x.LimitState is EnumLimitState.Uls or EnumLimitState.Sls_Uls);
                if (hasUlsPhases)
                {
                    PrintCageUlsResults(currentFile, itemsToPrint, ref printedItems);
                }
            }

            if (PrintCase.CageSlsChecks)
            {
                // Same test for SLS: a Sls or Sls_Uls phase must exist. An envelope with only
                // Sls_Uls phases therefore prints both check sections.
                var hasSlsPhases = scageProject.Phasage.GetPhasesForEnvelope(envelope)
                    .Any(x => x.LimitState is EnumLimitState.Sls or EnumLimitState.Sls_Uls);
                if (hasSlsPhases)
                {
                    PrintCageSlsResults(currentFile, itemsToPrint, ref printedItems);
                }
            }
        }
    }

    /// <summary>
    /// Method to Calculate the current file
    /// </summary>
    /// <param name="currentFile"></param>
    protected override void Calculate(IScageFile currentFile)
    {
        // The calculation provider comes from the service locator, as the view models in this
        // class do.
        var calculation = CommonServiceLocator.ServiceLocator.Current.GetInstance<IScageCalculationProvider>();
        // Wait blocks until the module 2 calculation task completes, so results exist before any
        // section is printed; a failure in the task surfaces here as an exception from Wait.
        calculation.CalculateModule2(true, currentFile, true).Wait();
    }

    /// <summary>
    /// Method to load previous calculation results
    /// </summary>
    /// <param name="currentFile">Current file</param>
    /// <returns>True if success</returns>
    protected override bool LoadResults(IScageFile currentFile)
    {
        var currentCase = currentFile.ProjectCaseManager.CurrentCase;
        var projectFilePath = currentFile.ProjectInfos.ProjectFilePath;
        // Read as the result screens read them: module 1 per envelope, then the cage (module 2);
        // the short-circuit skips module 2 when module 1 returns false.
        return ResultsLoaderHelper.LoadResultsModule1(currentCase, projectFilePath) && ResultsLoaderHelper.LoadResultsModule2(currentCase, projectFilePath);
    }

    /// <summary>
    /// Method to count item to calculate, report should be ready to print
    /// </summary>
    public override int CountItemsToPrint()
    {
        // The total is the sum of the flags' contributions. Per-envelope flags add the envelope
        // count, and detail and drawing flags add their collection counts. For example, with 3
        // envelopes and GeneralData, PhaseDesignGraph and CageUlsChecks set, the count is 1 + 3 +
        // 3 = 7.
        int envelopeCount = PrintCase.Case.ScageProject.Phasage.Envelopes.Count;
        int itemCount = 0;
        if (PrintCase.GeneralData)
        {
            itemCount++;
        }

        if (PrintCase.BehavioralLaw)
        {
            itemCount++;
        }

        if (PrintCase.PartialFactors)
        {
            itemCount++;
        }

        if (PrintCase.EnvelopesList)
        {
            itemCount++;
        }

        if (PrintCase.PhaseDesignGraph)
        {
            itemCount += envelopeCount;
        }

        if (PrintCase.PhaseDesignTable)
        {
            itemCount += envelopeCount;
        }

        if (PrintCase.PhaseDesignSteelGraph)
        {
            itemCount += envelopeCount;
        }

        if (PrintCase.PhaseDesignSteelTable)
        {
            itemCount += envelopeCount;
        } 

        if (PrintCase.CrossSectionDetails)
        {
            // Adds one item per design parameter, the same bound that the loop in
            // PrintCrossSectionDetails uses.
            itemCount += PrintCase.Case.ScageProject.CrossSectionsCalculator.DesignParameters.Count;
        }

        if (PrintCase.Mod2Graphs)
        {
            itemCount++;
        }

        if (PrintCase.Mod2Sections)
        {
            itemCount++;
        }

        if (PrintCase.SectionDrawings)
        {
            // Adds one item per personalised level, matching the one-per-level progress step in
            // PrintSectionDrawings.
            itemCount += PrintCase.Case.ScageProject.Cage.PersonnalizedLevels.Count;
        }

        if (PrintCase.Mod2Elevation)
        {
            itemCount++;
        }

        if (PrintCase.CageUlsChecks)
        {
            // ULS and SLS checks each add the envelope count, whether or not an envelope has
            // phases of that limit state.
            itemCount += envelopeCount;
        }

        if (PrintCase.CageSlsChecks)
        {
            itemCount += envelopeCount;
        }

        return itemCount;
    }

    /// <summary>
    /// Prints the concrete phase-design graphs for the selected envelope: first a ULS section from
    /// one view model instance, then an SLS section from a second instance, each loaded from the
    /// file and switched to its limit state.
    /// </summary>
    private void PrintPhaseDesign(IScageFile currentFile, bool printPhaseDesignGraph, int itemsToPrint, ref int printedItems)
    {
        var envelope = currentFile.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope;

        // The ULS section is built only when the envelope has a Uls or Sls_Uls phase.
        var hasUlsPhases = currentFile.ProjectCaseManager.CurrentCase.ScageProject.Phasage
            .GetPhasesForEnvelope(envelope).Any(x => x.LimitState is EnumLimitState.Uls or EnumLimitState.Sls_Uls);
        if (hasUlsPhases)
        {
            PhaseDesignGraphSection envelopeGraphs;
            // The order matters. SetDatas and Update load the file, the command switches the view
            // model to ULS, and ReloadResultsSync then loads results for that state before graph
            // mode is chosen.
            var vm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
            vm.SetDatas(currentFile);
            vm.Update();
            vm.ChangeSlsUlsToUlsCommand.Execute(null);
            vm.ReloadResultsSync();
            vm.ShowGraphTable = EnumGraphTable.Graph;

            if (printPhaseDesignGraph)
            {
                // Counts the visible graphs among bending moments, axial forces and shear forces
                // so that they can share the printable width.
                var numOfActiveGraphs = 0;
                if (vm.ShowBendingMoments) numOfActiveGraphs++;
                if (vm.ShowAxialForces) numOfActiveGraphs++;
                if (vm.ShowShearForces) numOfActiveGraphs++;
                // With no visible graph, this returns from the whole method, so the SLS block
                // below is not reached either.
                if (numOfActiveGraphs == 0) return;
                // The 720 units of width are split equally by integer division: 3 graphs get 240
                // each, 2 get 360 and 1 gets 720.
                var graphWidthUls = 720 / numOfActiveGraphs;

                // The section is a WPF element, so it is created, bound and rendered on the
                // dispatcher's thread; the view model was loaded beforehand on the calling thread.
                _dispatcher.SafeInvoke(() =>
                {
                    envelopeGraphs = new PhaseDesignGraphSection();
                    envelopeGraphs.DocSection.DataContext = vm;
                    envelopeGraphs.SetEnvelope(envelope);
                    // The situation label's localisation key is built from the enum value's name,
                    // prefixed with "EnumUlsSituation_".
                    string envelopeType = LocalizationProvider.Get($"EnumUlsSituation_{envelope.UlsSituation}");
                    envelopeGraphs.UlsSlsText.BoundText = LocalizationProvider.Get("Uls") + " - " + envelopeType;
                    if (vm.ShowBendingMoments)
                    {
                        envelopeGraphs.GraphBendingMomentsPart.Width = graphWidthUls;
                        PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.GraphBendingMoments, vm.BendingMoments.OxyModel);
                    }

                    if (vm.ShowAxialForces)
                    {
                        envelopeGraphs.GraphAxialPart.Width = graphWidthUls;
                        PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.GraphAxial, vm.AxialForces.OxyModel);
                    }

                    if (vm.ShowShearForces)
                    {
                        envelopeGraphs.GraphShearPart.Width = graphWidthUls;
                        PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.GraphShear, vm.ShearForces.OxyModel);
                    }
                    // ToList takes a snapshot of the section's blocks before they are added to the
                    // report document.
                    _flowToPrint.FlowDoc.Blocks.AddRange(envelopeGraphs.FlowDoc.Blocks.ToList());
                });
            }
        }

        var hasSlsPhases = currentFile.ProjectCaseManager.CurrentCase.ScageProject.Phasage
            .GetPhasesForEnvelope(envelope).Any(x => x.LimitState is EnumLimitState.Sls or EnumLimitState.Sls_Uls);
        // The SLS section follows the same steps as ULS, using a new view model switched to SLS,
        // and it also calls Refresh after choosing graph mode.
        if (hasSlsPhases)
        {
            PhaseDesignGraphSection envelopeGraphsSls;
            var vm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
            vm.SetDatas(currentFile);
            vm.Update();
            vm.ChangeSlsUlsToSlsCommand.Execute(null);
            vm.ReloadResultsSync();
            vm.ShowGraphTable = EnumGraphTable.Graph;
            vm.Refresh();

            if (printPhaseDesignGraph)
            {
                // Only bending moments and axial forces are considered for SLS, so the width
                // splits into 360 each or 720 for one graph.
                var numOfActiveGraphs = 0;
                if (vm.ShowBendingMoments) numOfActiveGraphs++;
                if (vm.ShowAxialForces) numOfActiveGraphs++;
                if (numOfActiveGraphs == 0) return;
                var graphWidthSls = 720 / numOfActiveGraphs;

                _dispatcher.SafeInvoke(() =>
                {
                    envelopeGraphsSls = new PhaseDesignGraphSection();
                    envelopeGraphsSls.DocSection.DataContext = vm;
                    envelopeGraphsSls.SetEnvelope(envelope);
                    // The SLS label uses the envelope's SlsSituation with the "EnumSlsSituation_"
                    // key prefix.
                    string envelopeType = LocalizationProvider.Get($"EnumSlsSituation_{envelope.SlsSituation}");
                    envelopeGraphsSls.UlsSlsText.BoundText = LocalizationProvider.Get("Sls") + " - " + envelopeType;

                    if (vm.ShowBendingMoments)
                    {
                        envelopeGraphsSls.GraphBendingMomentsPart.Width = graphWidthSls;
                        PrintUtils.RenderGraphSafe(envelopeGraphsSls.ParentGrid, envelopeGraphsSls.GraphBendingMoments, vm.BendingMoments.OxyModel);
                    }

                    if (vm.ShowAxialForces)
                    {
                        envelopeGraphsSls.GraphAxialPart.Width = graphWidthSls;
                        PrintUtils.RenderGraphSafe(envelopeGraphsSls.ParentGrid, envelopeGraphsSls.GraphAxial, vm.AxialForces.OxyModel);
                    }
                    _flowToPrint.FlowDoc.Blocks.AddRange(envelopeGraphsSls.FlowDoc.Blocks.ToList());
                });
            }

            // Progress advances once per call, and only when the envelope has SLS phases, after
            // the SLS block whether or not graphs were printed.
            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }
    }

    /// <summary>
    /// Prints the steel-design graphs for the selected envelope. For ULS it renders AsLong into
    /// Chart1 and AsTrans into Chart2; for SLS it renders only AsLong into Chart1.
    /// </summary>
    private void PrintPhaseDesignSteel(IScageFile currentFile, bool printPhaseDesignSteelGraph, int itemsToPrint,
        ref int printedItems)
    {
        var envelope = currentFile.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope;

        var hasUlsPhases = currentFile.ProjectCaseManager.CurrentCase.ScageProject.Phasage
            .GetPhasesForEnvelope(envelope).Any(x => x.LimitState is EnumLimitState.Uls or EnumLimitState.Sls_Uls);
        if (hasUlsPhases)
        {
            // Like the concrete design, the view model is loaded, switched to ULS, reloaded
            // synchronously and set to graph mode before anything is rendered.
            var vm = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISteelSectionsTabViewModel>();
            vm.SetDatas(currentFile);
            vm.Update();

            vm.ChangeSlsUlsToUlsCommand.Execute(null);
            vm.ReloadResultsSync();
            vm.ShowGraphTable = EnumGraphTable.Graph;
            vm.Refresh();

            // The section is declared outside the lambdas because it is built in one dispatcher
            // call and appended in a later one. It is built even when the graph flag is false.
            SteelDesignGraphSection? steelDesignGraphs = null;
            _dispatcher.SafeInvoke(() =>
            {
                steelDesignGraphs = new SteelDesignGraphSection();
                steelDesignGraphs.DocSection.DataContext = vm;
                steelDesignGraphs.SetEnvelope(envelope);
                string envelopeType = LocalizationProvider.Get($"EnumUlsSituation_{envelope.UlsSituation}");
                steelDesignGraphs.UlsSlsText.BoundText = LocalizationProvider.Get("Uls") + " - " + envelopeType;
                PrintUtils.RenderGraphSafe(steelDesignGraphs.ParentGrid, steelDesignGraphs.Chart1, vm.AsLong.OxyModel);
                PrintUtils.RenderGraphSafe(steelDesignGraphs.ParentGrid, steelDesignGraphs.Chart2, vm.AsTrans.OxyModel);
            });
            if (printPhaseDesignSteelGraph)
            {
                _dispatcher.SafeInvoke(() =>
                {
                    _flowToPrint.FlowDoc.Blocks.AddRange(steelDesignGraphs.FlowDoc.Blocks.ToList());
                });

                // Progress advances only when the graph was appended, once per limit state, so an
                // envelope can advance it up to twice here.
                printedItems++;
                _synchronize(itemsToPrint, printedItems);
            }
        }

        var hasSlsPhases = currentFile.ProjectCaseManager.CurrentCase.ScageProject.Phasage
            .GetPhasesForEnvelope(envelope).Any(x => x.LimitState is EnumLimitState.Sls or EnumLimitState.Sls_Uls);
        if (hasSlsPhases)
        {
            var vm = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISteelSectionsTabViewModel>();
            vm.SetDatas(currentFile);
            vm.Update();

            vm.ChangeSlsUlsToSlsCommand.Execute(null);
            vm.ReloadResultsSync();
            vm.ShowGraphTable = EnumGraphTable.Graph;
            vm.Refresh();

            // The SLS block mirrors the ULS block with a fresh view model, SLS labels and a single
            // chart.
            SteelDesignGraphSection? steelDesignGraphs = null;
            _dispatcher.SafeInvoke(() =>
            {
                steelDesignGraphs = new SteelDesignGraphSection();
                steelDesignGraphs.DocSection.DataContext = vm;
                steelDesignGraphs.SetEnvelope(envelope);
                string envelopeType = LocalizationProvider.Get($"EnumSlsSituation_{envelope.SlsSituation}");
                steelDesignGraphs.UlsSlsText.BoundText = LocalizationProvider.Get("Sls") + " - " + envelopeType;
                PrintUtils.RenderGraphSafe(steelDesignGraphs.ParentGrid, steelDesignGraphs.Chart1, vm.AsLong.OxyModel);
            });

            if (printPhaseDesignSteelGraph)
            {
                _dispatcher.SafeInvoke(() =>
                {
                    _flowToPrint.FlowDoc.Blocks.AddRange(steelDesignGraphs.FlowDoc.Blocks.ToList());
                });

                printedItems++;
                _synchronize(itemsToPrint, printedItems);
            }
        }
    }

    /// <summary>
    /// Prints one cross-section detail section per design parameter, using a fresh details view
    /// model for each index i whose selected design line is set to line i.
    /// </summary>
    private void PrintCrossSectionDetails(IScageFile currentFile, int itemsToPrint, ref int printedItems)
    {
        // The loop bound is the calculator's parameter count, which is the count CountItemsToPrint
        // uses, while the lines come from the view model.
        for (int i = 0; i < currentFile.ProjectCaseManager.CurrentCase.ScageProject.CrossSectionsCalculator.DesignParameters.Count; i++)
        {
            var crossSectionsVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICalculationDetailsViewModel>();
            crossSectionsVm.DisconnectMessaging();
            crossSectionsVm.SetDatas(currentFile);
            crossSectionsVm.Update();
            // When the view model has fewer design lines than there are parameters, the loop stops
            // and the remaining indices produce no section and no progress.
            if (i >= crossSectionsVm.Design.DesignLines.Count)
            {
                break;
            }

            // Line i must be selected before rendering, because the charts below read results
            // through the selected line.
            crossSectionsVm.Design.SelectedLineDesignViewModel = crossSectionsVm.Design.DesignLines[i];

            _dispatcher.SafeInvoke(() =>
            {
                CrossSectionDetailsSection crossSection = new CrossSectionDetailsSection();
                crossSection.DocSection.DataContext = crossSectionsVm;
                // When the selected line is not an ICalculationDetailsLineDesignViewModel, neither
                // chart pair is rendered, but the section is still appended.
                var calculationsDetailsLineDesignVm = crossSectionsVm.Design.SelectedLineDesignViewModel as ICalculationDetailsLineDesignViewModel;
                // ULS charts go into Chart1 and Chart2 only when the line shows ULS; the switch
                // and RefreshSync run before rendering so the charts reflect ULS results.
                if (calculationsDetailsLineDesignVm != null && calculationsDetailsLineDesignVm.ShowUls)
                {
                    crossSectionsVm.ChangeSlsUlsToUlsCommand.Execute(null);
                    crossSectionsVm.RefreshSync();
                    PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart1, crossSectionsVm.CalculatorResultsCardViewModel.StrainChartUls.OxyModel);
                    PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart2, crossSectionsVm.CalculatorResultsCardViewModel.AsideDrawUls.OxyModel);
                }

                // SLS charts go into Chart3 and Chart4 when the line shows SLS. Here the switch
                // goes through the results card's own command, followed by another synchronous
                // refresh.
                if (calculationsDetailsLineDesignVm != null && calculationsDetailsLineDesignVm.ShowSls)
                {
                    crossSectionsVm.CalculatorResultsCardViewModel.ChangeSlsUlsToSlsCommand.Execute(null);
                    crossSectionsVm.RefreshSync();
                    PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart3, crossSectionsVm.CalculatorResultsCardViewModel.StrainChartSls.OxyModel);
                    PrintUtils.RenderGraphSafe(crossSection.ParentGrid, crossSection.Chart4, crossSectionsVm.CalculatorResultsCardViewModel.AsideDrawSls.OxyModel);
                }
                _flowToPrint.FlowDoc.Blocks.AddRange(crossSection.FlowDoc.Blocks.ToList());
            });
            // Progress advances once per printed design line, even when neither limit state was
            // rendered.
            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }
    }

    /// <summary>
    /// Prints the module 2 cage: first the cage properties, then for each cage element its drawing,
    /// properties and listing tables, and finally the synthesis tables and the listing synthesis.
    /// </summary>
    private void PrintCageModule2(IScageFile currentFile, int itemsToPrint, ref int printedItems)
    {
        // The editor view model supplies the cage properties and element list, and the listing
        // view model supplies per-element listings and the total synthesis.
        var mod2Vm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IModule2EditorViewModel>();
        mod2Vm.SetDatas(currentFile);
        mod2Vm.Update();
        mod2Vm.Refresh();

        var vm = CommonServiceLocator.ServiceLocator.Current.GetInstance<IModule2ListingViewModel>();
        vm.SetDatas(currentFile);
        vm.Update();
        vm.Refresh();

        _dispatcher.SafeInvoke(() =>
        {
            RectangularCagePropertiesSection rectangularCageProperties = new RectangularCagePropertiesSection();
            rectangularCageProperties.DocSection.DataContext = mod2Vm.CageEditorViewModel;
            _flowToPrint.FlowDoc.Blocks.AddRange(rectangularCageProperties.FlowDoc.Blocks.ToList());
        });


        // A new editor view model is created per element and pointed at it with SetCurrentElement,
        // so its drawing service and element editor describe only that element.
        foreach (var item in mod2Vm.CageEditorViewModel.CageElementItems)
        {
            var containerVm = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICageEditorViewModel>();
            containerVm.SetDatas(currentFile);
            containerVm.SetCurrentElement(item);
            containerVm.Refresh();

            // The title joins the localised "Section" and "Element" words with the element's
            // number.
            PrintSectionVm vmPrintSection = new PrintSectionVm
            {
                DrawingService = containerVm.CurrentCageElementEditorViewModel.DrawingService,
                Title = $"{LocalizationProvider.Get("Section")} {LocalizationProvider.Get("Element")} {item.Number}",
            };

            _dispatcher.SafeInvoke(() =>
            {
                // The drawing is rendered at 640 by 175 into the report.
                PrintUtils.RenderInteractiveDrawing(vmPrintSection, _flowToPrint, 640, 175);
            });
            _dispatcher.SafeInvoke(() =>
            {
                RectangularCageElementProperties rectangularCageElementProperties = new RectangularCageElementProperties();
                rectangularCageElementProperties.DocSection.DataContext = containerVm.CurrentCageElementEditorViewModel;
                _flowToPrint.FlowDoc.Blocks.AddRange(rectangularCageElementProperties.FlowDoc.Blocks.ToList());
            });

            // Listing items are matched to elements by position, so ElementListingItems must be in
            // the same order as CageElementItems and at least as long. If an element appears
            // twice, IndexOf returns its first position.
            var listItem = vm.ElementListingItems[mod2Vm.CageEditorViewModel.CageElementItems.IndexOf(item)];
            var tableData = ListingElementRenderer.GetTableData(listItem, vm);
            _dispatcher.SafeInvoke(() =>
            {
                // Render can return several documents for one table; each is wrapped in its own
                // table section carrying the same element listing title.
                foreach (var doc in DocumentRenderer.Render(tableData, 13, 80))
                {
                    {
                        TablePrintSection docSection = new TablePrintSection();
                        TablePrintSectionVm sectionVm = new TablePrintSectionVm
                        {
                            Title = LocalizationProvider.Get("ElementsListing") + " - " + listItem.ListingTitle
                        };
                        docSection.DocSection.DataContext = sectionVm;
                        sectionVm.RaiseAll();

                        docSection.InnerStack.Children.Add(doc);
                        _flowToPrint.FlowDoc.Blocks.AddRange(docSection.FlowDoc.Blocks.ToList());
                    }
                }
            });

            // Progress advances once per cage element, and once more after the synthesis below.
            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        // The synthesis table is built from the listing view model's bar totals, outside the
        // dispatcher call, in the same way as the element tables.
        var tableData1 = ListingElementRenderer.GetSynthesisTableData(vm.BarTotalSynthesis, vm);
        _dispatcher.SafeInvoke(() =>
        {
            foreach (var doc in DocumentRenderer.Render(tableData1, 13, 80))
            {
                TablePrintSection docSection = new TablePrintSection();
                TablePrintSectionVm sectionVm = new TablePrintSectionVm
                {
                    Title = LocalizationProvider.Get("SynthesisTitle")
                };
                docSection.DocSection.DataContext = sectionVm;
                sectionVm.RaiseAll();

                docSection.InnerStack.Children.Add(doc);
                docSection.UpdateLayout();
                _flowToPrint.FlowDoc.Blocks.AddRange(docSection.FlowDoc.Blocks.ToList());
            }

            ListingSynthesisSection rectangularCageListing = new ListingSynthesisSection();
            // A separate listing view model is loaded inside the dispatcher call and bound to the
            // listing synthesis section, which is appended after the synthesis tables.
            var mod2Listing = CommonServiceLocator.ServiceLocator.Current.GetInstance<IModule2ListingViewModel>();
            mod2Listing.SetDatas(currentFile);
            mod2Listing.Update();
            mod2Listing.Refresh();
            rectangularCageListing.DocSection.DataContext = mod2Listing;
            _flowToPrint.FlowDoc.Blocks.AddRange(rectangularCageListing.FlowDoc.Blocks.ToList());
        });

        printedItems++;
        _synchronize(itemsToPrint, printedItems);
    }

    /// <summary>
    /// Prints one cross-section drawing per personalised level of the cage, from the highest level
    /// to the lowest, with a progress step for each.
    /// </summary>
    private void PrintSectionDrawings(IScageFile currentFile, int itemsToPrint, ref int printedItems)
    {
        var scageProject = currentFile.ProjectCaseManager.CurrentCase.ScageProject;
        var infos = currentFile.ProjectInfos;
        var rCage = scageProject.Cage;
        // The scale uses the cage width in centimetres for X and the thickness in centimetres
        // times 1.15 for Y, with a 0.05 margin. For example, width 200 cm and thickness 60 cm give
        // XScale 200 and YScale 69.
        var scale = new ScalingParameters
        {
            XScale = rCage.CageProperties.Width.Centimeters,
            YScale = rCage.CageProperties.Thickness.Centimeters * 1.15,
            ScalingMargin = 0.05
        };

        var unit = MeterLengthDataFormater.GetUnit(infos.UnitSystem);
        foreach (var level in rCage.PersonnalizedLevels.OrderByDescending(n => n.Meters))
        {
            // The drawing service is resolved under the key named after
            // EnumSectionZone.PersonnalizedLevel, and a new one is set up for each level with the
            // cage and that level.
            var drawingVM = CommonServiceLocator.ServiceLocator.Current.GetInstance<IDrawingService<Tuple<IRectangularCage, UnitsNet.Length>, IScageProject>>(EnumSectionZone.PersonnalizedLevel.ToString());
            drawingVM.SetModel(new Tuple<IRectangularCage, UnitsNet.Length>(rCage, level), scageProject, scale, infos) ;
            // The level is formatted in the project's unit system, and the matching unit text is
            // appended after it in the title.
            string formatedLevel = DataFormatter.Formater(level, EnumDataFormat.MeterLength).Get(infos.UnitSystem, "");

            PrintSectionVm vmPrintSection = new PrintSectionVm
            {
                DrawingService = drawingVM,
                Title = $"{LocalizationProvider.Get("SectionDrawings")} : {LocalizationProvider.Get("Level")} = {formatedLevel} {unit}",
            };
            _dispatcher.SafeInvoke(() =>
            {
                PrintUtils.RenderInteractiveDrawing(vmPrintSection, _flowToPrint, 640, 175);
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }
    }

    /// <summary>
    /// Reloads the shared cage results and then renders Chart1 and Chart2 of the module 2 graph
    /// section from the view model's LongitudinalGraph and TransversalGraph models.
    /// </summary>
    private void PrintCageGraphs(ICageResultViewModel vmCageResult, int itemsToPrint, ref int printedItems)
    {
        vmCageResult.ReloadResults();

        _dispatcher.SafeInvoke(() =>
        {
            Module2GraphResults module2GraphSection = new Module2GraphResults();
            module2GraphSection.DocSection.DataContext = vmCageResult;
            PrintUtils.RenderGraphSafe(module2GraphSection.ParentGrid, module2GraphSection.Chart1, vmCageResult.LongitudinalGraph.OxyModel);
            PrintUtils.RenderGraphSafe(module2GraphSection.ParentGrid, module2GraphSection.Chart2, vmCageResult.TransversalGraph.OxyModel);

            _flowToPrint.FlowDoc.Blocks.AddRange(module2GraphSection.FlowDoc.Blocks.ToList());
        });

        printedItems++;
        _synchronize(itemsToPrint, printedItems);
    }

    /// <summary>
    /// Renders the elevation from the shared cage result view model's drawing service at 640 by
    /// 850, taller than the 175 used for section drawings.
    /// </summary>
    private void PrintCageElevation(ICageResultViewModel vmCageResult, int itemsToPrint, ref int printedItems)
    {
        PrintSectionVm vmPrintSection1 = new PrintSectionVm
        {
            DrawingService = vmCageResult.DrawingService,
            Title = LocalizationProvider.Get("ElevationView") + " : "
        };
        _dispatcher.SafeInvoke(() =>
        {
            PrintUtils.RenderInteractiveDrawing(vmPrintSection1, _flowToPrint, 640, 850);
        });

        printedItems++;
        _synchronize(itemsToPrint, printedItems);
    }

    /// <summary>
    /// Prints the ULS check section for the selected envelope from a newly loaded checks view
    /// model, with bending and shear allowance charts.
    /// </summary>
    private void PrintCageUlsResults(IScageFile currentFile, int itemsToPrint, ref int printedItems)
    {

        var vm = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICageUlsChecksViewModel>();
        vm.SetDatas(currentFile);
        vm.Update();
        vm.ReloadResults();
        // The name is read on the calling thread and captured by the lambda; with no selected
        // envelope it is null.
        var envelopeName = currentFile.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope?.Name;
        _dispatcher.SafeInvoke(() =>
        {
            CageUlsChecksSection cageUlsChecks = new CageUlsChecksSection();
            cageUlsChecks.DocSection.DataContext = vm;
            cageUlsChecks.EnvelopeNameText.BoundText = envelopeName;
            PrintUtils.RenderGraphSafe(cageUlsChecks.ParentGrid, cageUlsChecks.Chart1, vm.AllowableBendingMomentChart.OxyModel);
            PrintUtils.RenderGraphSafe(cageUlsChecks.ParentGrid, cageUlsChecks.Chart2, vm.AllowableShearChart.OxyModel);
            _flowToPrint.FlowDoc.Blocks.AddRange(cageUlsChecks.FlowDoc.Blocks.ToList());
        });

        printedItems++;
        _synchronize(itemsToPrint, printedItems);
    }

    /// <summary>
    /// Prints the SLS checks for the selected envelope in two sections: moment and steel stress
    /// charts first, then concrete stress and, when it is visible, crack opening.
    /// </summary>
    private void PrintCageSlsResults(IScageFile currentFile, int itemsToPrint, ref int printedItems)
    {
        var vm = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICageChecksViewModel>();
        vm.SetDatas(currentFile);
        vm.Update();
        vm.ReloadResults();
        var slsEnvelope = currentFile.ProjectCaseManager.CurrentCase.ScageProject.Phasage.SelectedEnvelope;
        var envelopeName = slsEnvelope?.Name;
        // Without a selected envelope, both the name and the situation label stay empty for
        // display, so the section is still printed.
        var slsSituationLabel = slsEnvelope != null
            ? LocalizationProvider.Get($"EnumSlsSituation_{slsEnvelope.SlsSituation}")
            : string.Empty;
        // Visibility is read once before the dispatcher call, and that same value drives both the
        // section's layout and whether Chart2 is rendered.
        bool showCrackOpening = vm.IsCrackOpeningVisible;
        _dispatcher.SafeInvoke(() =>
        {
            Mod2CheckGraphsPart1 part1 = new Mod2CheckGraphsPart1();
            part1.DocSection.DataContext = vm;
            part1.EnvelopeNameText.BoundText = envelopeName;
            part1.SituationText.BoundText = slsSituationLabel;
            PrintUtils.RenderGraphSafe(part1.ParentGrid, part1.Chart1, vm.AllowableMomentChart.OxyModel);
            PrintUtils.RenderGraphSafe(part1.ParentGrid, part1.Chart2, vm.SteelStressCheckChart.OxyModel);
            _flowToPrint.FlowDoc.Blocks.AddRange(part1.FlowDoc.Blocks.ToList());

            Mod2CheckGraphsPart2 part2 = new Mod2CheckGraphsPart2();
            part2.DocSection.DataContext = vm;
            part2.EnvelopeNameText.BoundText = envelopeName;
            part2.SituationText.BoundText = slsSituationLabel;
            part2.SetCrackOpeningVisible(showCrackOpening);
            PrintUtils.RenderGraphSafe(part2.ParentGrid, part2.Chart1, vm.ConcreteStressCheckChart.OxyModel);
            if (showCrackOpening)
            {
                PrintUtils.RenderGraphSafe(part2.ParentGrid, part2.Chart2, vm.CrackOpeningCheckChart.OxyModel);
            }
            _flowToPrint.FlowDoc.Blocks.AddRange(part2.FlowDoc.Blocks.ToList());
        });

        printedItems++;
        _synchronize(itemsToPrint, printedItems);
    }
}
