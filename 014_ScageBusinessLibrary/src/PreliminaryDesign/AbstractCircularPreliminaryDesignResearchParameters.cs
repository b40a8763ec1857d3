/*
 * Holds search settings shared by both circular preliminary design parameter sets: steel ratio
 * types, candidate diameters, steel position from the edge, number of ratio values and an allowed
 * SLS steel stress.
 */
using UnitsNet;

namespace ScageBusinessLibrary.PreliminaryDesign;

public class AbstractCircularPreliminaryDesignResearchParameters : IAbstractCircularPreliminaryDesignResearchParameters
{
    public EnumSteelRatioType MaximumLongitudinalSteelRatioType { get; set; }

    public EnumSteelRatioType MinimumLongitudinalSteelRatioType { get; set; }

    /// <summary>
    /// By default five diameters are offered, from 0.5 m to 1.2 m.
    /// </summary>
    public List<IDiameter> DiameterItems { get; set; } = [
        new Diameter{Value = Length.FromMeters(0.5)},
        new Diameter{Value = Length.FromMeters(0.6)},
        new Diameter{Value = Length.FromMeters(0.8)},
        new Diameter{Value = Length.FromMeters(1)},
        new Diameter{Value = Length.FromMeters(1.2)}
    ];

    public Length SteelPositionFromEdge { get; set; } = Length.FromMeters(0.12);

    public int RatioSteelNumberOfValues { get; set; } = 8;

    public Pressure SteelSlsAllowedStress { get; set; } = Pressure.FromMegapascals(400.0);
}
