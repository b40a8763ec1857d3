/*
 * Builds the circular-pile inputs shared by the kernel tests: two bar types, a default wall
 * material, design parameters, a cage and load torsors. The design parameters hold the
 * longitudinal bars and one transversal zone. Cage calls DesignParameters and then reattaches that
 * zone to the cage element, so both build their objects on the geometry they are given. The
 * callers set the geometry's diameter.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.KernelScage;

/// <summary>
/// A 1 m pile of C30/37 and B500 steel with 12 HA25 bars on a ring of radius 0.5 − 0.05 − 0.03/2 =
/// 0.435 m (edge distance 5 cm, overall diameter 3 cm), and HA10 rings, 2 bars every 0.20 m.
/// </summary>
internal static class CircularFixture
{
    public static readonly BarType Ha25 = new("HA25", "HA", Length.FromMillimeters(25), Length.FromMillimeters(30), Length.FromMillimeters(250),
        Area.FromSquareCentimeters(4.909), Mass.FromKilograms(3.85));

    public static readonly BarType Ha10 = new("HA10", "HA", Length.FromMillimeters(10), Length.FromMillimeters(12), Length.FromMillimeters(40),
        Area.FromSquareCentimeters(0.785), Mass.FromKilograms(0.617));

    public static WallMaterial Material() => new(new Concrete(), new Steel());

    public static CircularDesignParameters DesignParameters(CircularSectionGeometry geometry)
    {
        var parameters = new CircularDesignParameters(geometry)
        {
            UlsSituation = EnumUlsSituation.Transient,
            SlsSituation = EnumSlsSituation.Permanent,
            SlsSigma = Pressure.FromMegapascals(400),
            WkMax = Length.FromMillimeters(0.3)
        };

        var bar = parameters.LongitudinalBar;
        // Twelve bars at 30° steps run from 0° to 330°, covering the whole ring.
        for (int i = 0; i < 12; i++)
        {
            bar.BarItems.Add(new PositionedBarType(geometry, bar.ParentCircularCage, bar, Ha25)
            {
                EdgeDistance = Length.FromMeters(0.05),
                PolarAngle = Angle.FromDegrees(30 * i)
            });
        }

        // The ring belongs to the same cage and cage element as the longitudinal bar, so Cage can
        // add this zone to that element.
        var zone = new CircularTransversalZone(bar.ParentCircularCageElement,
            new Ring(bar.ParentCircularCage, new RingFolding("R", Length.FromMeters(0.3), Length.FromMillimeters(40)), Ha10))
        {
            Spacing = Length.FromMeters(0.2),
            NumberOfBars = 2
        };
        parameters.TransversalZone = zone;
        return parameters;
    }

    /// <summary>
    /// The same bars and rings as a cage from 0 m down to −10 m.
    /// </summary>
    public static ICircularCage Cage(CircularSectionGeometry geometry)
    {
        var parameters = DesignParameters(geometry);
        var bar = parameters.LongitudinalBar;
        var element = bar.ParentCircularCageElement;
        // The element and the bar span 0 to −10 m; the zone gets only its top here.
        element.Ztop = bar.Ztop = parameters.TransversalZone.Ztop = Length.Zero;
        element.Zbottom = bar.Zbottom = Length.FromMeters(-10);
        // The element's transversal zones are cleared first, so the zone built above is the only
        // one added afterwards.
        element.GetTransversalZoneItemsNotOrdered().Clear();
        element.AddTransversalZone(parameters.TransversalZone);
        return bar.ParentCircularCage;
    }

    /// <summary>
    /// Only N, positive Mx and Vy are set, and Vy defaults to 0, so Torsor(2, 0.8) is 2 MN and 0.8
    /// MN·m with no shear.
    /// </summary>
    public static CircularTorsor Torsor(double nMn, double mxMnm, double vyMn = 0) => new()
    {
        N = Force.FromMeganewtons(nMn),
        MxPos = Torque.FromMeganewtonMeters(mxMnm),
        Vy = Force.FromMeganewtons(vyMn)
    };
}
