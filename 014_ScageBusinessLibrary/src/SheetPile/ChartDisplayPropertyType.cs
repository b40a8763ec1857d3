/*
 * Section quantity a chart displays; six values, Wx is zero.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum ChartDisplayPropertyType { Wx, Ly, A, McRd, MvRd, BMC }
