/*
 * Elevations entered as levels or as depths; Levels is the default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum ElevationDefinitionType { Levels, Depths }
