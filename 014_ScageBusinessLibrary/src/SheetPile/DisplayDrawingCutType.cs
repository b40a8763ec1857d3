/*
 * Quantity a drawing cut displays; five values, NEd is the zero default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum DisplayDrawingCutType { NEd, MEd, VEd, M, N }
