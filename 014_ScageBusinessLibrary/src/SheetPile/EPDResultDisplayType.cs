/*
 * Shows EPD results either as a graph or as a table.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum EPDResultDisplayType { Graph, Table }
