/*
 * Selects the design method; each value carries a display Description attribute.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;

public enum CalculationMethod
{
    [Description("Eurocode 3 - Part 5")]
    EC3,
    [Description("ASD")]
    ASD
}
