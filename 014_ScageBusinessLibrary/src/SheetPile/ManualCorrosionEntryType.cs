/*
 * Rates or total loss; Total's Description reads TotalLoss instead.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile
{
    public enum ManualCorrosionEntryType
    {
        [Description("Rates")]
        Rates,
        [Description("TotalLoss")]
        Total
    }

}
