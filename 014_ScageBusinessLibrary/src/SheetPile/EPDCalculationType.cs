/*
 * Whether EPD results are computed for the project or per tonne.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum EPDCalculationType { Project, PerTonne }
