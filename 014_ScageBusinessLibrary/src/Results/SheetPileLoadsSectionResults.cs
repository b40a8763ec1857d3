/*
 * Groups, for one phase and one sheet pile loads section, several result objects into one holder.
 * Each value comes in through the primary constructor and is exposed through a get-only property,
 * so the references cannot be reassigned after construction. The bending-shear-axial result and
 * the reduced section are optional and stay null when the caller leaves them out.
 */
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.SheetPile;
using ScageBusinessLibrary.SheetPile.Results;

namespace ScageBusinessLibrary.Results;

public class SheetPileLoadsSectionResults(string nomPhase,
                                          SheetPileLoadsSection sheetPileLoadsSection,

                                          ResultsBending resultsBending,
                                          ResultsBendingShear resultsBendingShear,
                                          ResultsWebShearBuckling resultsWebShearBuckling,
                                          ResultsBendingAxial resultsBendingAxial,
                                          ResultsBucklingBendingAxial resultsBucklingBendingAxial,
                                          ResultsBendingShearAxial resultsBendingShearAxial = null,
                                          ISheetSection reducedSheetSection = null)
{
    public string NomPhase { get; } = nomPhase;
    public SheetPileLoadsSection SheetPileLoadsSection { get; } = sheetPileLoadsSection;

    public ResultsBending ResultsBending { get; } = resultsBending;
    public ResultsBendingShear ResultsBendingShear { get; } = resultsBendingShear;
    public ResultsWebShearBuckling ResultsWebShearBuckling { get; } = resultsWebShearBuckling;

    public ResultsBendingAxial ResultsBendingAxial { get; } = resultsBendingAxial;
    public ResultsBucklingBendingAxial ResultsBucklingBendingAxial { get; } = resultsBucklingBendingAxial;
    /// <summary>
    /// Null when the caller omits this argument, so readers must check it before use.
    /// </summary>
    public ResultsBendingShearAxial ResultsBendingShearAxial { get; } = resultsBendingShearAxial;
    /// <summary>
    /// Also null by default, independently of the optional result above.
    /// </summary>
    public ISheetSection ReducedSheetSection { get; } = reducedSheetSection;
}
