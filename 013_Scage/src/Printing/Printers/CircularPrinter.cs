/*
 * Adds the circular-cage sections of one case to a shared print flow document and reports progress
 * as each section is finished. The class fills in three hooks of the base case printer. Calculate
 * blocks on a module 2 calculation. LoadResults reads the stored results. CountItemsToPrint gives
 * the total that progress is measured against. PrintSpecificData runs in a fixed order: envelope
 * list, phase design for each envelope, cage validation, cage composition, elevation, available
 * sections, then ULS/SLS results and interaction diagrams for each envelope. Data is gathered from
 * view models obtained through the service locator, while the WPF sections are built inside calls
 * through _dispatcher. Each print method adds one or more blocks to _flowToPrint.FlowDoc and most
 * then advance printedItems through _synchronize.
 */
using System;
using System.Collections.Generic;
using Scage.Printing.Sections.Case.Circular;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Localisation;
using SydeNo.PrintingHelpers.FlowDocTable;
using SydeNo.Threading;
using ViewModels.Helpers;
using ViewModels.ViewModel;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.CircularSteelSections;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.SteelSections;
using CommonServiceLocator;
using Providers.Files.Results;
using Providers.Validation.ModelValidation.CircularCage;
using Providers.Calculation;
using System.Windows.Documents;
using Providers.DataFormater;
using System.Windows;
using System.Windows.Controls;
using SydeNo.Validation;
using ViewModels.ViewModel.Print;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using System.Linq;
using System.Windows.Threading;
using UnitsNet;


namespace Scage.Printing.Printers
{
    /// <summary>
    /// Holds no state of its own. Every method writes into the inherited _flowToPrint document and
    /// reports progress through the inherited _synchronize callback. WPF sections are created only
    /// inside calls through the inherited _dispatcher.
    /// </summary>
    public class CircularPrinter : CasePrinter
    {
        /// <summary>
        /// All arguments go straight to the base printer, which keeps the print wizard, the case
        /// selections (PrintCase), the target document, the progress callback and the dispatcher.
        /// </summary>
        public CircularPrinter(IPrintWizardViewModel printWizard, IPrintCaseViewModel scagePrintCase, Scage.Printing.Sections.MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
            : base(printWizard, scagePrintCase, flowToPrint, synchronize, dispatcher)
        { }

        /// <summary>
        /// Drives the case-specific part of the printout in a fixed order, so the printed document
        /// follows that order. printedItems is passed by reference to every print method, so the
        /// running count stays shared across sections and reaches _synchronize as one sequence. If
        /// the circular cage fails validation, only the envelope list and the phase design pages
        /// are printed, and the method returns before any cage or result section.
        /// </summary>
        protected override void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var currentProject = currentFile.ProjectCaseManager.CurrentCase.ScageProject;
            var phasage = currentProject.Phasage;

            // The envelope list is a single item, printed before any envelope is selected.
            if (PrintCase.EnvelopesList)
                PrintEnvelopeList(currentFile, itemsToPrint, ref printedItems);

            // Phase design is printed once for each envelope. PrintPhaseDesign reads the envelope
            // from Phasage.SelectedEnvelope, not from a parameter, so the selection must be set
            // before the call.
            foreach (var envelope in phasage.Envelopes)
            {
                currentProject.Phasage.SelectedEnvelope = envelope;
                if (PrintCase.PhaseDesignGraph || PrintCase.PhaseDesignTable)
                    PrintPhaseDesign(currentFile, PrintCase.PhaseDesignGraph, itemsToPrint, ref printedItems);
            }

            // Validation runs on the project's circular cage with the project and its infos. A
            // false result stops all cage-dependent output below.
            var circularCageValidatable = new ValidatableCircularCage(currentProject.CircularCage, currentProject, currentFile.ProjectInfos);
            if (!circularCageValidatable.Validate())
                return;

            // One steel-sections view model is prepared once and shared by the composition,
            // elevation and available-sections prints. It is loaded from the file, updated,
            // refreshed and has its results reloaded synchronously, in that order, before any of
            // them reads it.
            var circularSteelSectionsTabViewModel = ServiceLocator.Current.GetInstance<ICircularSteelSectionsTabViewModel>();
            circularSteelSectionsTabViewModel.SetDatas(currentFile);
            circularSteelSectionsTabViewModel.Update();
            circularSteelSectionsTabViewModel.Refresh();
            circularSteelSectionsTabViewModel.ReloadResultsSync();

            if (PrintCase.CageComposition)
                PrintCageComposition(currentFile, circularSteelSectionsTabViewModel, itemsToPrint, ref printedItems);

            if (PrintCase.CircularElevation)
                PrintCageElevation(circularSteelSectionsTabViewModel, itemsToPrint, ref printedItems);

            // After the phase-design loop, SelectedEnvelope holds the last envelope in the list
            // when the list is not empty. These graphs are therefore tied to that envelope.
            if (PrintCase.AvailableSectionsGraphs)
                PrintAvailableSectionsGraphs(circularSteelSectionsTabViewModel, currentProject.Phasage.SelectedEnvelope, itemsToPrint, ref printedItems);

            // --- ULS and SLS Results ---
            foreach (var envelope in phasage.Envelopes)
            {
                currentProject.Phasage.SelectedEnvelope = envelope;

                // An envelope gets a ULS page only if at least one of its phases has the Uls or
                // Sls_Uls limit state. Sls_Uls phases make both checks true, so such an envelope
                // gets both pages.
                if (PrintCase.UlsResult && currentProject.Phasage.GetPhasesForEnvelope(envelope).Any(x => x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.Sls_Uls))
                    PrintUlsResults(currentFile, envelope, itemsToPrint, ref printedItems);

                // Same test for SLS: the envelope needs a phase with the Sls or Sls_Uls limit
                // state.
                if (PrintCase.SlsResult && currentProject.Phasage.GetPhasesForEnvelope(envelope).Any(x => x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.Sls_Uls))
                    PrintSlsResults(currentFile, envelope, itemsToPrint, ref printedItems);
            }

            // --- Interaction Diagrams ---
            if (PrintCase.InteractionDiagrams)
            {
                // Each envelope is selected before its diagrams are printed.
                // PrintInteractionDiagrams still takes the envelope explicitly and restores only
                // the cage level it changes, not the envelope.
                foreach (var envelope in phasage.Envelopes)
                {
                    currentProject.Phasage.SelectedEnvelope = envelope;
                    PrintInteractionDiagrams(currentFile, envelope, itemsToPrint, ref printedItems);
                }
            }
        }

