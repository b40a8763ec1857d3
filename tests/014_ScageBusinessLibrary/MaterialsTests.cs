/*
 * Checks the C30 design values of ConcreteDesign against Eurocode expressions written inline, so
 * each divisor in the chain can be read. It also checks that a C60 concrete takes reduced
 * stress–strain diagram parameters.
 */
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.ScageBusinessLibrary;

public class MaterialsTests
{
    [Fact]
    public void ConcreteDesign_C30_MatchesEurocodeFormulas()
    {
        // Eurocode annex: K1 = 1.3, K2 = K3 = 1, Cmax 35 MPa, alphaCc = alphaCt = 1,
        // gammaC 1.5 (transient), 1.2 (accidental).
        var wall = new WallMaterial(new Concrete { Fck = Pressure.FromMegapascals(30) }, new Steel());
        var design = new ConcreteDesign(wall.Concrete, wall.ConcreteDesignParameters);

        // fck* = fck / K1, so 30 / 1.3 ≈ 23.08 MPa; every value below starts from it.
        Assert.Equal(30 / 1.3, design.FckStar.Megapascals, 6);
        // 23.08 / 1.5 ≈ 15.38 MPa for transient, and 23.08 / 1.2 ≈ 19.23 MPa for accidental.
        Assert.Equal(30 / 1.3 / 1.5, design.GetFcd(EnumUlsSituation.Transient).Megapascals, 6);
        Assert.Equal(30 / 1.3 / 1.2, design.GetFcd(EnumUlsSituation.Accidental).Megapascals, 6);
        Assert.Equal(design.GetFcd(EnumUlsSituation.Transient).Megapascals, design.GetFcu(EnumUlsSituation.Transient).Megapascals, 6);
        Assert.Equal(1.5, design.GetGammaC(EnumUlsSituation.Transient));
        // fctm = 0.30 fck^(2/3), fctk0.05 = 0.7 fctm, fctd = fctk0.05 / gammaC
        Assert.Equal(0.7 * 0.30 * Math.Pow(30, 2.0 / 3) / 1.5, design.UlsFctd.Megapascals, 6);
        // Ecm = 22 (fcm / 10)^0.3 GPa, fcm = fck + 8
        Assert.Equal(22 * Math.Pow(3.8, 0.3), design.Ecm.Gigapascals, 6);
        // SLS limits: 0.6 min(K3 fck*, fck) and 0.45 K3 fck*
        Assert.Equal(0.6 * 30 / 1.3, design.SlsSigmaMaxAllowedFrequent.Megapascals, 6);
        Assert.Equal(0.45 * 30 / 1.3, design.SlsSigmaMaxAllowedQuasiPermanent.Megapascals, 6);
        // At 30 MPa, below C50, the strains keep their base values of 3.5‰ and 2‰.
        Assert.Equal(0.0035, design.EpsilonCu2, 9);
        Assert.Equal(0.002, design.EpsilonC2, 9);
    }

    [Fact]
    public void Concrete_AboveC50_ReducesDiagramParameters()
    {
        // For fck 60 the expected values use (90 − 60) / 100 = 0.3 and 60 − 50 = 10. Eta is 1 − 10
        // / 200 = 0.95 and lambda is 0.8 − 10 / 400 = 0.775.
        var concrete = new Concrete { Fck = Pressure.FromMegapascals(60) };

        // EN 1992-1-1 Table 3.1 and 3.1.7 (3)
        Assert.Equal((2.6 + 35 * Math.Pow(0.3, 4)) / 1000, concrete.EpsilonCu2, 9);
        Assert.Equal((2.0 + 0.085 * Math.Pow(10, 0.53)) / 1000, concrete.EpsilonC2, 9);
        Assert.Equal(1.4 + 23.4 * Math.Pow(0.3, 4), concrete.N, 9);
        Assert.Equal(0.95, concrete.Eta, 9);
        Assert.Equal(0.775, concrete.Lambda, 9);
    }
}
