/*
 * Two reduction factors, BetaB and BetaD, both NaN until assigned, plus a MaxValue constant of 1.
 * GetCopy duplicates both values.
 */
using System;

namespace ScageBusinessLibrary.SheetPileInputData
{
    public class SheetPileReductionFactors
    {
        public const double MaxValue = 1;
        #region Properties
        public double BetaB { get; set; } = Double.NaN;
        public double BetaD { get; set; } = Double.NaN;
        #endregion

        #region Methods
        public SheetPileReductionFactors GetCopy()
        {
            return new SheetPileReductionFactors()
            {
                BetaB = this.BetaB,
                BetaD = this.BetaD,
            };
        }
        #endregion
    }
}