        /// <summary>
        /// Runs the module 2 calculation for the file and blocks the calling thread until the
        /// returned task completes. Wait rethrows any failure of the task wrapped in an
        /// AggregateException.
        /// </summary>
        protected override void Calculate(IScageFile currentFile)
        {
            var ratiosProvider = ServiceLocator.Current.GetInstance<IScageCalculationProvider>();
            ratiosProvider.CalculateModule2(true, currentFile).Wait();
        }

        protected override bool LoadResults(IScageFile currentFile)
        {
            // Read as the circular result screens read them: the module 1 circular results of
            // each envelope (false when an envelope has none, so the case is calculated).
            return ResultsLoaderHelper.LoadAllResults(currentFile);
        }

        /// <summary>
        /// Predicts how many progress steps the print methods will report, so _synchronize can show
        /// printedItems out of this total. Options printed once add 1, and per-envelope options add
        /// the envelope count. For example, 2 envelopes with EnvelopesList, PhaseDesignGraph and
        /// UlsResult selected give 1 + 2 + 2 = 5.
        /// </summary>
        public override int CountItemsToPrint()
        {
            // The count is read from the case held by PrintCase, not from a file argument, so it
            // reflects the case being configured for printing.
            var nbEnvelopes = PrintCase.Case.ScageProject.Phasage.Envelopes.Count;

            int itemsToPrint = 0;
            if (PrintCase.GeneralData) itemsToPrint++;
            if (PrintCase.BehavioralLaw) itemsToPrint++;
            if (PrintCase.PartialFactors) itemsToPrint++;

            if (PrintCase.EnvelopesList) itemsToPrint++;
            if (PrintCase.PhaseDesignGraph) itemsToPrint += nbEnvelopes;
            if (PrintCase.PhaseDesignTable) itemsToPrint += nbEnvelopes;

            if (PrintCase.CageComposition) itemsToPrint++;
            if (PrintCase.AvailableSectionsGraphs) itemsToPrint++;
            if (PrintCase.CircularElevation) itemsToPrint++;

            // ULS and SLS are counted for every envelope here, even though PrintSpecificData
            // prints them only for envelopes with a matching phase.
            if (PrintCase.UlsResult) itemsToPrint += nbEnvelopes;
            if (PrintCase.SlsResult) itemsToPrint += nbEnvelopes;

            if (PrintCase.InteractionDiagrams) itemsToPrint += nbEnvelopes;

            return itemsToPrint;
        }

