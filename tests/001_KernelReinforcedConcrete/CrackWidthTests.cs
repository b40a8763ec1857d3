using KernelReinforcedConcrete.SlsCrack;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Design.Sls.Crack;
using ScageBusinessLibrary.Wall;
using Tests.KernelScage;
using UnitsNet;

namespace Tests.KernelReinforcedConcrete;

public class CrackWidthTests
{
    /// <summary>
    /// 0.6 m × 1 m, 13 cm² of φ20 whose centre is 5 cm from the tensioned face (c = 40 mm),
    /// d = 0.55 m, x = 0.15 m, σs = 300 MPa, quasi-permanent, so long-term loading (kt = 0.4):
    /// hc,eff = min(2.5 · 0.05, 0.45 / 3, 0.3) = 0.125 m, ρp,eff = 13e-4 / 0.125 = 0.0104,
    /// k3 = 3.4 · (25 / 40)^⅔ = 2.4854, sr,max = 2.4854 · 40 + 0.425 · 0.8 · k2 · 20 / 0.0104 mm,
    /// εsm − εcm = max(0.6 · 300 / 200 000, (300 − 0.4 · 2.8965 / 0.0104 · (1 + 6.0908 · 0.0104)) / 200 000) = 181.54 / 200 000 = 0.00090770.
    /// Bending (k2 = 0.5): sr,max = 426.34 mm, wk = 0.3870 mm; both layers pulled, pivot A (k2 = 1; the SLS check names that state SectionFullyCompressed): 753.27 mm, 0.6837 mm.
    /// </summary>
    [Theory]
    [InlineData(EnumCompoundBendingStatus.UncompressedDueToShear, 0.3870)]
    [InlineData(EnumCompoundBendingStatus.SectionFullyCompressed, 0.6837)]
    public void CrackWidth_OfTheTensionedFace(EnumCompoundBendingStatus status, double wkMm)
    {
        var material = CircularFixture.Material();
        var line = RectangularFixture.Line(RectangularFixture.Torsor(0, 0.4), RectangularFixture.Torsor(0, 0.3));
        var crack = new DesignParmetersForCrackAnalysis
        {
            As1 = Area.FromSquareCentimeters(13), SigmaS1 = Pressure.FromMegapascals(300), D = Length.FromMeters(0.55),
            X = Length.FromMeters(0.15), EquivalentDiameter = Length.FromMillimeters(20), SteelPosition = Length.FromMeters(0.05),
            BendingStatus = status, PileDiameter = Length.Zero
        };

        var results = new SlsCrackSideService(line, new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) },
            new ConcreteDesign(material.Concrete, material.ConcreteDesignParameters), new SteelDesign(material.Steel, 1, 15), crack).GetResults();

        Assert.Equal(0.125, results.Aceff.SquareMeters, 9);
        Assert.Equal(0.4, results.Kt);
        Assert.Equal(wkMm, results.Wk.Millimeters, 3);
    }

    /// <summary>
    /// The same side with no tensioned steel (As1 = 0): there is nothing to crack open, so Wk is zero
    /// rather than the largest spacing times the strain.
    /// </summary>
    [Fact]
    public void CrackWidth_IsZero_WithoutTensionedSteel()
    {
        var material = CircularFixture.Material();
        var line = RectangularFixture.Line(RectangularFixture.Torsor(0, 0.4), RectangularFixture.Torsor(0, 0.3));
        var crack = new DesignParmetersForCrackAnalysis
        {
            As1 = Area.Zero, SigmaS1 = Pressure.FromMegapascals(300), D = Length.FromMeters(0.55),
            X = Length.FromMeters(0.15), EquivalentDiameter = Length.FromMillimeters(20), SteelPosition = Length.FromMeters(0.05),
            BendingStatus = EnumCompoundBendingStatus.UncompressedDueToShear, PileDiameter = Length.Zero
        };

        var results = new SlsCrackSideService(line, new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) },
            new ConcreteDesign(material.Concrete, material.ConcreteDesignParameters), new SteelDesign(material.Steel, 1, 15), crack).GetResults();

        Assert.Equal(0, results.Wk.Millimeters);
    }
}
