/*
 * Declares the print options for one case. It holds whether the case is printed, the case itself
 * with its name, read-only flags describing the case's shape, and a settable bool for each
 * printable section.
 */
using SydeNo.ViewModels;
using System;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;

namespace ViewModels.ViewModel.Print
{
    public interface IPrintCaseViewModel : IUndoableDataVm<IScageFile>
    {
        /// <summary>
        /// A plain delegate property rather than an event, so the owner assigns the callback
        /// directly.
        /// </summary>
        Action OnDataChanged { get; set; }
        bool IsCaseToPrint { get; set; }
        string CaseName { get; }
        IScageCase Case { get; }
        bool ShowGeneralData { get; }
        /// <summary>
        /// Read-only type flags describing the case, in contrast with the settable section toggles
        /// that start at GeneralData.
        /// </summary>
        bool IsRectangular { get; }
        bool IsCircular { get; }
        bool IsCircularDetailed { get; }
        bool IsCircularPrelim { get; }
        /// <summary>
        /// From here to the end, each settable bool is one printable section toggle.
        /// </summary>
        bool GeneralData { get; set; }
        bool BehavioralLaw { get; set; }
        bool PartialFactors { get; set; }
        bool EnvelopesList { get; set; }
        bool PhaseDesignGraph { get; set; }
        bool PhaseDesignTable { get; set; }
        bool PhaseDesignSteelGraph { get; set; }
        bool PhaseDesignSteelTable { get; set; }
        bool CrossSectionDetails { get; set; }
        /// <summary>
        /// Read-only, unlike CrossSectionDetails just above, which is settable.
        /// </summary>
        bool HasCrossSectionDetails { get; }
        bool Mod2Sections { get; set; }
        bool SectionDrawings { get; set; }
        bool Mod2Graphs { get; set; }
        bool Mod2Elevation { get; set; }
        bool CageUlsChecks { get; set; }
        bool CageSlsChecks { get; set; }
        bool CageComposition { get; set; }
        bool CircularElevation { get; set; }
        bool AvailableSectionsGraphs { get; set; }
        bool UlsResult { get; set; }
        bool SlsResult { get; set; }
        bool InteractionDiagrams { get; set; }
        bool InteractionDiagramGenerator { get; set; }
        bool PilePreliminaryDesign { get; set; }
    }
}
