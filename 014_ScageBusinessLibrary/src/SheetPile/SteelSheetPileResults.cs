/*
 * Gathers what is computed for one load case on a sheet pile: the load case, the buckling and Fy
 * reduction flags with FyRed, one result object per check, the overall Sf, Uf, Needed and Valid,
 * and an optional DesignSheetSectionEC35. The constructor sets nothing, so each check object is
 * null until assigned.
 */
using ScageBusinessLibrary.SheetPile.Results;

namespace ScageBusinessLibrary.SheetPile
{
    public class SteelSheetPileResults : ISteelSheetPileResults
    {
        public ILoads LoadCase { get; set; }
        public bool IsBucklingRequested { get; set; }
        public bool IsFyReductionNeeded { get; set; }
        public double FyRed { get; set; }
        public IResultsBending ResultsBending { get; set; }
        public IResultsBendingShear ResultsBendingShear { get; set; }
        public IResultsWebShearBuckling ResultsWebShearBuckling { get; set; }
        public IResultsBucklingBendingAxial ResultsBucklingBendingAxial { get; set; }
        public IResultsBendingAxial ResultsBendingAxial { get; set; }
        public IResultsBendingShearAxial ResultsBendingShearAxial { get; set; }
        public bool Needed { get; set; }
        public bool Valid { get; set; }

        public double Uf { get; set; }

        public double Sf { get; set; }

        public IDesignSheetSectionEC35? DesignSheetSectionEC35 { get; set; }

        public SteelSheetPileResults()
        {
        }
    }
}
