using KernelScage.Services;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using ScageBusinessLibrary.Results.Circular;

namespace Tests.KernelScage;

public class PreliminaryDesignServiceTests
{
    [Fact]
    public void Service6_BuildsTheDiagramsOfEachDiameterAndSteelRatio()
    {
        IModule1CircularInteractionDiagramInput input = new Module1CircularInteractionDiagramInput
        {
            WallMaterial = CircularFixture.Material(),
            ResearchParameters = new InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters
            {
                DiameterItems = [new Diameter { Value = Length.FromMeters(1) }],
                RatioSteelNumberOfValues = 2
            }
        };

        var (version, code, reply) = KernelRequest.Send(new CircularInteractionDiagramService(0), 1, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((1, 1), (version, code));
        var results = SerializationUtils.DeserializeModule1CircularInteractionDiagramResults(reply);
        var diameter = Assert.Single(results.DiameterAnalysisResultItems);
        Assert.Equal(1, diameter.Diameter.Meters);
        // Two ratios from the minimum up to the 4 % maximum; each has the five ULS regions and one
        // SLS segment, and more steel resists a larger moment.
        var (low, high) = (diameter.SteelRatioAnalysisResults[0], diameter.SteelRatioAnalysisResults[1]);
        Assert.Equal(0.04, high.SteelRatio, 9);
        Assert.True(low.SteelRatio < high.SteelRatio);
        Assert.Equal(5, high.UlsTransientInteractionDiagram.Count);
        // Ends of the 4 % diagram, As = 0.04 · π / 4 = 0.031416 m²: full tension at σ(εud) = 465.93 MPa,
        // N = −14.638 MN; full compression at 2 ‰, N = 15.385 · 0.785398 + 0.031416 · 400 = 24.650 MN.
        var points = high.UlsTransientInteractionDiagram.SelectMany(segment => segment.Points).Select(p => p.N.Meganewtons).ToList();
        Assert.Equal((-14.64, 24.65), (Math.Round(points.Min(), 2), Math.Round(points.Max(), 2)));
        Assert.Single(high.SlsFrequentInteractionDiagram);
        static double MaxM(List<IInteractionDiagramSegment> diagram) => diagram.Max(s => s.Points.Max(p => p.M.MeganewtonMeters));
        Assert.True(MaxM(high.UlsTransientInteractionDiagram) > MaxM(low.UlsTransientInteractionDiagram));
        Assert.True(MaxM(high.SlsQuasiPermanentInteractionDiagram) > MaxM(low.SlsQuasiPermanentInteractionDiagram));
    }

    [Fact]
    public void Service5_FindsTheSmallestDiameterThatCarriesTheTorsors()
    {
        IModule1CircularPreliminaryDesignInput input = new Module1CircularPreliminaryDesignInput
        {
            WallMaterial = CircularFixture.Material(),
            ResearchParameters = new CircularPreliminaryDesignResearchParameters { RatioSteelNumberOfValues = 2 },
            CircularTorsorItems =
            [
                new CircularTorsorPreliminaryDesign
                {
                    PileName = "P1", Combination = EnumSlsUls.Uls, UlsSituation = EnumUlsSituation.Transient,
                    CircularTorsor = CircularFixture.Torsor(2, 0.8, 0.3)
                }
            ]
        };

        var (version, code, reply) = KernelRequest.Send(new CircularPreliminaryDesignService(0), 1, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((1, 1), (version, code));
        var results = SerializationUtils.DeserializeModule1CircularPreliminaryDesignResults(reply);
        var pile = Assert.Single(results.PileAnalysisResultItems);
        // The default diameters are tried from the smallest, with a ring 0.12 m from the edge. By hand
        // (parabola-rectangle, B500B inclined), MRd at N = 2 MN: 0.6 m at 4 % gives 0.672 MN·m and 0.8 m
        // at its minimum 25 cm² (0.497 %) gives 0.698 MN·m, both below 0.8; 0.8 m at 4 % gives 1.93 MN·m,
        // so As = 0.04 · π · 0.8² / 4 = 0.020106 m².
        Assert.Equal("P1", pile.PileName);
        Assert.True(pile.IsThereASolution);
        Assert.Equal(0.8, pile.MinimumDiameter.Meters, 9);
        Assert.Equal(0.020106, pile.LongitudinalMinimumSteelSection.SquareMeters, 6);
        // Rings for V = 0.3 MN: 0.3 / (0.9 · (0.8 − 0.12) · 434.78 · 2.5) = 4.51 cm²/m, above the minimum
        // 0.08 · √23.08 / 500 · 0.6 · 0.8 = 3.69 cm²/m.
        Assert.Equal(4.51, pile.TransversalSteelSection.SquareCentimeters, 2);
    }

    [Fact]
    public void Service5_ALaterTorsorOfAPileTakesTheLargerDiameterAtItsLowestSufficientRatio()
    {
        // At N = 2 MN with five ratios: 0.3 MN·m alone needs 0.5 m at 4 %, 0.35 MN·m alone 0.6 m at
        // 1.375 %. Read one after the other for the same pile, the pile gets the design of the larger.
        static CircularTorsorPreliminaryDesign Torsor(double m) => new()
        {
            PileName = "P1", Combination = EnumSlsUls.Uls, UlsSituation = EnumUlsSituation.Transient,
            CircularTorsor = CircularFixture.Torsor(2, m, 0.3)
        };
        IModule1CircularPreliminaryDesignInput input = new Module1CircularPreliminaryDesignInput
        {
            WallMaterial = CircularFixture.Material(),
            ResearchParameters = new CircularPreliminaryDesignResearchParameters { RatioSteelNumberOfValues = 5 },
            CircularTorsorItems = [Torsor(0.3), Torsor(0.35)]
        };

        var (version, code, reply) = KernelRequest.Send(new CircularPreliminaryDesignService(0), 1, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((1, 1), (version, code));
        var pile = Assert.Single(SerializationUtils.DeserializeModule1CircularPreliminaryDesignResults(reply).PileAnalysisResultItems);
        Assert.Equal(0.6, pile.MinimumDiameter.Meters, 9);
        Assert.Equal(0.01375, pile.LongitudinalMinimumSteelRatio, 9);
    }
}
