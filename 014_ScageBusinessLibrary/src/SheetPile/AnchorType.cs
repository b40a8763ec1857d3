/*
 * Lists the two anchor kinds; ASDO is zero, the default value.
 */
namespace ScageBusinessLibrary.SheetPile;

public enum AnchorType
{
    ASDO,
    AMTB
}
