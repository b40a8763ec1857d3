/*
 * Bending with shear check: comparisons on M and V, MvRd with Rho, and settable Av, VplRd and
 * HalfVplRd.
 */
namespace ScageBusinessLibrary.SheetPile.Results;
public interface IResultsBendingShear : IResults
{
    bool ComparisonOnM { get; }
    bool ComparisonOnV { get; }
    bool MReductionNeeded { get; }
    double MvRd { get; }
    double Rho { get; }
    bool ShowComparisonOnM { get; }
    double Av { get; set; }
    double VplRd { get; set; }
    double HalfVplRd { get; set; }
}
