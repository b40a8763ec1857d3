using KernelReinforcedConcrete.Rectangular.RectangularFlexural.PartiallyCompressed;
using KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;
using KernelReinforcedConcrete.Shear;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using Tests.KernelScage;
using UnitsNet;

namespace Tests.KernelReinforcedConcrete;

/// <summary>
/// Rules of the rectangular design on the 0.6 m × 1 m section of the service tests (steel 5 cm from
/// each face): C30/37 as a pile concrete, fck* = 30 / 1.3 = 23.08 MPa, fcd = fcu = 15.385 MPa; B500B.
/// </summary>
public class RectangularRulesTests
{
    private static readonly RectangularSectionGeometry Section = new() { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) };
    private static readonly WallMaterial Material = CircularFixture.Material();
    private static ConcreteDesign Concrete => new(Material.Concrete, Material.ConcreteDesignParameters);

    // ULS bounds on the moment at the tension steel MA = M + N · 0.25, with (h − d − d')·N − MA
    // against (0.337 − 0.81 · 0.05 / 0.6) · 1 · 0.6² · 15.385 = 1.4927 MN·m:
    // N 0.5, M 0.4: 0.25 − 0.525 < 1.4927, partially compressed; N 8, M 0.2: 4 − 2.2 = 1.8 > 1.4927,
    // fully compressed; N −1, M 0.1: e = −0.1 m lies between the steel layers (±0.25 m), so the whole
    // section is in tension; N −1 without moment is simple tension; N 1 without moment, compression.
    [Theory]
    [InlineData(0.5, 0.4, EnumCompoundBendingStatus.PartiallyCompressedBottomFibersAreStretched)]
    [InlineData(8, 0.2, EnumCompoundBendingStatus.EntirelyCompressedOnTop)]
    [InlineData(-1, 0.1, EnumCompoundBendingStatus.FullyOnTension)]
    [InlineData(-1, 0, EnumCompoundBendingStatus.Tensile)]
    [InlineData(1, 0, EnumCompoundBendingStatus.FullyCompressed)]
    public void CompoundBendingStatus_FollowsTheDomainBounds(double n, double m, EnumCompoundBendingStatus expected)
    {
        var line = RectangularFixture.Line(RectangularFixture.Torsor(n, m), RectangularFixture.Torsor(n, m));
        var analysis = new RectangularCompoundBendingFlexuralStatusAnalysis(line, Section, Concrete, Concrete, Length.FromMeters(0.3));

        Assert.Equal(expected, analysis.GetCompoundBendingStatus(EnumBendingSign.Positive, EnumSlsUls.Uls));
    }

    [Fact]
    public void Shear_MinimumConcreteResistanceGoverns_ThenStirrupsCarryTheRest()
    {
        // V = 0.3 MN, N = 0.5 MN, As = 11.86 cm², d = 0.55 m:
        // k = 1 + √(0.2 / 0.55) = 1.6030, ρ = 11.86e-4 / 0.55 = 0.0021564, σcp = 0.5 / 0.6 = 0.8333 MPa;
        // VRd,c = (0.12 · k · (100 ρ fck*)^⅓ + 0.15 σcp) · 0.55 = 0.24938 MN,
        // vmin = 0.053 / 1.5 · k^1.5 · √fck* = 0.34450 MPa, (vmin + 0.15 σcp) · 0.55 = 0.25822 MN, which governs;
        // stirrups: 0.3 / (0.9 · 0.55 · 434.78 · cot θ 2.5) = 5.576 cm²/m.
        var line = RectangularFixture.Line(RectangularFixture.Torsor(0.5, 0.4, 0.3), RectangularFixture.Torsor(0.35, 0.28));
        var shear = new UlsShearService(Area.FromSquareCentimeters(11.86), Area.Zero, Length.FromMeters(0.55), line, Section,
            new SteelDesign(Material.Steel, 1.15, 15), Concrete);

        shear.Calculate();

        Assert.Equal(0.24938, shear.VRdc1.Meganewtons, 5);
        Assert.Equal(0.25822, shear.VRdc.Meganewtons, 5);
        Assert.Equal(2.5, shear.CotTheta, 9);
        Assert.Equal(5.576, shear.AsTransPerMeter.SquareCentimeters, 3);
    }

    [Fact]
    public void Shear_NoStrutAngleCarriesIt_TheLineIsNotValid_AndTheDesignGoesOn()
    {
        // V = 5 MN: σcp = 0.5 / (0.6 + 15 · 11.86e-4) = 0.8093 MPa, αcw = 1 + σcp / 15.385 = 1.0526,
        // ν1 = 0.6 (1 − 23.08 / 250) = 0.5446; even at cot θ = 1 VRd,max = 1.0526 · 0.9 · 0.55 · 0.5446 · 15.385 / 2
        // = 2.183 MN < 5, so no θ is found: the adopted cot θ = 2.5 stays, VRd,max = 1.505 MN, and the check fails.
        var line = RectangularFixture.Line(RectangularFixture.Torsor(0.5, 0.4, 5), RectangularFixture.Torsor(0.35, 0.28));
        var shear = new UlsShearService(Area.FromSquareCentimeters(11.86), Area.Zero, Length.FromMeters(0.55), line, Section,
            new SteelDesign(Material.Steel, 1.15, 15), Concrete);

        shear.Calculate();

        Assert.False(shear.VedLessThanVRdMax);
        Assert.Equal(2.5, shear.CotTheta, 9);
        Assert.Equal(1.505, shear.VRdMax.Meganewtons, 3);
    }

    [Fact]
    public void CompoundBendingStatus_NegativeBendingBeyondThePartialBound_StretchesTheTopFibres()
    {
        // N 4, M −0.5: MA = −0.5 − 0.25 · 4 = −1.5 MN·m; with |MA| the bound gives 0.5 · 4 − 1.5 = 0.5 < 1.4927,
        // partially compressed, the top face (tension steel for negative bending) being stretched.
        var line = RectangularFixture.Line(RectangularFixture.Torsor(4, -0.5), RectangularFixture.Torsor(4, -0.5));
        var analysis = new RectangularCompoundBendingFlexuralStatusAnalysis(line, Section, Concrete, Concrete, Length.FromMeters(0.3));

        Assert.Equal(EnumCompoundBendingStatus.PartiallyCompressedTopFibersAreStretched,
            analysis.GetCompoundBendingStatus(EnumBendingSign.Negative, EnumSlsUls.Uls));
    }

    [Fact]
    public void Zone3_WithCoversThatDiffer_TakesTheCompressionSteelAtD2()
    {
        // Dbottom 0.05, Dtop 0.15: d = 0.55, d2 = 0.15. N 0.5, M 1.9: M1 = 1.9 + 0.5 · 0.25 = 2.025 > MR = 1.730 MN·m.
        // εs2 = 3.5‰ − 0.15 · (2.174‰ + 3.5‰) / 0.55 = 1.9526‰, σs2 = 200 000 · εs2 = 390.51 MPa;
        // As2 = (2.025 − 1.730) / (0.55 − 0.15) / 390.51 = 18.89 cm².
        var line = RectangularFixture.Line(RectangularFixture.Torsor(0.5, 1.9), RectangularFixture.Torsor(0.5, 1));
        line.SteelPositionModule1.Dtop = Length.FromMeters(0.15);
        var materials = DesignMaterialsProvider.GetDesignMaterials(Material, EnumUlsSituation.Transient, EnumSlsSituation.Permanent);
        var service = new RectangularCompoundBendingPartiallyCompressedService(line, materials, Section, null, Length.FromMeters(0.3));

        var uls = service.GetResults(EnumBendingSign.Positive, EnumSlsUls.Uls).Design.Uls.PositiveFlexural;

        Assert.Equal(1.9526e-3, uls.EpsilonS2, 7);
        Assert.Equal(390.51, uls.SigmaAs2.Megapascals, 2);
        Assert.Equal(18.89, uls.AsTop.SquareCentimeters, 2);
    }

    [Fact]
    public void Shear_WithoutPracticalSteel_TheStirrupResistanceIsZero()
    {
        var line = RectangularFixture.Line(RectangularFixture.Torsor(0.5, 0.4, 0.3), RectangularFixture.Torsor(0.35, 0.28));
        line.PracticalSteelSectionsSet = null;
        var shear = new UlsShearService(Area.FromSquareCentimeters(11.86), Area.Zero, Length.FromMeters(0.55), line, Section,
            new SteelDesign(Material.Steel, 1.15, 15), Concrete);

        shear.Calculate();

        Assert.Equal(0, shear.VRds.Meganewtons);
        Assert.Equal(5.576, shear.AsTransPerMeter.SquareCentimeters, 3);
    }
}
