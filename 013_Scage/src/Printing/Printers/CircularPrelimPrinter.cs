/*
 * Prints the circular preliminary design case into a shared flow document. It has two parts, pile
 * preliminary design and the interaction diagram generator, and a flag on the print case switches
 * each one on. For each part, a view model is resolved from the service locator, disconnected from
 * messaging, fed the current file and reloaded synchronously. Each visual section is then built
 * inside DispatcherHelper.SafeInvoke on _dispatcher and appended to _flowToPrint. Progress is kept
 * in the printedItems counter, which is passed by ref through every method. After each counted
 * step, _synchronize reports that counter against the total from CountItemsToPrint.
 */
using Providers.Calculation;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using CommonServiceLocator;
using ScageCustomControls;
using Scage.Printing.Sections;
using Scage.Printing.Sections.Case.Circular;
using SydeNo.Localisation;
using SydeNo.Threading;
using ViewModels.ViewModel;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using ViewModels.ViewModel.Print;

namespace Scage.Printing.Printers
{
    /// <summary>
    /// Holds no fields of its own: the print case flags, the target document, the progress callback
    /// and the dispatcher all come from CasePrinter.
    /// </summary>
    public class CircularPrelimPrinter : CasePrinter
    {
        public CircularPrelimPrinter(IPrintWizardViewModel printWizard, IPrintCaseViewModel scagePrintCase, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
            : base(printWizard, scagePrintCase, flowToPrint, synchronize, dispatcher)
        {
        }

        /// <summary>
        /// The two parts run in a fixed order, pile design first. Each is skipped on its own flag,
        /// and printedItems accumulates across both.
        /// </summary>
        protected override void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            if (PrintCase.PilePreliminaryDesign)
            {
                PrintPilePreliminaryDesign(currentFile, itemsToPrint, ref printedItems);
            }

            if (PrintCase.InteractionDiagramGenerator)
            {
                PrintInteractionDiagramGenerator(currentFile, itemsToPrint, ref printedItems);
            }
        }

        /// <summary>
        /// Wait blocks the calling thread until the calculation task completes, so the printer only
        /// continues once the calculation has finished. A fault in the task surfaces here as an
        /// exception from Wait.
        /// </summary>
        protected override void Calculate(IScageFile currentFile)
        {
            var scageCalculationProvider = ServiceLocator.Current.GetInstance<IScageCalculationProvider>();
            scageCalculationProvider.Calculate(false, currentFile, false).Wait();
        }

        /// <summary>
        /// Reads both result sets from files under the project path for the current case id and
        /// stores them on the case's circular preliminary design. It returns false as soon as
        /// either result is null.
        /// </summary>
        protected override bool LoadResults(IScageFile currentFile)
        {
            var currentCase = currentFile.ProjectCaseManager.CurrentCase;
            var projectPath = currentFile.ProjectInfos.ProjectFilePath;
            var pilePreliminaryDesignResults = new CircularPrelimDesignFileResultProvider(projectPath, currentCase.Id).GetResults(null);

            if (pilePreliminaryDesignResults == null)
                return false;

            // Assigned before the second read, so if the interaction diagram results are missing,
            // the pile results are already stored when false is returned.
            currentCase.ScageProject.CircularPreliminaryDesign.PilePreliminaryDesignResults = pilePreliminaryDesignResults;

            var interactionDiagramGeneratorPreliminaryDesignResults = new CircularInteractionDiagramFileResultProvider(projectPath, currentCase.Id).GetResults(null);

            if (interactionDiagramGeneratorPreliminaryDesignResults == null)
                return false;

            currentCase.ScageProject.CircularPreliminaryDesign.InteractionDiagramGeneratorPreliminaryDesignResults = interactionDiagramGeneratorPreliminaryDesignResults;

            return true;
        }

