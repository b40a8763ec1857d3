/*
 * Phreatic level or custom diagram; Custom's Description reads CustomPorePressureDiagram.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;

public enum HydraulicConditionType
{
    [Description("PhreaticLevel")]
    PhreaticLevel,
    [Description("CustomPorePressureDiagram")]
    Custom
}
