/*
 * Four NGL shapes; Inclined's Description is InclinedMaj, while the other three match their names.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;

public enum NGLType
{
    [Description("Horizontal")]
    Horizontal,
    [Description("InclinedMaj")]
    Inclined,
    [Description("Berm")]
    Berm,
    [Description("Embankment")]
    Embankment
}
