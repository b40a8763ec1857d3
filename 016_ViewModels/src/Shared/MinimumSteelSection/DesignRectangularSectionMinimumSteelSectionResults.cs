using UnitsNet;

namespace ViewModels.Shared.MinimumSteelSection;

/// <summary>
/// Minimum steel areas of a rectangular section: longitudinal at the bottom and at the top, and
/// transversal.
/// </summary>
public class DesignRectangularSectionMinimumSteelSectionResults
{
    public Area AsLongitudinalMinimumBottom { get; set; }
    public Area AsLongitudinalMinimumTop { get; set; }
    public Area AsTransversalMinimum { get; set; }
}
