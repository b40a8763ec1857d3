/*
 * Metric or imperial units; Metric is zero and so the default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum UnitSystem { Metric, Imperial }
