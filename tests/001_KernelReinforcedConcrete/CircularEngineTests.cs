using KernelReinforcedConcrete.Circular.Shared;
using KernelReinforcedConcrete.Circular.SlsFlexural;
using KernelReinforcedConcrete.Circular.UlsFlexural;
using KernelReinforcedConcrete.Shared;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.KernelReinforcedConcrete;

/// <summary>
/// The circular engine on a 1 m section (A = π/4 = 0.785398 m²) with a continuous ring 5 cm from
/// the edge at 1 % (As = 0.00785398 m²).
/// </summary>
public class CircularEngineTests
{
    private static readonly CircularSection Section = new(Length.FromMeters(1));
    private static CircularSteelReinforcementDescription Ring() => new(Length.FromMeters(0.05), 0.01, Length.FromMeters(1));

    private static AppliedTorsor Torsor(double n, double mx) =>
        new(Force.FromMeganewtons(n), Torque.FromMeganewtonMeters(mx), Torque.Zero, Force.Zero, Force.Zero, EnumFlexionMode.NMx, false, false);

    [Fact]
    public void UlsInteractionDiagram_EndsAtFullTensionAndFullCompression()
    {
        var concrete = new ConcreteDesign(new Concrete(), new WallMaterial(new Concrete(), new Steel()).ConcreteDesignParameters);
        var steel = new SteelDesign(new Steel { Branch = EnumSteelBranch.Horizontal }, 1.15, 15);
        var results = new CircularUlsFlexuralService().GetCircularUlsFlexuralResults(new CircularUlsFlexuralInput
        {
            CircularSection = Section, ConcreteDesign = concrete, SteelDesign = steel, SteelReinforcement = Ring(),
            UlsResultantTorsor = Torsor(1, 1), UlsSituation = EnumUlsSituation.Transient
        });
        var diagram = new CircularUlsInteractionDiagramGenerator().GetUlsInteractionDiagram(results).UlsPositiveInteractionDiagram;

        double fcd = concrete.GetFcd(EnumUlsSituation.Transient).Megapascals;
        // Full tension: every bar at fyd = 500/1.15 = 434.78 MPa, N = −0.00785398 · 434.78 = −3.4148 MN.
        Assert.Equal(-3.4148, diagram[0].Points[0].N.Meganewtons, 3);
        // Full compression at εc2 = 2 ‰: concrete at fcd, steel at 200 000 · 0.002 = 400 MPa,
        // N = fcd · 0.785398 + 0.00785398 · 400, no moment.
        Assert.Equal(fcd * 0.785398 + 3.14159, diagram[4].Points[^1].N.Meganewtons, 0.01);
        Assert.Equal(0, diagram[4].Points[^1].M.MeganewtonMeters, 3);
        Assert.Empty(new CircularUlsInteractionDiagramGenerator().GetUlsInteractionDiagram(results).UlsNegativeInteractionDiagram);
    }

    [Fact]
    public void SlsStresses_UniformCompression_AndCrackedBending()
    {
        var service = new CircularSlsFlexuralService(Section, Ring(), 15, EnumSlsSituation.Frequent,
            Pressure.FromMegapascals(18), Pressure.FromMegapascals(18), Pressure.FromMegapascals(400), Pressure.FromMegapascals(400), false);

        // N = 2 MN alone on the homogenised section: σc = 2 / (0.785398 + 15 · 0.00785398) = 2.2143 MPa,
        // σs = 15 · 2.2143 = 33.21 MPa.
        var compressed = service.GetSlsStressDiagram(Torsor(2, 0), false).SlsStressDiagram;
        Assert.Equal(2.2143, compressed.MaterialStressSet.Concrete.Top.Megapascals, 3);
        Assert.Equal(2.2143, compressed.MaterialStressSet.Concrete.Bottom.Megapascals, 3);
        Assert.Equal(33.21, compressed.MaterialExtremumStress.Steel.Minimum.Megapascals, 1);
        Assert.Equal(1, compressed.SlsStressDiagramLine.CompressedHeigth.Meters, 9);

        // Pure bending cracks the section: the stresses balance the moment with N = 0, the top is
        // compressed, the bottom steel pulls, and the limit diagram carries the larger moment.
        var bent = service.GetSlsStressDiagram(Torsor(0, 0.5), true);
        Assert.Equal(0, bent.SlsStressDiagram.TotalResistantEfforts.N.Meganewtons, 4);
        Assert.Equal(0.5, bent.SlsStressDiagram.TotalResistantEfforts.M.MeganewtonMeters, 4);
        Assert.True(bent.SlsStressDiagram.MaterialStressSet.Steel.Bottom.Megapascals < 0);
        Assert.InRange(bent.SlsStressDiagram.SlsStressDiagramLine.CompressedHeigth.Meters, 0.01, 0.5);
        Assert.Equal(2, bent.SlsStressDiagram.SlsStressDiagramLine.IntersectionPointsWithCircle.Count);
        Assert.True(bent.SlsStressLimitDiagram.TotalResistantEfforts.M.MeganewtonMeters > 0.5);
    }

    [Fact]
    public void NeutralAxis_OfTheHomogeneousSection()
    {
        // h0 = −N·R²/(4·M) = −1 · 0.25 / (4 · 0.5) = −0.125 m below the centre.
        var axis = new NeutralAxis(Torsor(1, 0.5), Section);
        var below = new Point2D(Length.Zero, Length.FromMeters(-0.2));

        Assert.Equal(-0.075, axis.GetDistanceFromPoint(below).Meters, 9);
        Assert.Equal(EnumStressStatus.Traction, axis.GetPointStatus(below));
        Assert.Equal(EnumStressStatus.Compression, axis.GetPointStatus(new Point2D(Length.Zero, Length.Zero)));
    }
}
