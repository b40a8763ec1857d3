/*
 * Prints one project case. Print registers the case in a file taken from the service locator and
 * loads its results; if loading fails, it calculates and loads again. It then appends optional
 * sections picked by flags on PrintCase, followed by subclass-specific content. Each section
 * method prepares a view model from the file, builds the section on the dispatcher, appends its
 * blocks to the shared flow document, then bumps printedItems and reports progress through
 * _synchronize. The phasage's selected envelope and phase are restored afterwards, even when
 * printing throws.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using CommonServiceLocator;
using Scage.Printing.Sections;
using Scage.Printing.Sections.Case;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using SydeNo.Threading;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Print;
using ViewModels.ViewModel.Project;

namespace Scage.Printing.Printers
{
    public abstract class CasePrinter : Printer
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="CasePrinter" /> class.</summary>
        public CasePrinter(IPrintWizardViewModel printWizard, IPrintCaseViewModel printCase, MainPrint flowToPrint, Action<int, int> synchronize, Dispatcher dispatcher)
            : base(printWizard, flowToPrint, synchronize, dispatcher)
        {
            // PrintCase supplies both the case to print and the flags choosing the optional
            // sections; Name reads its CaseName.
            PrintCase = printCase;
        }

        #endregion

        #region Properties

        /// <summary>Gets the print case.</summary>
        /// <returns>The print case.</returns>
        public IPrintCaseViewModel PrintCase { get; }

        /// <summary>Gets the print name.</summary>
        /// <returns>The print name.</returns>
        public override string Name => PrintCase.CaseName;

        #endregion

        #region Public Methods

        public override void Print(int itemsToPrint, ref int printedItems)
        {
            // The located file gets the wizard's project info and this case as its current case,
            // so every view model loaded from it sees this case.
            var currentFile = ServiceLocator.Current.GetInstance<IScageFile>();
            currentFile.ProjectInfos = _printWizard.CurrentFile.ProjectInfos;
            currentFile.ProjectCaseManager.Cases.Add(PrintCase.Case);
            currentFile.ProjectCaseManager.CurrentCase = PrintCase.Case;

            //Charger les datas du fichier calcule
            if (!LoadResults(currentFile))
            {
                // A false result from LoadResults triggers a calculation and a second load; the
                // second return value is ignored.
                Calculate(currentFile);
                LoadResults(currentFile);
            }

            //On restorer l'enveloppe original du fichier courant
            var phasage = PrintCase.Case.ScageProject.Phasage;
            // The selection is captured up front so that changes made while printing can be undone
            // in the finally block.
            var currentEnvelope = phasage.SelectedEnvelope;
            var currentPhase = phasage.SelectedPhase;

            try
            {
                //Print general datas
                if (PrintCase.GeneralData)
                    PrintGeneralData(currentFile, itemsToPrint, ref printedItems);

                //Print for BehaviorLaw
                if (PrintCase.BehavioralLaw)
                    PrintBehaviorLaw(currentFile, itemsToPrint, ref printedItems);

                //Print for PartialFactors
                if (PrintCase.PartialFactors)
                    PrintPartialFactors(currentFile, itemsToPrint, ref printedItems);

                PrintSpecificData(currentFile, itemsToPrint, ref printedItems);
            }
            finally
            {
                // Restoring happens only if the saved envelope is non-null and still present in
                // Envelopes. The phase is restored together with it; otherwise the selection stays
                // as printing left it.
                if (currentEnvelope != null && phasage.Envelopes.Contains(currentEnvelope))
                {
                    phasage.SelectedEnvelope = currentEnvelope;
                    phasage.SelectedPhase = currentPhase;
                }
            }
        }

        /// <summary>
        /// This appends two sections, project data and then general materials, but counts as a
        /// single progress item.
        /// </summary>
        private void PrintGeneralData(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var projectVm = ServiceLocator.Current.GetInstance<IProjectViewModel>();
            projectVm.SetDatas(currentFile);
            projectVm.Update();
            projectVm.Refresh();

            // The view model is prepared on the calling thread, while the section elements are
            // created on the dispatcher thread.
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var projectSection = new ProjectDataSection();
                projectSection.DocSection.DataContext = projectVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(projectSection.FlowDoc.Blocks.ToList());
            }, priority: DispatcherPriority.Normal);

            var materialsVm = ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            materialsVm.SetDatas(currentFile);
            materialsVm.Update();
            materialsVm.Refresh();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                //"General Data"
                var section = new GeneralMaterialsSection();
                PrintUtils.PrepareSectionForPrint(section);
                section.DocSection.DataContext = materialsVm;

                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            }, priority: DispatcherPriority.Normal);

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// The concrete and steel stress curves are drawn into the two charts; this section is
        /// given no DataContext.
        /// </summary>
        private void PrintBehaviorLaw(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var materialsVm = ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            materialsVm.SetDatas(currentFile);

            materialsVm.Update();
            materialsVm.Refresh();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new BehaviorLaw();
                PrintUtils.PrepareSectionForPrint(section);
                PrintUtils.RenderGraphSafe(section.ParentGrid, section.Chart1, materialsVm.StressesCharts.ConcreteCurve.OxyModel);
                PrintUtils.RenderGraphSafe(section.ParentGrid, section.Chart2, materialsVm.StressesCharts.SteelCurve.OxyModel);
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            }, priority: DispatcherPriority.Normal);

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Unlike the other sections, the partial factors section is not passed through
        /// PrepareSectionForPrint.
        /// </summary>
        private void PrintPartialFactors(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            var materialsVm = ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            materialsVm.SetDatas(currentFile);
            materialsVm.Update();
            materialsVm.Refresh();

            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var section = new Sections.PartialFactors();
                section.DocSection.DataContext = materialsVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            }, priority: DispatcherPriority.Normal);

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        /// <summary>
        /// Here the view model is created, disconnected from messaging and loaded inside the
        /// dispatcher call. It is protected so that subclasses can call it from PrintSpecificData,
        /// where it also counts as one item.
        /// </summary>
        protected void PrintEnvelopeList(IScageFile currentFile, int itemsToPrint, ref int printedItems)
        {
            DispatcherHelper.SafeInvoke(_dispatcher, () =>
            {
                var phasesEnvelopesVm = ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
                phasesEnvelopesVm.DisconnectMessaging();
                phasesEnvelopesVm.SetDatas(currentFile);
                phasesEnvelopesVm.Update();

                var section = new EnvelopesListSection();
                section.DocSection.DataContext = phasesEnvelopesVm;
                _flowToPrint.FlowDoc.Blocks.AddRange(section.FlowDoc.Blocks.ToList());
            }, priority: DispatcherPriority.Normal);

            printedItems++;
            _synchronize(itemsToPrint, printedItems);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Calculate runs only when LoadResults returns false. PrintSpecificData runs last inside
        /// the try block, so the envelope restore also covers it.
        /// </summary>
        protected abstract void Calculate(IScageFile currentFile);
        protected abstract bool LoadResults(IScageFile currentFile);
        protected abstract void PrintSpecificData(IScageFile currentFile, int itemsToPrint, ref int printedItems);

        #endregion
    }
}
