/*
 * Gathers one load case's full check: the loads, six result sets for bending, shear, buckling and
 * axial combinations, the section design values, plus reduced yield strength FyRed and flags for
 * buckling and yield reduction.
 */
using ScageBusinessLibrary.SheetPile.Results;

namespace ScageBusinessLibrary.SheetPile;
public interface ISteelSheetPileResults : IResults
{
    ILoads LoadCase { get; set; }
    IResultsBending ResultsBending { get; set; }
    IResultsBendingShear ResultsBendingShear { get; set; }
    IResultsWebShearBuckling ResultsWebShearBuckling { get; set; }
    IResultsBucklingBendingAxial ResultsBucklingBendingAxial { get; set; }
    IResultsBendingAxial ResultsBendingAxial { get; set; }
    IResultsBendingShearAxial ResultsBendingShearAxial { get; set; }
    IDesignSheetSectionEC35 DesignSheetSectionEC35 { get; set; }
    double FyRed { get; set; }
    bool IsBucklingRequested { get; set; }
    bool IsFyReductionNeeded { get; set; }
}
