/*
 * Selects whether the head wall or the anchor wall is displayed.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum WallDisplayType { Head, Anchor }
