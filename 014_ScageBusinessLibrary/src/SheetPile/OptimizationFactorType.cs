/*
 * Whether an optimization factor is the initial or reduced one.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum OptimizationFactorType { Initial, Reduced }