        /// <summary>
        /// Prints the phase-design graphs of the currently selected envelope, a ULS block and then
        /// an SLS block, each only if the envelope has a phase of that limit state. Each block sets
        /// up the phases-envelopes view model for its limit state, collects the force graphs the
        /// model shows, and lays them out three per row. Progress advances by one per call, whether
        /// or not anything was printed.
        /// </summary>
        private void PrintPhaseDesign(IScageFile currentFile, bool printPhaseDesignGraph, int itemsToPrint, ref int printedItems)
        {
            var currentProject = currentFile.ProjectCaseManager.CurrentCase.ScageProject;
            var envelope = currentProject.Phasage.SelectedEnvelope;

            // Uls and Sls_Uls phases both qualify for the ULS block.
            if (currentProject.Phasage.GetPhasesForEnvelope(envelope).Any(x => x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.Sls_Uls))
            {
                var vm = ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
                vm.SetDatas(currentFile);
                vm.Update();
                // The switch to ULS is executed after SetDatas and Update and before
                // ReloadResultsSync, so the reloaded results and the Show* flags read below belong
                // to ULS.
                vm.ChangeSlsUlsToUlsCommand.Execute(null);
                vm.ReloadResultsSync();
                // The view model is set to its graph display, matching the graphs rendered below.
                vm.ShowGraphTable = EnumGraphTable.Graph;

                if (printPhaseDesignGraph)
                {
                    Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection envelopeGraphs = null;

                    // Only graphs whose Show flag is true are added, in a fixed order: moments X,
                    // moments Y, axial forces, shear X, shear Y. Item1 is therefore true for every
                    // entry, and only Item2 is read later.
                    var graphs = new List<Tuple<bool, IGraphWithTableViewModel>>();
                    if (vm.ShowBendingMomentsX) graphs.Add(new Tuple<bool, IGraphWithTableViewModel>(vm.ShowBendingMomentsX, vm.BendingMomentsX));
                    if (vm.ShowBendingMomentsY) graphs.Add(new Tuple<bool, IGraphWithTableViewModel>(vm.ShowBendingMomentsY, vm.BendingMomentsY));
                    if (vm.ShowAxialForces) graphs.Add(new Tuple<bool, IGraphWithTableViewModel>(vm.ShowAxialForces, vm.AxialForces));
                    if (vm.ShowShearForcesX) graphs.Add(new Tuple<bool, IGraphWithTableViewModel>(vm.ShowShearForcesX, vm.ShearForcesX));
                    if (vm.ShowShearForcesY) graphs.Add(new Tuple<bool, IGraphWithTableViewModel>(vm.ShowShearForcesY, vm.ShearForcesY));

                    DispatcherHelper.SafeInvoke(_dispatcher, () =>
                    {
                        // Each pass fills one section with up to three graphs starting at index i.
                        // For example, 5 graphs give i = 0 (graphs 0 to 2) and i = 3 (graphs 3 and
                        // 4). An empty list produces no section at all.
                        for (int i = 0; i < graphs.Count; i += 3)
                        {
                            var nbGraphs = graphs.Count - i;
                            // The 720-unit row is split among the graphs in this pass. With 5
                            // graphs, the first pass has nbGraphs = 5, capped to 3, giving 240
                            // each. The second pass has nbGraphs = 2, giving 360 each.
                            var width = 720 / (nbGraphs > 3 ? 3 : nbGraphs);

                            envelopeGraphs = new Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection();
                            envelopeGraphs.DocSection.DataContext = vm;
                            envelopeGraphs.SetEnvelope(envelope);

                            // The localisation key is built from the envelope's ULS situation enum
                            // name, so the title follows the envelope's situation.
                            var ulsSituationText = LocalizationProvider.Get("EnumUlsSituation_" + envelope.UlsSituation);
                            envelopeGraphs.UlsSlsText.BoundText = LocalizationProvider.Get("Uls") + " - " + ulsSituationText;

                            // Slots without a graph are collapsed, so a row of two or one takes
                            // only the widths set above. The test is always true inside the loop
                            // because nbGraphs is at least 1 there.
                            if (nbGraphs >= 1)
                            {
                                envelopeGraphs.Graph1.Width = width;
                                envelopeGraphs.Graph1MinMax.DataContext = graphs[i].Item2;
                                envelopeGraphs.Graph1Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.Graph1, graphs[i].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphs.Graph1Part.Visibility = Visibility.Collapsed;
                            }

                            if (nbGraphs >= 2)
                            {
                                envelopeGraphs.Graph2.Width = width;
                                envelopeGraphs.Graph2MinMax.DataContext = graphs[i + 1].Item2;
                                envelopeGraphs.Graph2Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.Graph2, graphs[i + 1].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphs.Graph2Part.Visibility = Visibility.Collapsed;
                            }

                            if (nbGraphs >= 3)
                            {
                                envelopeGraphs.Graph3.Width = width;
                                envelopeGraphs.Graph3MinMax.DataContext = graphs[i + 2].Item2;
                                envelopeGraphs.Graph3Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.Graph3, graphs[i + 2].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphs.Graph3Part.Visibility = Visibility.Collapsed;
                            }

                            // The section's blocks are copied into a list first, so the
                            // enumeration does not depend on the source collection while the
                            // blocks are added to the print document.
                            _flowToPrint.FlowDoc.Blocks.AddRange(envelopeGraphs.FlowDoc.Blocks.ToList());
                        }

                    });

                }
            }

            // Sls and Sls_Uls phases qualify for the SLS block, so an envelope with only Sls_Uls
            // phases gets both a ULS and an SLS block.
            if (currentProject.Phasage.GetPhasesForEnvelope(envelope).Any(x => x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.Sls_Uls))
            {
                var vm = ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
                vm.SetDatas(currentFile);
                vm.Update();
                vm.ChangeSlsUlsToSlsCommand.Execute(null);
                vm.ReloadResultsSync();
                vm.ShowGraphTable = EnumGraphTable.Graph;
                // Unlike the ULS block, the SLS block refreshes the view model after choosing the
                // graph display.
                vm.Refresh();

                if (printPhaseDesignGraph)
                {
                    Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection envelopeGraphsSls = null;

                    // The SLS graphs cover only moments X, moments Y and axial forces, so this
                    // block produces at most one row of three.
                    var graphs = new List<Tuple<bool, IGraphWithTableViewModel>>();
                    if (vm.ShowBendingMomentsX) graphs.Add(new Tuple<bool, IGraphWithTableViewModel>(vm.ShowBendingMomentsX, vm.BendingMomentsX));
                    if (vm.ShowBendingMomentsY) graphs.Add(new Tuple<bool, IGraphWithTableViewModel>(vm.ShowBendingMomentsY, vm.BendingMomentsY));
                    if (vm.ShowAxialForces) graphs.Add(new Tuple<bool, IGraphWithTableViewModel>(vm.ShowAxialForces, vm.AxialForces));

                    DispatcherHelper.SafeInvoke(_dispatcher, () =>
                    {
                        for (int i = 0; i < graphs.Count; i += 3)
                        {
                            var nbGraphs = graphs.Count - i;
                            var width = 720 / (nbGraphs > 3 ? 3 : nbGraphs);

                            envelopeGraphsSls = new Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection();
                            envelopeGraphsSls.DocSection.DataContext = vm;
                            envelopeGraphsSls.SetEnvelope(envelope);

                            var slsSituationText = LocalizationProvider.Get("EnumSlsSituation_" + envelope.SlsSituation);
                            envelopeGraphsSls.UlsSlsText.BoundText = LocalizationProvider.Get("Sls") + " - " + slsSituationText;

                            if (nbGraphs >= 1)
                            {
                                envelopeGraphsSls.Graph1.Width = width;
                                envelopeGraphsSls.Graph1MinMax.DataContext = graphs[i].Item2;
                                envelopeGraphsSls.Graph1Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphsSls.ParentGrid, envelopeGraphsSls.Graph1, graphs[i].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphsSls.Graph1Part.Visibility = Visibility.Collapsed;
                            }

                            if (nbGraphs >= 2)
                            {
                                envelopeGraphsSls.Graph2.Width = width;
                                envelopeGraphsSls.Graph2MinMax.DataContext = graphs[i + 1].Item2;
                                envelopeGraphsSls.Graph2Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphsSls.ParentGrid, envelopeGraphsSls.Graph2, graphs[i + 1].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphsSls.Graph2Part.Visibility = Visibility.Collapsed;
                            }

                            if (nbGraphs >= 3)
                            {
                                envelopeGraphsSls.Graph3.Width = width;
                                envelopeGraphsSls.Graph3MinMax.DataContext = graphs[i + 2].Item2;
                                envelopeGraphsSls.Graph3Part.Visibility = Visibility.Visible;
                                PrintUtils.RenderGraphSafe(envelopeGraphsSls.ParentGrid, envelopeGraphsSls.Graph3, graphs[i + 2].Item2.OxyModel);
                            }
                            else
                            {
                                envelopeGraphsSls.Graph3Part.Visibility = Visibility.Collapsed;
                            }

                            _flowToPrint.FlowDoc.Blocks.AddRange(envelopeGraphsSls.FlowDoc.Blocks.ToList());
                        }
                    });

                }
            }

            // Counted once for the envelope, covering both the ULS and SLS blocks.
            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Prints the cage composition on a new page. It starts with a title, the cage properties
        /// section and its table. Then, for each cage element, it prints the element title, one
        /// section and table for each longitudinal bar group, and one transversal-zone table. The
        /// data for each table is prepared outside the dispatcher calls, and only the WPF sections
        /// are built inside them.
        /// </summary>
        private void PrintCageComposition(IScageFile currentFile, ICircularSteelSectionsTabViewModel steelSectionsVm, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var titleSection = new Scage.Printing.Sections.TitleSection();
                titleSection.Title.Text = LocalizationProvider.Get("CageComposition");
                // An empty section with BreakPageBefore is added first, so the composition title
                // opens a new page.
                _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                _flowToPrint.FlowDoc.Blocks.AddRange(titleSection.FlowDoc.Blocks.ToList());
            });

