/*
 * Bundles a sheet section, beta and gamma factors, load cases and a buckling flag for a sheet pile
 * calculation.
 */
using ScageBusinessLibrary.SheetPile;

namespace ScageBusinessLibrary.KernelExchange;

public interface ISteelSheetPileCalculationInput
{
    ISheetSection SheetSection { get; set; }
    IBetaFactors BetaFactors { get; set; }
    IGammaFactors GammaFactors { get; set; }
    List<ILoads> LoadCases { get; set; }
    bool BucklingRequested { get; set; }
}
