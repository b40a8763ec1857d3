using KernelScage.Services;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.KernelScage;

public class RectangularServiceTests
{
    [Fact]
    public void Service0_DesignsEachLine_AndKeepsANullLineNull()
    {
        IRectangularDesignCalculationInput input = new RectangularDesignCalculationInput
        {
            WallMaterial = CircularFixture.Material(),
            Geometry = new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) },
            DefaultCalculation = true,
            DesignParameters = [RectangularFixture.Line(RectangularFixture.Torsor(0.5, 0.4, 0.2), RectangularFixture.Torsor(0.35, 0.28, 0.14)), null]
        };

        var (version, code, reply) = KernelRequest.Send(new RectangularCalculatorService(0), 2, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((2, 1), (version, code));
        Assert.Equal(2, reply.ReadInt32());
        var line = SerializationUtils.DeSerializeDesignRectangularSectionResults(reply);
        var none = SerializationUtils.DeSerializeDesignRectangularSectionResults(reply);
        Assert.Null(none);
        // ULS, partially compressed, pivot A: M1 = 0.4 + 0.5 · (0.55 − 0.30) = 0.525 MN·m, fcu = 30 / 1.3 / 1.5
        // = 15.385 MPa, μ = 0.525 / (1 · 0.55² · 15.385) = 0.11281, α = 1.25 (1 − √(1 − 2μ)) = 0.15001,
        // z = 0.55 (1 − 0.4 α) = 0.51700 m, As = (0.525 / 0.517 − 0.5) / 434.78 = 11.86 cm² at the bottom.
        Assert.Equal(EnumCompoundBendingStatus.PartialyCompressedRectangularSection, line.Design.Uls.PositiveFlexural.CompoundBendingStatus);
        Assert.Equal(11.86, line.Design.Uls.PositiveFlexural.AsBottom.SquareCentimeters, 2);
        Assert.Equal(0, line.Design.Uls.PositiveFlexural.AsTop.SquareCentimeters, 9);
        // SLS, compressed on top: the bottom steel is sized so that it works at the allowed 300 MPa,
        // which needs more than the ULS area; the default calculation then checks that area.
        var sls = line.Design.Sls.PositiveFlexural;
        Assert.Equal(EnumCompoundBendingStatus.PcOnTop, sls.FlexuralSectionStatus);
        Assert.True(sls.AsBottom.SquareCentimeters > 11.86);
        Assert.Equal(300, sls.SigmaS1.Megapascals, 0);
        Assert.True(line.IsUlsValid);
        Assert.True(line.IsSlsValid);
    }

    [Fact]
    public void Service0_FullTension_RoundsTheSteelUp_AndTheLineChecksItself()
    {
        // N = −1 MN, M = 0.1 MN·m: the pull acts 0.1 m below the centre, between the layers (±0.25 m);
        // bottom 1 · 0.35 / 0.5 = 0.7 MN, top 0.3 MN. ULS at σ(εud) = 465.93 MPa: 15.024 → 15.03 cm² and
        // 6.439 → 6.44 cm²; SLS (−0.7 MN, 0.07 MN·m) at 300 MPa: 16.333 → 16.34 cm², 7.00 cm².
        var line = RectangularFixture.Line(RectangularFixture.Torsor(-1, 0.1), RectangularFixture.Torsor(-0.7, 0.07));
        var result = new RectangularCalculatorService(0).GetResult(new RectangularDesignCalculationInput
        {
            WallMaterial = CircularFixture.Material(),
            Geometry = new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) },
            DefaultCalculation = true,
            DesignParameters = [line]
        })[0];

        Assert.Equal((15.03, 6.44), (Math.Round(result.Design.Uls.AsLeft.SquareCentimeters, 2), Math.Round(result.Design.Uls.AsRight.SquareCentimeters, 2)));
        Assert.Equal((16.34, 7.00), (Math.Round(result.Design.Sls.AsLeft.SquareCentimeters, 2), Math.Round(result.Design.Sls.AsRight.SquareCentimeters, 2)));
        Assert.True(result.IsSlsValid);
    }
}
