/*
 * Combined bending, shear and axial check with reduced yield strength and resistances, four
 * ShowLine flags and ShowThisCheck, plus settable K1, K2 and InitialCheckOnN.
 */
namespace ScageBusinessLibrary.SheetPile.Results;
public interface IResultsBendingShearAxial : IResults
{
    double FyRed { get; }
    bool FyReductionNeeded { get; }
    double McRdRed { get; }
    double MNRdRed { get; }
    double NplRdRed { get; }
    double Rho { get; }
    bool ShowLine1 { get; }
    bool ShowLine2 { get; }
    bool ShowLine3 { get; }
    bool ShowLine4 { get; }
    bool ShowThisCheck { get; }
    double K1 { get; set; }
    double K2 { get; set; }
    bool InitialCheckOnN { get; set; }
}