            // Cage properties
            var cagePropertiesVm = ServiceLocator.Current.GetInstance<ICircularCageEditorViewModel>();
            // The cage editor view model is loaded and refreshed before its properties are read
            // into the table data and bound to the properties section.
            cagePropertiesVm.SetDatas(currentFile);
            cagePropertiesVm.Refresh();

            var tableElementData = Sections.CircularCageRenderer.GetCagePropertiesTableData(cagePropertiesVm, currentFile.ProjectInfos);
            Scage.Printing.Sections.Case.Circular.CircularCagePropertiesSection circularCageProperties = null;

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                circularCageProperties = new Scage.Printing.Sections.Case.Circular.CircularCagePropertiesSection();
                circularCageProperties.DocSection.DataContext = cagePropertiesVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(circularCageProperties.FlowDoc.Blocks.ToList());
            });

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // Render can return several elements for one table. Each one is wrapped in its own
                // table section carrying the same title, and a null localised title falls back to
                // an empty string.
                foreach (var uiElement in DocumentRenderer.Render(tableElementData, 13, 80))
                {
                    var tableSection = new Scage.Printing.Sections.TablePrintSection();
                    var tableSectionVm = new Scage.Printing.Sections.TablePrintSectionVm() { Title = LocalizationProvider.Get("CageProperties") ?? "" };
                    tableSection.DocSection.DataContext = tableSectionVm;
                    tableSectionVm.RaiseAll();
                    tableSection.InnerStack.Children.Add(uiElement);
                    _flowToPrint.FlowDoc.Blocks.AddRange(tableSection.FlowDoc.Blocks.ToList());
                }
            });
            // Cage Element List
            foreach (var cageElementItem in steelSectionsVm.CircularCageEditor.CageElementItems)
            {
                // Cage element Title
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    var titleSection = new Scage.Printing.Sections.TitleSection();
                    // The element is titled by its Number property, not by its position in the
                    // list.
                    titleSection.Title.Text = $"{LocalizationProvider.Get("Element")} - {cageElementItem.Number}";
                    _flowToPrint.FlowDoc.Blocks.AddRange(titleSection.FlowDoc.Blocks.ToList());
                });

                // Longitudinal bars
                cagePropertiesVm.SetCurrentElement(cageElementItem);

                // Runs once for each longitudinal bar group of the element. An element without
                // groups prints only its title and transversal table.
                for (int i = 0; i < cageElementItem.LongitudinalBars.Count; i++)
                {
                    var longitudnalBar = cageElementItem.LongitudinalBars[i];
                    // The group number is 1-based, so the first group prints as 1. A fresh local
                    // in each iteration lets the lambda below capture this group's number rather
                    // than the loop counter.
                    var longitudinalBarNumber = i + 1;
                    // Table data for the group is built before the dispatcher call, using the
                    // project infos.
                    var tableLongitudinalBarData = Sections.CircularCageRenderer.GetLongitudinalBarsTableData(longitudnalBar, currentFile.ProjectInfos);

                    DispatcherHelper.SafeInvoke(_dispatcher, () =>
                    {
                        var circularLongitudinalBarSection = new CircularLongitudinalBarSection();
                        circularLongitudinalBarSection.Title.Text = $"{LocalizationProvider.Get("LongitudinalBarGroup")} - {longitudinalBarNumber}";
                        circularLongitudinalBarSection.DocSection.DataContext = longitudnalBar;
                        _flowToPrint.FlowDoc.Blocks.AddRange(circularLongitudinalBarSection.FlowDoc.Blocks.ToList());

                        foreach (var uiElement in DocumentRenderer.Render(tableLongitudinalBarData, 13, 80))
                        {
                            var tableSection = new Scage.Printing.Sections.TablePrintSection();
                            var tableSectionVm = new Scage.Printing.Sections.TablePrintSectionVm() { Title = LocalizationProvider.Get("Bars_Maj") ?? "" };
                            tableSection.DocSection.DataContext = tableSectionVm;
                            tableSectionVm.RaiseAll();
                            tableSection.InnerStack.Children.Add(uiElement);
                            _flowToPrint.FlowDoc.Blocks.AddRange(tableSection.FlowDoc.Blocks.ToList());
                        }
                    });
                }
                // Transversal bars
                var tableTransversalBarData = Sections.CircularCageRenderer.GetTransversalBarsTableData(cageElementItem, currentFile.ProjectInfos);

                // The transversal table is built from the whole element, not from a bar group, so
                // each element gets exactly one such table call.
                DispatcherHelper.SafeInvoke(_dispatcher, () =>
                {
                    foreach (var uiElement in DocumentRenderer.Render(tableTransversalBarData, 13, 80))
                    {
                        var tableSection = new Scage.Printing.Sections.TablePrintSection();
                        var tableSectionVm = new Scage.Printing.Sections.TablePrintSectionVm() { Title = LocalizationProvider.Get("TransversalZones") ?? "" };
                        tableSection.DocSection.DataContext = tableSectionVm;
                        tableSectionVm.RaiseAll();
                        tableSection.InnerStack.Children.Add(uiElement);
                        _flowToPrint.FlowDoc.Blocks.AddRange(tableSection.FlowDoc.Blocks.ToList());
                    }
                });
            }

            // The whole composition, whatever its number of elements, counts as a single progress
            // step.
            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Prints the cage elevation drawing, using the shared steel-sections view model's
        /// elevation drawing service, with the localised title followed by " : ".
        /// </summary>
        private void PrintCageElevation(ICircularSteelSectionsTabViewModel steelSectionsVm, int itemsToPrint, ref int printedItems)
        {
            var tmpVM = new PrintSectionVm()
            {
                DrawingService = steelSectionsVm.ElevationDrawingService,
                Title = LocalizationProvider.Get("ElevationView") + " : ",
            };
            // The drawing is rendered into the print document at the given size through the
            // dispatcher. This is one progress step.
            DispatcherHelper.SafeInvoke(_dispatcher, () => PrintUtils.RenderInteractiveDrawing(tmpVM, _flowToPrint, 640, 850));

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Prints the longitudinal and transversal available-section graphs side by side, with the
        /// third slot collapsed. The envelope given is only attached to the section through
        /// SetEnvelope.
        /// </summary>
        private void PrintAvailableSectionsGraphs(ICircularSteelSectionsTabViewModel steelSectionsVm, IEnvelope envelope, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // Two graphs of 360 each fill the same 720-unit row used by the phase-design
                // layout.
                int width = 360 / 1;

                var envelopeGraphs = new Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection();
                envelopeGraphs.DocSection.DataContext = steelSectionsVm;
                envelopeGraphs.SetEnvelope(envelope);
                envelopeGraphs.UlsSlsText.BoundText = LocalizationProvider.Get("AvailableSectionsGraphs");

                envelopeGraphs.Graph1.Width = width;
                // Each slot's min/max area is bound to the same graph view model whose OxyModel is
                // rendered in that slot.
                envelopeGraphs.Graph1MinMax.DataContext = steelSectionsVm.LongitudinalSteelSection;
                envelopeGraphs.Graph1Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.Graph1, steelSectionsVm.LongitudinalSteelSection.OxyModel);

                envelopeGraphs.Graph2.Width = width;
                envelopeGraphs.Graph2MinMax.DataContext = steelSectionsVm.TransversalSteelSection;
                envelopeGraphs.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(envelopeGraphs.ParentGrid, envelopeGraphs.Graph2, steelSectionsVm.TransversalSteelSection.OxyModel);

                envelopeGraphs.Graph3Part.Visibility = Visibility.Collapsed;

                _flowToPrint.FlowDoc.Blocks.AddRange(envelopeGraphs.FlowDoc.Blocks.ToList());
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Prints the ULS results for one envelope in two rows of two graphs, followed by the shear
        /// force verifications. A fresh setup of the steel-sections view model switches it to ULS
        /// before loading the file, updating, refreshing and reloading results.
        /// </summary>
        private void PrintUlsResults(IScageFile currentFile, IEnvelope envelope, int itemsToPrint, ref int printedItems)
        {
            var steelSectionsVm = ServiceLocator.Current.GetInstance<ICircularSteelSectionsTabViewModel>();
            steelSectionsVm.ChangeSlsUlsToUlsCommand.Execute(null);
            steelSectionsVm.SetDatas(currentFile);
            steelSectionsVm.Update();
            steelSectionsVm.Refresh();
            steelSectionsVm.ReloadResultsSync();

            var ulsSituationText = LocalizationProvider.Get("EnumUlsSituation_" + envelope.UlsSituation);
            var ulsResultsTitle = LocalizationProvider.Get("UlsResults") + " - " + ulsSituationText;
            // The verifications are read before the dispatcher call, once the results are
            // reloaded. Only the building of their sections happens on the dispatcher.
            var shearForceVerifications = steelSectionsVm.GetUlsShearForceVerifications();

            // Row one pairs the flexural mobilised stress with the combined moment. Row two pairs
            // the shear mobilised stress with the combined shear. Both rows use the ULS title and
            // are 360 per graph.
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                int width = 360 / 1;

                var ulsGraphs = new Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection();
                ulsGraphs.DocSection.DataContext = steelSectionsVm;
                ulsGraphs.SetEnvelope(envelope);
                ulsGraphs.UlsSlsText.BoundText = ulsResultsTitle;

                ulsGraphs.Graph1.Width = width;
                ulsGraphs.Graph1MinMax.DataContext = steelSectionsVm.TauFlexuralMobilised;
                ulsGraphs.Graph1Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(ulsGraphs.ParentGrid, ulsGraphs.Graph1, steelSectionsVm.TauFlexuralMobilised.OxyModel);

                ulsGraphs.Graph2.Width = width;
                ulsGraphs.Graph2MinMax.DataContext = steelSectionsVm.MCombined;
                ulsGraphs.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(ulsGraphs.ParentGrid, ulsGraphs.Graph2, steelSectionsVm.MCombined.OxyModel);

                ulsGraphs.Graph3Part.Visibility = Visibility.Collapsed;

                _flowToPrint.FlowDoc.Blocks.AddRange(ulsGraphs.FlowDoc.Blocks.ToList());

                var ulsShearGraphs = new Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection();
                ulsShearGraphs.DocSection.DataContext = steelSectionsVm;
                ulsShearGraphs.UlsSlsText.BoundText = ulsResultsTitle;
                ulsShearGraphs.Graph1.Width = width;
                ulsShearGraphs.Graph1MinMax.DataContext = steelSectionsVm.TauShearMobilised;
                ulsShearGraphs.Graph1Part.Visibility = Visibility.Visible;
                ulsShearGraphs.SetEnvelope(envelope);
                PrintUtils.RenderGraphSafe(ulsShearGraphs.ParentGrid, ulsShearGraphs.Graph1, steelSectionsVm.TauShearMobilised.OxyModel);

                ulsShearGraphs.Graph2.Width = width;
                ulsShearGraphs.Graph2MinMax.DataContext = steelSectionsVm.VCombined;
                ulsShearGraphs.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(ulsShearGraphs.ParentGrid, ulsShearGraphs.Graph2, steelSectionsVm.VCombined.OxyModel);

                ulsShearGraphs.Graph3Part.Visibility = Visibility.Collapsed;

                _flowToPrint.FlowDoc.Blocks.AddRange(ulsShearGraphs.FlowDoc.Blocks.ToList());

                // The verification sections are added after both graph rows, so they follow the
                // graphs in the document. This also runs inside this dispatcher call.
                PrintUlsShearForceVerifications(shearForceVerifications);
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Adds one section for each verification, in the order given. An empty sequence adds
        /// nothing. Each section's fields are bound to its verification object through DataContext.
        /// </summary>
        private void PrintUlsShearForceVerifications(IEnumerable<CircularResultsUlsViewModel> verifications)
        {
            foreach(var verification in verifications)
            {
                var section = new UlsShearForceVerificationSection();
                PrintUtils.PrepareSectionForPrint(section);
                // The title reads Shear force verification - Level followed by the verification's
                // level.
                var title = $"{LocalizationProvider.Get("UlsShearForceVerification")} - {LocalizationProvider.Get("Level")} {verification.Level}";

                // A name that is null, empty or whitespace is left out, so the title has no empty
                // parentheses.
                if (!string.IsNullOrWhiteSpace(verification.Name))
                {
                    title += " (" + verification.Name + ")";
                }
                section.Title.Text = title;

                section.DocSection.DataContext = verification;

                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            }
        }

        /// <summary>
        /// Prints the SLS results for one envelope. The view model is switched to SLS before it is
        /// loaded and reloaded, using the same sequence as the ULS print. The first row shows the
        /// same flexural stress and combined moment graphs as ULS, and the second row shows the
        /// steel and concrete stress graphs.
        /// </summary>
        private void PrintSlsResults(IScageFile currentFile, IEnvelope envelope, int itemsToPrint, ref int printedItems)
        {
            var steelSectionsVm = ServiceLocator.Current.GetInstance<ICircularSteelSectionsTabViewModel>();
            steelSectionsVm.ChangeSlsUlsToSlsCommand.Execute(null);
            steelSectionsVm.SetDatas(currentFile);
            steelSectionsVm.Update();
            steelSectionsVm.Refresh();
            steelSectionsVm.ReloadResultsSync();

            var slsSituationText = LocalizationProvider.Get("EnumSlsSituation_" + envelope.SlsSituation);
            var slsResultsTitle = LocalizationProvider.Get("SlsResults") + " - " + slsSituationText;

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                // width is reused by the second row, which may narrow it.
                int width = 360;
                var slsStressesGraphs = new Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection();
                slsStressesGraphs.DocSection.DataContext = steelSectionsVm;
                slsStressesGraphs.UlsSlsText.BoundText = slsResultsTitle;

                slsStressesGraphs.Graph1.Width = width;
                slsStressesGraphs.Graph1MinMax.DataContext = steelSectionsVm.TauFlexuralMobilised;
                slsStressesGraphs.Graph1Part.Visibility = Visibility.Visible;
                slsStressesGraphs.SetEnvelope(envelope);
                PrintUtils.RenderGraphSafe(slsStressesGraphs.ParentGrid, slsStressesGraphs.Graph1, steelSectionsVm.TauFlexuralMobilised.OxyModel);

                slsStressesGraphs.Graph2.Width = width;
                slsStressesGraphs.Graph2MinMax.DataContext = steelSectionsVm.MCombined;
                slsStressesGraphs.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(slsStressesGraphs.ParentGrid, slsStressesGraphs.Graph2, steelSectionsVm.MCombined.OxyModel);

                slsStressesGraphs.Graph3Part.Visibility = Visibility.Collapsed;

                _flowToPrint.FlowDoc.Blocks.AddRange(slsStressesGraphs.FlowDoc.Blocks.ToList());

                var slsCrackGraphs = new Scage.Printing.Sections.Case.Circular.CircularPhaseDesignGraphSection();
                slsCrackGraphs.DocSection.DataContext = steelSectionsVm;
                slsCrackGraphs.UlsSlsText.BoundText = slsResultsTitle;
                slsCrackGraphs.SetEnvelope(envelope);

                // Only the Permanent SLS situation adds the crack graph, and then three graphs share
                // the row at 240 each; otherwise two at 360.
                var displayCrackGraph = envelope.SlsSituation == EnumSlsSituation.Permanent;
                // Only the Permanent SLS situation adds the crack graph as the third slot. For
                // example, Permanent gives three graphs of 240 in a 720 row, while any other
                // situation keeps two of 360 and collapses the third slot.
                if (displayCrackGraph)
                {
                    width = 240;
                }

                slsCrackGraphs.Graph1.Width = width;
                slsCrackGraphs.Graph1MinMax.DataContext = steelSectionsVm.TensileSteelStress;
                slsCrackGraphs.Graph1Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(slsCrackGraphs.ParentGrid, slsCrackGraphs.Graph1, steelSectionsVm.TensileSteelStress.OxyModel);

                slsCrackGraphs.Graph2.Width = width;
                slsCrackGraphs.Graph2MinMax.DataContext = steelSectionsVm.ConcreteCompressiveStress;
                slsCrackGraphs.Graph2Part.Visibility = Visibility.Visible;
                PrintUtils.RenderGraphSafe(slsCrackGraphs.ParentGrid, slsCrackGraphs.Graph2, steelSectionsVm.ConcreteCompressiveStress.OxyModel);

                if (displayCrackGraph)
                {
                    slsCrackGraphs.Graph3.Width = width;
                    slsCrackGraphs.Graph3MinMax.DataContext = steelSectionsVm.CircularSlsCrack;
                    slsCrackGraphs.Graph3Part.Visibility = Visibility.Visible;
                    PrintUtils.RenderGraphSafe(slsCrackGraphs.ParentGrid, slsCrackGraphs.Graph3, steelSectionsVm.CircularSlsCrack.OxyModel);
                }
                else
                {
                    slsCrackGraphs.Graph3Part.Visibility = Visibility.Collapsed;
                }

                _flowToPrint.FlowDoc.Blocks.AddRange(slsCrackGraphs.FlowDoc.Blocks.ToList());
            });

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Prints one page for each pair of limit state and phase and each named cage level with
        /// results. Each page holds a chart and a section drawing. ULS pages, showing the
        /// interaction diagram, all come before SLS pages, showing the stress diagram. The cage's
        /// selected level is changed while the pages are built and restored in finally, even if
        /// building throws. Progress advances once per call.
        /// </summary>
        private void PrintInteractionDiagrams(IScageFile currentFile, IEnvelope envelope, int itemsToPrint, ref int printedItems)
        {
            var scageProject = currentFile.ProjectCaseManager.CurrentCase.ScageProject;
            var projectInfos = currentFile.ProjectInfos;
            var cage = scageProject.CircularCage;

            // The levels are copied into a list, which is indexed in step with
            // PersonnalizedLevelNames: the name at index i labels the level at index i.
            var personalizedLevels = cage.PersonnalizedLevels.ToList();
            var personalizedLevelNames = cage.PersonnalizedLevelNames;
            var phases = scageProject.Phasage.GetPhasesForEnvelope(envelope);

            // The unit suffix follows the project's unit system and is appended after the
            // formatted level in the subtitle.
            var unitSuffix = MeterLengthDataFormater.GetUnit(projectInfos.UnitSystem);

            // Both scales are the section diameter in centimetres times 1.15. For example, a 1 m
            // diameter gives 100 * 1.15 = 115. The same scaling is reused for every drawing in
            // this call.
            var scalingParameters = new ScalingParameters
            {
                XScale = scageProject.CalculationParameters.CircularSectionGeometry.Diameter.Centimeters * 1.15,
                YScale = scageProject.CalculationParameters.CircularSectionGeometry.Diameter.Centimeters * 1.15,
                ScalingMargin = 0.05,
            };

            // The level selected before printing is kept here and put back in finally, so the
            // user's selection survives the printout.
            var savedLevel = cage.SelectedPersonnalizedLevel;

            try
            {
                // true runs the ULS pass and false runs the SLS pass. The Where filter below reads
                // isUls to pick the phases of each pass.
                foreach (var ulsSls in new[] { true, false })
                {
                    var isUls = ulsSls;
                    var ulsSlsTitle = isUls
                        ? LocalizationProvider.Get("Uls") + " - " + LocalizationProvider.Get("EnumUlsSituation_" + envelope.UlsSituation)
                        : LocalizationProvider.Get("Sls") + " - " + LocalizationProvider.Get("EnumSlsSituation_" + envelope.SlsSituation);

                    foreach (var phase in phases.Where(p => isUls
                        ? p.LimitState == EnumLimitState.Uls || p.LimitState == EnumLimitState.Sls_Uls
                        : p.LimitState == EnumLimitState.Sls || p.LimitState == EnumLimitState.Sls_Uls))
                    {
                        // A phase without a circular result or load results is skipped without
                        // output.
                        var loadResults = phase.CircularPhaseResult?.LoadResults;

                        if (loadResults == null)
                            continue;

                        for (int i = 0; i < personalizedLevels.Count; i++)
                        {
                            var currentLevel = personalizedLevels[i];
                            // Levels whose Meters value is NaN are skipped. The index i still
                            // advances, so the names keep matching their levels.
                            if (double.IsNaN(currentLevel.Meters))
                                continue;

                            // The load result is matched by level equality. A level with no
                            // matching result yields null, and the check below skips it.
                            var loadResult = loadResults.FirstOrDefault(n => n.Loads.Level.Equals(currentLevel));

                            // A ULS page needs an interaction diagram and an SLS page needs SLS
                            // circular results. If either is missing, the level produces no page.
                            if (isUls ? loadResult?.UlsCircularResults?.UlsInteractionDiagram == null :
                                        loadResult?.SlsCircularResults == null)
                                continue;

                            // The cage's selected level is set to the level being printed while
                            // its chart and drawing are prepared. This is why it is saved and
                            // restored around the loop.
                            cage.SelectedPersonnalizedLevel = currentLevel;
                            var chartVm = ServiceLocator.Current.GetInstance<IGraphWithTableViewModel>();

                            var drawingService = new Providers.DrawingService.CircularSection.CircularCageSectionGeometryDrawingService()
                            {
                                ShowSlsStress = !isUls,
                            };

                            // The drawing service is given this level's load result, so each
                            // page's drawing shows its own level. ShowSlsStress is set above only
                            // on the SLS pass.
                            drawingService.SetModel(loadResult, scageProject, scalingParameters, projectInfos);

                            string chartTitle;
                            if (isUls)
                            {
                                // The chart is filled synchronously. GetAwaiter().GetResult()
                                // blocks until the update completes and rethrows its exception
                                // unwrapped.
                                CircularUlsInteractionDiagramChartHelperFactory.Create(projectInfos).UpdateInteractionDiagramAsync(chartVm, loadResult).GetAwaiter().GetResult();
                                chartTitle = LocalizationProvider.Get("UlsInteractionDiagram");
                            }
                            else
                            {
                                new StressDiagramChartHelper(projectInfos).UpdateStressDiagramAsync(chartVm, loadResult, scageProject.WallMaterial, envelope.SlsSituation).GetAwaiter().GetResult();
                                chartTitle = LocalizationProvider.Get("SlsStressDiagram");
                            }

                            var levelFormated = DataFormatter.Formater(currentLevel, EnumDataFormat.MeterLength).Get(projectInfos.UnitSystem, "");
                            // A suffix with the level's name in parentheses is added only when the
                            // names list reaches index i and that name is not blank. Otherwise the
                            // suffix is empty.
                            var service = i < personalizedLevelNames.Count && !string.IsNullOrWhiteSpace(personalizedLevelNames[i]) ? " (" + personalizedLevelNames[i] + ")" : "";
                            var title = LocalizationProvider.Get("InteractionDiagrams") + " - " + ulsSlsTitle;
                            var subTitle = $"{LocalizationProvider.Get("Envelope")} {envelope.Number} - {LocalizationProvider.Get("Phase")} {phase.Name} - {LocalizationProvider.Get("Level")} {levelFormated} {unitSuffix}{service}";
                            var drawingVm = new PrintSectionVm()
                            {
                                DrawingService = drawingService,
                                Title = LocalizationProvider.Get(isUls ? "SectionGeometry" : "SectionGeometrySlsStressesDistribution"),
                            };

                            // Each page is built inside the dispatcher call from the strings,
                            // chart and drawing prepared above.
                            DispatcherHelper.SafeInvoke(_dispatcher, () =>
                            {
                                var titleSection = new Scage.Printing.Sections.TitleSection();
                                titleSection.Title.Text = title;
                                // A page break precedes every diagram page, so each level and
                                // phase starts a new page.
                                _flowToPrint.FlowDoc.Blocks.Add(new Section() { BreakPageBefore = true });
                                _flowToPrint.FlowDoc.Blocks.AddRange(titleSection.FlowDoc.Blocks.ToList());

                                var dualGraphSection = new Scage.Printing.Sections.DualGraphSection();
                                dualGraphSection.Title1.Text = subTitle;
                                dualGraphSection.Title1.TextWrapping = TextWrapping.Wrap;
                                // The subtitle spans both columns and wraps, while the second
                                // chart slot is collapsed, leaving one chart with the section
                                // drawing rendered below it.
                                Grid.SetColumnSpan(dualGraphSection.Title1, 2);
                                dualGraphSection.SubTitle1.Text = chartTitle;
                                dualGraphSection.Chart2.Visibility = Visibility.Collapsed;
                                PrintUtils.RenderGraphSafe(dualGraphSection.ParentGrid, dualGraphSection.Chart1, chartVm.OxyModel);
                                _flowToPrint.FlowDoc.Blocks.AddRange(dualGraphSection.FlowDoc.Blocks.ToList());
                                PrintUtils.RenderInteractiveDrawing(drawingVm, _flowToPrint, 640, 250);
                            });
                        }
                    }
                }
            }
            finally
            {
                // Runs even when printing throws, so the cage never keeps a level chosen by the
                // printout.
                cage.SelectedPersonnalizedLevel = savedLevel;
            }

            // One step covers every page printed for this envelope, matching the per-envelope
            // count in CountItemsToPrint.
            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

    }
}
