/*
 * Bending with axial check: three criteria flags, K1, K2, NplRd, K1NplRd, MNRd and a display flag.
 */
namespace ScageBusinessLibrary.SheetPile.Results;
public interface IResultsBendingAxial : IResults
{
    bool Criterion1 { get; }
    bool Criterion2 { get; }
    bool Criterion3 { get; }
    double K1 { get; }
    double NplRd { get; }
    double K1NplRd { get; }
    double K2 { get; }
    double MNRd { get; }
    bool ShowComparisonOnM { get; }
}
