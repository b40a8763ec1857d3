/*
 * Groups a sheet pile section with its load cases, its beta and gamma factor sets and a flag that
 * requests buckling.
 */
using ScageBusinessLibrary.SheetPile;
using System.Collections.Generic;


namespace ScageBusinessLibrary.KernelExchange
{
    public class SteelSheetPileCalculationInput : ISteelSheetPileCalculationInput
    {
        public ISheetSection SheetSection { get; set; }

        public List<ILoads> LoadCases { get; set; }
        public IBetaFactors BetaFactors { get; set; }
        public IGammaFactors GammaFactors { get; set; }
        public bool BucklingRequested { get; set; }
    }
}
