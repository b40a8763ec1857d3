using KernelScage.Services;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Serialization;
using UnitsNet;

namespace Tests.KernelScage;

public class TSectionServiceTests
{
    [Fact]
    public void Service7_DesignsTheTSection_AndChecksItsStresses()
    {
        ITSectionDesignCalculationInput input = new TSectionDesignCalculationInput
        {
            WallMaterial = CircularFixture.Material(),
            Geometry = new TSectionGeometry { H = Length.FromMeters(0.8), Ht = Length.FromMeters(0.2), Bt = Length.FromMeters(1.5), Bw = Length.FromMeters(0.4) },
            DefaultCalculation = true,
            DesignParameters = [RectangularFixture.Line(RectangularFixture.Torsor(0, 0.6, 0.2), RectangularFixture.Torsor(0, 0.42, 0.14))]
        };

        var (version, code, reply) = KernelRequest.Send(new TSectionCalculatorService(0), 1, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((1, 1), (version, code));
        Assert.Equal(1, reply.ReadInt32());
        var line = SerializationUtils.DeSerializeDesignRectangularSectionResults(reply);
        // ULS pure bending, compressed flange: pivot A with the B500B steel on its inclined branch,
        // σs(45 ‰) = 434.78 · (1 + 0.08 · (0.045 − 0.00217) / (0.05 − 0.00217)) = 465.9 MPa, lever arm
        // z ≈ 0.75 − 0.4 · 0.046 = 0.732 m, so As ≈ 0.6 / (0.732 · 465.9) = 17.6 cm² at the bottom.
        Assert.Equal(17.6, line.Design.Uls.PositiveFlexural.AsBottom.SquareCentimeters, 1);
        // SLS: bottom steel sized to the allowed 300 MPa, and both check sides are filled. By hand (αe = 15,
        // neutral axis in the 1.5 m flange): σc = 300 x / (15 (0.75 − x)) and ½ · 1.5 x σc (0.75 − x / 3) = 0.42
        // give x = 0.1545 m, σc = 5.19 MPa, As = ½ · 1.5 x σc / 300 = 20.043 cm², rounded up to 20.05.
        Assert.Equal(20.05, line.Design.Sls.PositiveFlexural.AsBottom.SquareCentimeters, 2);
        Assert.Equal(300, line.Design.Sls.PositiveFlexural.SigmaS1.Megapascals, 0);
        Assert.NotNull(line.SlsCheck.PositiveFlexural);
        Assert.NotNull(line.SlsCheck.NegativeFlexural);
        Assert.True(line.IsUlsValid);
        Assert.True(line.IsSlsValid);
    }
}
