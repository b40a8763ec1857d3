/*
 * Contract for one load phase, a diagram of ILoadsSection entries that also carries circular and
 * sheet-pile section lists. It keeps its envelope, limit state with a lock flag, bending mode,
 * naming and numbering data, and three result slots: phase, circular and steel sheet pile. The
 * available bending modes come from a getter-only list next to FillAvailableBendingModes, which
 * takes whether the section is circular.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;
using DalveNo.DiagramManager;

namespace ScageBusinessLibrary.Phasage
{
    public interface IPhase : IDiagram<ILoadsSection>
    {
        List<ILoadsSection> LoadsSection { get; set; }

        List<ICircularLoadsSection> CircularLoadsSection { get; set; }

        List<ISheetPileLoadsSection> SheetPileLoadsSection { get; set; }

        IEnvelope RefEnvelope { get; set; }

        EnumBendingMode BendingMode { get; set; }

        EnumLimitState LimitState { get; set; }

        bool IsLimitStateLocked { get; set; }

        bool IsUlsMiss { get; set; }

        EnumUlsSituation InitialUlsSituation { get; set; }

        /// <summary>
        /// Getter only, so the list object itself cannot be replaced through this interface.
        /// </summary>
        List<EnumBendingMode> AvailableBendingModes { get; }

        void FillAvailableBendingModes(bool isCircular);


        string Name { get; set; }

        int CombinaisonNumber { get; set; }

        string PhaseSourceId { get; set; }

        int Number { get; set; }

        EnumSide FrontSide { get; set; }

        string Color { get; set; }


        /// <summary>
        /// Returns a string from the implementation, separate from the stored Name.
        /// </summary>
        string GetComputedName();

        IPhaseResult PhaseResult { get; set; }

        ICircularPhaseResult CircularPhaseResult { get; set; }

        SteelSheetPileResult SteelSheetPileResult { get; set; }
    }
}
