/*
 * Puts All at zero, so ASDO and AMTB sit one above AnchorType's values.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;
public enum DataBaseAnchorType
{
    [Description("All")]
    All,
    [Description("ASDO")]
    ASDO,
    [Description("AMTB")]
    AMTB
}
