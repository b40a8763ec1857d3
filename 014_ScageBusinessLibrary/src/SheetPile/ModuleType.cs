/*
 * Names the three application modules; Prosheet is zero, the default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum ModuleType { Prosheet, Durability, HzmAzStresses }
