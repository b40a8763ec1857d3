using System;
using UnitsNet;

namespace ScageBusinessLibrary.SheetPileInputData
{
    /// <summary>
    /// Zero defaults (UnitsNet 5 takes no NaN); an unset dimension gives zero in results instead
    /// of a plausible zero.
    /// </summary>
    public class SheetPileGeometry
    {
        #region Public Properties
        public Length Zsup { get; set; } = Length.Zero;
        public Length HSheetPile { get; set; } = Length.Zero;

        public bool CheckBuckling { get; set; }
        public Length LBuckling { get; set; } = Length.Zero;
        #endregion

        #region Public Methods

        /// <summary>
        /// A complete copy, because every member is a value type.
        /// </summary>
        public SheetPileGeometry GetCopy()
        {
            return new SheetPileGeometry()
            {
                Zsup = this.Zsup,
                HSheetPile = this.HSheetPile,
                CheckBuckling = this.CheckBuckling,
                LBuckling = this.LBuckling,
            };
        }

        #endregion
    }
}
