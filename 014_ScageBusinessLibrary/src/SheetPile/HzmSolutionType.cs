/*
 * Six solution codes; Description holds the shown code, like 12 or C23, and names add Solution_.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;

public enum HzmSolutionType
{
    [Description("12")]
    Solution_12,
    [Description("14")]
    Solution_14,
    [Description("24")]
    Solution_24,
    [Description("26")]
    Solution_26,
    [Description("C1")]
    Solution_C1,
    [Description("C23")]
    Solution_C23
}
