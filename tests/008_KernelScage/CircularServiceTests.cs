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
        // Five regions from full tension to full compression; N = 2 MN lies inside, where the
        // resisting moment exceeds the applied 0.8 MN·m, and the rate is 100 · 0.8 / MRd.
        Assert.Equal(5, uls.UlsInteractionDiagram.UlsPositiveInteractionDiagram.Count);
        Assert.True(uls.AllowableBending.MeganewtonMeters > 0.8);
        Assert.True(uls.IsValid);
        Assert.Equal(100 * 0.8 / uls.AllowableBending.MeganewtonMeters, uls.MobilizationRateOfBendingStrength, 6);
        Assert.True(uls.UlsShearResults.IsValid);
        // Quasi-permanent SLS: cracked section with compressed concrete on top and tensioned steel
        // at the bottom, a crack width within 0.3 mm.
        Assert.True(sls.ConcreteStress.Megapascals > 0);
        Assert.True(sls.SteelStress.Megapascals < 0);
        Assert.True(sls.IsThereSlsCrackSideResults);
        Assert.True(sls.IsValid);
    }
}
