/*
 * Whether corrosion input follows EC3 or is entered manually instead.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;

public enum CorrosionEntryType
{
    [Description("EC3")]
    EC3,
    [Description("Manual")]
    Manual
}
