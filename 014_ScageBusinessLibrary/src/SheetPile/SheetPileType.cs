/*
 * Sheet pile family read through IDesignSheetSectionEC35.Type; AzPiles is zero.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum SheetPileType
{
    AzPiles,
    UPiles,
    Other,
    Formed
}
