/*
 * Holds the partial-factors mode and the two factors GammaM0 and GammaM1. Both factors start as
 * NaN until they are assigned directly or copied from a GammaStandard.
 */
using System;

namespace ScageBusinessLibrary.SheetPileInputData
{
    public class SheetPilePartialFactors
    {

        #region Public Properties
        public EnumPartialFactorsMode Mode { get; set; }

        public double GammaM0 { get; set; } = Double.NaN;

        public double GammaM1 { get; set; } = Double.NaN;

        public bool IsSpecific => this.Mode == EnumPartialFactorsMode.Specific;

        #endregion

        /// <summary>
        /// A null standard leaves both factors unchanged, and Mode is never altered here.
        /// </summary>
        public void ApplyGammaStandard(GammaStandard gammaStandard)
        {
            if (gammaStandard is null)
            {
                return;
            }

            this.GammaM0 = gammaStandard.GammaM0;
            this.GammaM1 = gammaStandard.GammaM1;

        }
        #region Public Methods

        /// <summary>
        /// New instance with the same mode and both factors, NaN included.
        /// </summary>
        public SheetPilePartialFactors GetCopy()
        {
            return new SheetPilePartialFactors()
            {
                Mode = this.Mode,
                GammaM0 = this.GammaM0,
                GammaM1 = this.GammaM1,
            };
        }
        #endregion
    }
}
