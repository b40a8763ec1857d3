/*
 * Settable BetaB and BetaD; CopyFrom takes no arguments and yields an IBetaFactors.
 */
using ScageBusinessLibrary.SheetPile;

namespace ScageBusinessLibrary.SheetPile;
public interface IBetaFactors
{
    IBetaFactors CopyFrom();

    double BetaB { get; set; }
    double BetaD { get; set; }
}