        /// <summary>
        /// Each of the three general flags counts one item, and each enabled part adds four. For
        /// example, with every flag on the total is 1 + 1 + 1 + 4 + 4 = 11.
        /// </summary>
        public override int CountItemsToPrint()
        {
            var itemsToPrint = 0;

            if (PrintCase.GeneralData)
                itemsToPrint++;
            if (PrintCase.BehavioralLaw)
                itemsToPrint++;
            if (PrintCase.PartialFactors)
                itemsToPrint++;

            // Four matches the pile part's counted steps: search parameters, torsors, result
            // synthesis and the interaction diagrams.
            if (PrintCase.PilePreliminaryDesign)
                itemsToPrint += 4;

            if (PrintCase.InteractionDiagramGenerator)
                itemsToPrint += 4;

            return itemsToPrint;
        }

        #region Sections

        /// <summary>
        /// The view model is prepared before any section is built. The sections below read
        /// vm.SearchParameters and vm.Results only after these synchronous calls return.
        /// </summary>
        private void PrintPilePreliminaryDesign(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var vm = ServiceLocator.Current.GetInstance<IPilePreliminaryDesignTabViewModel>();
            vm.DisconnectMessaging();
            vm.SetDatas(currentFile);
            vm.Update();
            vm.Refresh();
            vm.ReloadResultsSync();

            // The empty Section with BreakPageBefore forces the part title onto a new page. ToList
            // copies the title's block list before AddRange adds those blocks to the target
            // document.
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var title = new TitleSection();
                title.Title.Text = LocalizationProvider.Get("PilePreliminaryDesign");
                _flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true});
                _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
            });

            PrintPreliminaryDesignSearchParameters(vm, itemsToPrint, ref printedItems);
            PrintPreliminaryDesignTorsors(currentFile, vm, itemsToPrint, ref printedItems);

            // Results are printed only when a synthesis table exists. Without it, the two result
            // items are never counted, so progress stops short of the four counted for this part.
            if (vm.Results?.SynthesisTable != null)
            {
                PrintPreliminaryDesignResults(currentFile, vm, itemsToPrint, ref printedItems);
            }
        }

        #region Results

        /// <summary>
        /// Opens a new page titled Results, then adds the synthesis table and one diagram page per
        /// synthesis line.
        /// </summary>
        private void PrintPreliminaryDesignResults(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var title = new TitleSection();
                title.Title.Text = LocalizationProvider.Get("Results");
                _flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
            });

            PrintPreliminaryDesignResultSynthesis(vm, itemsToPrint, ref printedItems);
            PrintPreliminaryDesignResultInteractionDiagrams(currentFile, vm, itemsToPrint, ref printedItems);
        }

        private void PrintPreliminaryDesignResultSynthesis(IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            // The table data is built on the calling thread, and only the rendering into grids
            // runs on the dispatcher.
            var tableDataTableSynthesis = PilePreliminaryDesignRenderer.GetTableSynthesisTableData(vm.Results);
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var grids = SydeNo.PrintingHelpers.FlowDocTable.DocumentRenderer.Render(tableDataTableSynthesis, 13, 80);

                // Render can return several grids for one table. Each grid gets its own
                // TablePrintSection carrying the same ResultsByPiles title, so every chunk repeats
                // the heading.
                foreach (var grid in grids)
                {
                    var section = new TablePrintSection();
                    var vmT = new TablePrintSectionVm() { Title = LocalizationProvider.Get("ResultsByPiles") };
                    section.DocSection.DataContext = vmT;
                    vmT.RaiseAll();
                    section.InnerStack.Children.Add(grid);
                    _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                }
            });

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        private void PrintPreliminaryDesignResultInteractionDiagrams(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm, int itemsToPrint,
            ref int printedItems)
        {
            // The loop is bounded by the tab view model's synthesis line count. For each index a
            // result view model is resolved and reloaded again, and then that line is selected on
            // it.
            for (int i = 0, iMax = vm.Results.SynthesisTable.Count; i < iMax; i++)
            {
                var resultVmForDisplay = CreatePilePreliminaryDesignResultViewModel(currentFile);

                // If the reloaded view model has fewer lines than the tab view model, the loop
                // ends here and the remaining lines are not printed.
                if (i >= resultVmForDisplay.SynthesisTable.Count)
                    break;

                // Selects line i with arguments 0, 0. Its diagrams and situation names fill the
                // first plot of each pair.
                resultVmForDisplay.SelectResultLineSync(resultVmForDisplay.SynthesisTable[i], 0, 0);

                // Each synthesis line starts on a new page with a header section bound to the
                // selected result view model.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var header = new PilePreliminaryDesignInteractionDiagramHeaderSection();
                    header.DocSection.DataContext = resultVmForDisplay;
                    _flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                    _flowToPrint.FlowDoc.Blocks.AddRange(header.FlowDoc.Blocks.ToList());
                });

                // Stays null unless several ULS or SLS situations exist. Every use of it below
                // sits under a branch that needs SeveralUlsSituation or SeveralSlsSituation, so it
                // is never read while null.
                IPilePreliminaryDesignResultViewModel? resultVmForDisplay2 = null;

                if (resultVmForDisplay.SeveralUlsSituation || resultVmForDisplay.SeveralSlsSituation)
                {
                    resultVmForDisplay2 = CreatePilePreliminaryDesignResultViewModel(currentFile);

                    // This break leaves the whole loop, not just this line. The single progress
                    // increment after the loop still runs.
                    if (i >= resultVmForDisplay2.SynthesisTable.Count)
                        break;

                    // The same line i is selected with arguments 1, 1. This view model supplies
                    // the second-situation diagrams, which are printed with an empty title and
                    // only a subtitle.
                    resultVmForDisplay2.SelectResultLineSync(resultVmForDisplay2.SynthesisTable[i], 1, 1);
                }

                // Slot 1 holds the ULS diagram when it is shown, otherwise the SLS diagram. Slot 2
                // holds the second ULS situation when there are several. Otherwise it holds the
                // SLS diagram when both are shown with a single SLS situation, or the second SLS
                // situation when ULS is hidden and there are several. In any other case it stays
                // empty.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var diagramsSection = new DualGraphSection();

                    if (resultVmForDisplay.ShowUlsInteractionDiagram)
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(diagramsSection, 1, resultVmForDisplay.UlsInteractionDiagram,
                            LocalizationProvider.Get("UlsInteractionDiagram"), resultVmForDisplay.SelectedUlsSituationName);
                    }
                    else
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(diagramsSection, 1, resultVmForDisplay.SlsInteractionDiagram,
                            LocalizationProvider.Get("SlsInteractionDiagram"), resultVmForDisplay.SelectedSlsSituationName);
                    }

                    if (resultVmForDisplay.SeveralUlsSituation)
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(diagramsSection, 2, resultVmForDisplay2.UlsInteractionDiagram, "",
                            resultVmForDisplay2.SelectedUlsSituationName);
                    }
                    else if (resultVmForDisplay.ShowUlsInteractionDiagram && resultVmForDisplay.ShowSlsInteractionDiagram && !resultVmForDisplay.SeveralSlsSituation)
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(diagramsSection, 2, resultVmForDisplay.SlsInteractionDiagram,
                            LocalizationProvider.Get("SlsInteractionDiagram"), resultVmForDisplay.SelectedSlsSituationName);
                    }
                    else if (!resultVmForDisplay.ShowUlsInteractionDiagram && resultVmForDisplay.SeveralSlsSituation)
                    {
                        PreparePreliminaryDesignResultInteractionDiagrams(diagramsSection, 2, resultVmForDisplay2.SlsInteractionDiagram, "",
                            resultVmForDisplay2.SelectedSlsSituationName);
                    }
                    _flowToPrint.FlowDoc.Blocks.AddRange(diagramsSection.FlowDoc.Blocks.ToList());

                    // A second pair is needed when SLS could not fit in the first. For example,
                    // ULS shown with two SLS situations gives ULS alone in the first pair and SLS
                    // situations 1 and 2 in the second.
                    if ((resultVmForDisplay.ShowUlsInteractionDiagram && resultVmForDisplay.SeveralSlsSituation)
                        || (resultVmForDisplay.SeveralUlsSituation && resultVmForDisplay.ShowSlsInteractionDiagram))
                    {
                        var diagramsSection2 = new DualGraphSection();
                        PreparePreliminaryDesignResultInteractionDiagrams(diagramsSection2, 1, resultVmForDisplay.SlsInteractionDiagram,
                            LocalizationProvider.Get("SlsInteractionDiagram"), resultVmForDisplay.SelectedSlsSituationName);
                        // Without several SLS situations, slot 2 of this second pair is left
                        // empty.
                        if (resultVmForDisplay.SeveralSlsSituation)
                        {
                            PreparePreliminaryDesignResultInteractionDiagrams(diagramsSection2, 2, resultVmForDisplay2.SlsInteractionDiagram, "",
                                resultVmForDisplay2.SelectedSlsSituationName);
                        }
                        
                        _flowToPrint.FlowDoc.Blocks.AddRange(diagramsSection2.FlowDoc.Blocks.ToList());
                    }
                });
            }

            // All diagram pages together count as one progress item, however many synthesis lines
            // were printed.
            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Resolves the result view model, binds it to the file and reloads it synchronously.
        /// Unlike the tab view model, it is given data before messaging is disconnected, and it
        /// gets no Refresh.
        /// </summary>
        private static IPilePreliminaryDesignResultViewModel CreatePilePreliminaryDesignResultViewModel(IScageFile currentFile)
        {
            var vm = ServiceLocator.Current.GetInstance<IPilePreliminaryDesignResultViewModel>();
            vm.SetDatas(currentFile);
            vm.DisconnectMessaging();
            vm.Update();
            vm.ReloadResultsSync();
            return vm;
        }

        /// <summary>
        /// A plotNumber of 1 fills the first title, subtitle and chart of the pair. Any other value
        /// fills the second.
        /// </summary>
        private void PreparePreliminaryDesignResultInteractionDiagrams(DualGraphSection resultSection, int plotNumber, SydeNo.GraphWithTable.ViewModel.IGraphWithTableViewModel graphVm, string title, string subTitle)
        {
            if (plotNumber == 1)
            {
                resultSection.Title1.Text = title;
                resultSection.SubTitle1.Text = subTitle;
                // The graph is drawn from the view model's OxyModel into the section's chart, with
                // ParentGrid passed alongside it.
                PrintUtils.RenderGraphSafe(resultSection.ParentGrid, resultSection.Chart1, graphVm.OxyModel);
            }
            else
            {
                resultSection.Title2.Text = title;
                resultSection.SubTitle2.Text = subTitle;
                PrintUtils.RenderGraphSafe(resultSection.ParentGrid, resultSection.Chart2, graphVm.OxyModel);
            }
        }

        #endregion Results

        #region Pile preliminary design

        #region SearchParameters

        /// <summary>
        /// The section binds straight to vm.SearchParameters, so it shows whatever values the tab
        /// view model holds after its reload.
        /// </summary>
        private void PrintPreliminaryDesignSearchParameters(IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new PilePreliminaryDesignResearchParametersSection();
                section.DocSection.DataContext = vm.SearchParameters;
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        #endregion SearchParameters

        #region Torsors

        /// <summary>
        /// Builds the torsor list from the view model and the project infos. It is split into
        /// titled table sections in the same way as the synthesis table.
        /// </summary>
        private void PrintPreliminaryDesignTorsors(IScageFile currentFile, IPilePreliminaryDesignTabViewModel vm, int itemsToPrint, ref int printedItems)
        {
            var tableDataTorsors = PilePreliminaryDesignRenderer.GetTorsorListTableData(vm, currentFile.ProjectInfos);

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var grids = SydeNo.PrintingHelpers.FlowDocTable.DocumentRenderer.Render(tableDataTorsors, 13, 80);

                foreach (var grid in grids)
                {
                    var section = new TablePrintSection();
                    var vmT = new TablePrintSectionVm() { Title = LocalizationProvider.Get("TorsorsToEvaluateByPile") };
                    section.DocSection.DataContext = vmT;
                    vmT.RaiseAll();
                    section.InnerStack.Children.Add(grid);
                    _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                }
            });

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        #endregion Torsors

        #endregion

        #endregion

        #region InteractionDiagramGenerator

        /// <summary>
        /// The steps follow the pile part: prepare the view model, add a part title on a new page,
        /// print the search parameters, then add a Results title on a new page.
        /// </summary>
        private void PrintInteractionDiagramGenerator(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var vm = ServiceLocator.Current.GetInstance<IInteractionDiagramGeneratorPreliminaryDesignTabViewModel>();
            vm.DisconnectMessaging();
            vm.SetDatas(currentFile);
            vm.Update();
            vm.Refresh();
            vm.ReloadResultsSync();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var title = new TitleSection();
                title.Title.Text = LocalizationProvider.Get("InteractionDiagramGenerator");
                _flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
            });

            PrintInteractionDiagramGeneratorSearchParameters(vm, itemsToPrint, ref printedItems);
            
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var title2 = new TitleSection();
                title2.Title.Text = LocalizationProvider.Get("Results");
                _flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(title2.FlowDoc.Blocks.ToList());
            });

            // The Results title has already been added, so with no results that page stays empty
            // and no further items are counted.
            if (vm.Results?.Results == null)
                return;

            // Two torsor tables are printed, ULS first and then SLS, each with its own localized
            // title and each counted as one item.
            PrintInteractionDiagramGeneratorResultsTorsors(currentFile, vm.Results, EnumSlsUls.Uls, LocalizationProvider.Get("UlsTorsors"), itemsToPrint, ref printedItems);
            PrintInteractionDiagramGeneratorResultsTorsors(currentFile, vm.Results, EnumSlsUls.Sls, LocalizationProvider.Get("SlsTorsors"), itemsToPrint, ref printedItems);
            PrintInteractionDiagramGeneratorResults(currentFile, vm.Results, itemsToPrint, ref printedItems);
        }

        #region Results

        /// <summary>
        /// Same preparation order as the pile result helper: data first, then messaging
        /// disconnected, update and synchronous reload.
        /// </summary>
        private static IInteractionDiagramGeneratorPreliminaryDesignResultViewModel CreateInteractionDiagramGeneratorResultViewModel(IScageFile currentFile)
        {
            var vm = ServiceLocator.Current.GetInstance<IInteractionDiagramGeneratorPreliminaryDesignResultViewModel>();
            vm.SetDatas(currentFile);
            vm.DisconnectMessaging();
            vm.Update();
            vm.ReloadResultsSync();
            return vm;
        }

        /// <summary>
        /// The slsUls argument picks which torsor set the renderer extracts. The title argument is
        /// reused as the heading of every grid chunk.
        /// </summary>
        private void PrintInteractionDiagramGeneratorResultsTorsors(IScageFile currentFile, IInteractionDiagramGeneratorPreliminaryDesignResultViewModel vm, EnumSlsUls slsUls,
            string title, int itemsToPrint, ref int printedItems)
        {
            var tableDataTorsors = InteractionDiagramGeneratorRenderer.GetResultTorsorTabledata(vm, slsUls, currentFile.ProjectInfos);

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var grids = SydeNo.PrintingHelpers.FlowDocTable.DocumentRenderer.Render(tableDataTorsors, 13, 80);

                foreach (var grid in grids)
                {
                    var section = new TablePrintSection();
                    var vmT = new TablePrintSectionVm() { Title = title };
                    section.DocSection.DataContext = vmT;
                    vmT.RaiseAll();
                    section.InnerStack.Children.Add(grid);
                    _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
                }
            });

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        private void PrintInteractionDiagramGeneratorResults(IScageFile currentFile, IInteractionDiagramGeneratorPreliminaryDesignResultViewModel vm, int itemsToPrint,
            ref int printedItems)
        {
            // Each result line gets two freshly reloaded view models, one selecting the line with
            // 0, 0 and the other with 1, 1. Unlike the pile part, the second one is always
            // created.
            for (int i = 0, iMax = vm.Results.Count; i < iMax; i++)
            {
                var resultVm = CreateInteractionDiagramGeneratorResultViewModel(currentFile);

                // Either view model having fewer lines than vm.Results ends the whole loop early,
                // and the items for the remaining lines are never reported.
                if (i >= resultVm.Results.Count)
                    break;

                resultVm.SelectResultLineSync(resultVm.Results[i], 0, 0);

                var resultVm2 = CreateInteractionDiagramGeneratorResultViewModel(currentFile);

                if (i >= resultVm2.Results.Count)
                    break;

                resultVm2.SelectResultLineSync(resultVm2.Results[i], 1, 1);

                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var title = new TitleSection();
                    // The page title shows the first view model's selected diameter followed by
                    // its length unit, for example "Diameter : 0.8 m" when those are the values.
                    title.Title.Text = $"{LocalizationProvider.Get("Diameter")} : {resultVm.SelectedResultLine.Diameter} {resultVm.LengthUnit}";
                    _flowToPrint.FlowDoc.Blocks.Add(new Section { BreakPageBefore = true });
                    _flowToPrint.FlowDoc.Blocks.AddRange(title.FlowDoc.Blocks.ToList());
                });

                // Four single-graph sections are added in the order ULS 1, ULS 2, SLS 1, SLS 2.
                // Only the first of each pair carries a title, and the second shows just its
                // situation name.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var ulsSection = new GraphSection();
                    ulsSection.Title.Text = LocalizationProvider.Get("UlsInteractionDiagram");
                    ulsSection.SubTitle.Text = resultVm.SelectedUlsSituationName;
                    PrintUtils.RenderGraphSafe(ulsSection.ParentGrid, ulsSection.Chart, resultVm.UlsInteractionDiagram.OxyModel);
                    _flowToPrint.FlowDoc.Blocks.AddRange(ulsSection.FlowDoc.Blocks.ToList());

                    var ulsSection2 = new GraphSection();
                    ulsSection2.SubTitle.Text = resultVm2.SelectedUlsSituationName;
                    PrintUtils.RenderGraphSafe(ulsSection2.ParentGrid, ulsSection2.Chart, resultVm2.UlsInteractionDiagram.OxyModel);
                    _flowToPrint.FlowDoc.Blocks.AddRange(ulsSection2.FlowDoc.Blocks.ToList());

                    var slsSection = new GraphSection();
                    slsSection.Title.Text = LocalizationProvider.Get("SlsInteractionDiagram");
                    slsSection.SubTitle.Text = resultVm.SelectedSlsSituationName;
                    PrintUtils.RenderGraphSafe(slsSection.ParentGrid, slsSection.Chart, resultVm.SlsInteractionDiagram.OxyModel);
                    _flowToPrint.FlowDoc.Blocks.AddRange(slsSection.FlowDoc.Blocks.ToList());

                    var slsSection2 = new GraphSection();
                    slsSection2.SubTitle.Text = resultVm2.SelectedSlsSituationName;
                    PrintUtils.RenderGraphSafe(slsSection2.ParentGrid, slsSection2.Chart, resultVm2.SlsInteractionDiagram.OxyModel);
                    _flowToPrint.FlowDoc.Blocks.AddRange(slsSection2.FlowDoc.Blocks.ToList());
                });

                // Unlike the pile part, progress advances once per result line. The items reported
                // for this part therefore depend on how many lines are printed.
                printedItems++;
                _synchronize.Invoke(itemsToPrint, printedItems);
            }
        }

        #endregion Results

        #region SearchParameters

        /// <summary>
        /// The section binds directly to the tab view model's search parameters and counts as one
        /// progress item.
        /// </summary>
        private void PrintInteractionDiagramGeneratorSearchParameters(IInteractionDiagramGeneratorPreliminaryDesignTabViewModel vm, int itemsToPrint,
            ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new InteractionDiagramSearchParametersSection();
                section.DocSection.DataContext = vm.SearchParameters;
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            });

            printedItems++;
            _synchronize.Invoke(itemsToPrint, printedItems);
        }

        #endregion SearchParameters

        #endregion
    }
}
