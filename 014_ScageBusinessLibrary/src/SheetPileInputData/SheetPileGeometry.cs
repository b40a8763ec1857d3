using System;
using UnitsNet;

namespace ScageBusinessLibrary.SheetPileInputData
{
    /// <summary>
    /// NaN defaults flow through arithmetic, so an unset dimension shows as NaN in results instead
    /// of a plausible zero.
    /// </summary>
    public class SheetPileGeometry
    {
        #region Public Properties
        public Length Zsup { get; set; } = Length.FromMeters(Double.NaN);
        public Length HSheetPile { get; set; } = Length.FromMeters(Double.NaN);

        public bool CheckBuckling { get; set; }
        public Length LBuckling { get; set; } = Length.FromMeters(Double.NaN);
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
