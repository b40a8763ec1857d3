using KernelScage.Services;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Serialization;
using UnitsNet;

namespace Tests.KernelScage;

public class CircularServiceTests
{
    [Fact]
    public void Service3_DesignsEachLoadOfTheCircularSection()
    {
        var geometry = new CircularSectionGeometry { Diameter = Length.FromMeters(1) };
        var parameters = CircularFixture.DesignParameters(geometry);
        parameters.Loads.Add(new CircularLoadsSection
        {
            Level = Length.FromMeters(-2),
            UlsTorsor = CircularFixture.Torsor(2, 0.8, 0.3),
            SlsTorsor = CircularFixture.Torsor(1.5, 0.5)
        });
        ICircularDesignCalculationInput input = new CircularDesignCalculationInput
        {
            WallMaterial = CircularFixture.Material(),
            Geometry = geometry,
            CircularDesignParameter = parameters
        };

        var (version, code, reply) = KernelRequest.Send(new CircularCalculatorService(0), 1, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((1, 1), (version, code));
        Assert.Equal(1, reply.ReadInt32());
        var result = SerializationUtils.DeSerializeCircularLoadSectionResults(reply, true, true);
        var uls = result.UlsCircularResults;
        var sls = result.SlsCircularResults;
        // Five regions from full tension to full compression; N = 2 MN lies inside. By hand (strips of
        // the circle, parabola-rectangle at fcd = 15.385 MPa, 12 × 4.909 cm² at y = 0.435 cos(30° i), B500B
        // inclined branch): εcu2 = 3.5 ‰ at the top, x = 0.335 m balances N = 2 MN, MRd = 1.517 MN·m.
        Assert.Equal(5, uls.UlsInteractionDiagram.UlsPositiveInteractionDiagram.Count);
        Assert.InRange(uls.AllowableBending.MeganewtonMeters, 1.51, 1.52);
        Assert.True(uls.IsValid);
        Assert.Equal(100 * 0.8 / uls.AllowableBending.MeganewtonMeters, uls.MobilizationRateOfBendingStrength, 6);
        Assert.True(uls.UlsShearResults.IsValid);
        // Shear on the 0.6 D = 0.6 m wide equivalent rectangle, d = 0.5 + 0.435 = 0.935 m: needed
        // 0.3 / (0.9 · 0.935 · 434.78 · 2.5) = 3.28 cm²/m, below the minimum 0.08 √23.08 / 500 · 0.6 = 4.61 cm²/m;
        // 2 rings of 2 legs of 0.785 cm² every 0.20 m give 15.70 cm²/m: 100 · 4.61 / 15.70 = 29.37 %.
        Assert.Equal(29.37, uls.UlsShearResults.MobilizationRateOfShearStrength, 2);
        // Quasi-permanent SLS: cracked section with compressed concrete on top and tensioned steel
        // at the bottom, a crack width within 0.3 mm.
        // By hand (linear stresses, concrete in compression only, αe = 15): N = 1.5 MN and M = 0.5 MN·m
        // give x = 0.559 m, σc = 7.398 MPa at the top, σs = −74.75 MPa in the lowest bar.
        Assert.Equal(7.40, sls.ConcreteStress.Megapascals, 1);
        Assert.InRange(sls.SteelStress.Megapascals, -75.0, -74.4);
        Assert.True(sls.IsThereSlsCrackSideResults);
        Assert.True(sls.IsValid);
    }
}
