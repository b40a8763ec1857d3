/*
 * Whether pile cutting per use is a length or a percentage.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum EPDCuttingPilesPerUseType { Length, Percentage }
