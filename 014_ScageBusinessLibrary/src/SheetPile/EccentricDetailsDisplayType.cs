/*
 * Selects whether eccentric details show the anchor or the bolt.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;

public enum EccentricDetailsDisplayType
{
    [Description("Anchor")]
    Anchor,
    [Description("Bolt")]
    Bolt
}
