/*
 * Three combination choices, each tagged with a Description string for display.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;
public enum CombinationType
{
    [Description("SLS")]
    Sls,
    [Description("ULS")]
    Uls,
    [Description("UlsAndSls")]
    UlsAndSls
}
