using KernelScage.Services;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.KernelScage;

public class Module2RectangularServiceTests
{
    /// <summary>
    /// A 1 m wide, 0.6 m thick cage from 0 to −5 m: 5 HA20 a face (15.7 cm²), HA10 hoops every 0.2 m.
    /// </summary>
    private static RectangularCage Cage(RectangularSectionGeometry geometry)
    {
        var cage = new RectangularCage(geometry);
        cage.SetBarItemsCount(5, () => new BarGroupPosition(cage));
        var element = new RectangularCageElement(cage) { Ztop = Length.Zero, Zbottom = Length.FromMeters(-5) };
        cage.AddCageElement(element);
        var ha20 = new global::ScageBusinessLibrary.SharedCage.BarType("HA20", "HA", Length.FromMillimeters(20), Length.FromMillimeters(24), Length.FromMillimeters(200),
            Area.FromSquareCentimeters(3.142), Mass.FromKilograms(2.47));
        foreach (var code in new[] { "L1-5A", "R1-5A" })
        {
            var bar = new RectangularLongitudinalBar(element, ha20) { Ztop = Length.Zero, Zbottom = Length.FromMeters(-5) };
            element.AddLongitudinalBar(bar, false);
            bar.PositionCode = code;
        }
        var zone = new RectangularTransversalZone(element) { Ztop = Length.Zero, Spacing = Length.FromMeters(0.2) };
        zone.HoopItems.Add(new Hoop(cage, new HoopFolding("H", Length.FromMeters(0.3), Length.FromMillimeters(40)), CircularFixture.Ha10));
        element.AddTransversalZone(zone);
        cage.CageProperties.Offset = Length.FromMeters(0.5);
        cage.CageProperties.Width = Length.FromMeters(0.9);
        cage.CageProperties.Thickness = Length.FromMeters(0.5);
        return cage;
    }

    [Fact]
    public void Service2_ChecksTheCageAlongThePhases()
    {
        var geometry = new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) };
        IModule2RectangularInput input = new Module2RectangularInput
        {
            RectangularSection = geometry,
            WallMaterial = CircularFixture.Material(),
            UlsSituation = EnumUlsSituation.Transient,
            SlsSituation = EnumSlsSituation.Permanent,
            OffsetLength = Length.FromMeters(0.5),
            MaxCalculationStep = Length.FromMeters(0.5),
            SteelPosition = new SteelPositions { Dbottom = Length.FromMeters(0.05), Dtop = Length.FromMeters(0.05) },
            Cage = Cage(geometry),
            PhasesItems = [Module1RectangularServiceTests.Phase(Module1RectangularServiceTests.Envelope())]
        };

        var (version, code, reply) = KernelRequest.Send(new Module2RectangularService(0), 2, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((2, 1), (version, code));
        var results = SerializationUtils.DeSerializeCageResult(reply);
        var levels = Assert.Single(results.PhaseResults).LoadResults;
        // One validity domain per level of the shifted phase.
        Assert.Equal(levels.Count, results.EnvelopeResults.SectionValidityDomain.Count);
        // Mid-cage the bars are anchored: 5 · 3.142 = 15.71 cm² a face; the hoops give
        // 2 · 0.785 / 0.20 = 7.85 cm²/m. At the cage ends the bars are not anchored yet (0).
        var middle = levels.Single(l => l.Loads.Level.Meters == -2.5);
        Assert.Equal(15.71, middle.PracticalSteelSections.AsLeft.Section.SquareCentimeters, 2);
        Assert.Equal(15.71, middle.PracticalSteelSections.AsRight.Section.SquareCentimeters, 2);
        Assert.Equal(7.85, middle.PracticalSteelSections.AsTrans.Section.SquareCentimeters, 2);
        Assert.Equal(0, levels[0].PracticalSteelSections.AsLeft.Section.SquareCentimeters, 9);
        // No negative moment, N = 0.35 MN: both layers compressed alike, σs = 15 · 0.35 / (0.6 + 15 · 31.42e-4)
        // = 8.11 MPa, so the negative face has no tension and no crack (wk 0).
        Assert.Equal(8.11, middle.Results.SlsCheck.NegativeFlexural.SteelTopStress.Megapascals, 2);
        Assert.Equal(0, middle.Results.SlsCheck.CrackResults.Negative.Wk.Millimeters);
        // The required ULS steel at the 0.4 MN·m peak stays within the cage's 15.71 cm².
        Assert.True(middle.RequiredSteelSectionsUls.AsLeft.Section.SquareCentimeters <= 15.71);
        // Resisting moments there, d = 0.6 − (0.05 + 0.024 / 2) = 0.538 m. ULS: the steel at σ(εud = 45 ‰)
        // = 465.9 MPa, y = 15.71e-4 · 465.9 / (0.8 · 15.385) = 0.05947 m, MRd = 0.7319 · (0.538 − 0.4 y) = 0.3764 MN·m.
        // SLS quasi-permanent: concrete at 0.45 · 23.08 = 10.385 MPa, steel at 300 MPa, y = 2 · 15.71e-4 · 300 / 10.385
        // = 0.09077 m, MRs = ½ · y · 10.385 · (0.538 − y / 3) = 0.2393 MN·m (the frequent 13.85 MPa would give 0.2429).
        var domain = results.EnvelopeResults.SectionValidityDomain.Single(d => d.Level.Meters == -2.5);
        Assert.Equal(0.3764, domain.Uls.ResistantBending.Positive.MeganewtonMeters, 4);
        Assert.Equal(0.2393, domain.Sls.ResistantBending.Positive.MeganewtonMeters, 4);
    }
}
