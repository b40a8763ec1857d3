/*
 * Runs the circular Module1 kernel service end to end over a loopback socket. PileInput builds a
 * one-phase 1 m pile with three load sections. KernelRequest sends it with request version 2, and
 * the reply is deserialized with the same reinforced-concrete flag that went into the input. The
 * first test checks the calculated levels and which level mobilises the most bending strength. The
 * second turns that calculation off and checks the moment shifted over a 1 m offset.
 */
using KernelScage.Services;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.KernelScage;

public class Module1CircularServiceTests
{
    /// <summary>
    /// A 1 m pile with one phase, loaded at 0, −5 m (0.8 MN·m, the most) and −10 m, calculated every 2.5 m;
    /// the torsors at 0 m are given.
    /// </summary>
    private static IModule1CircularInput PileInput(CircularTorsor topUls, CircularTorsor topSls, Length offset, bool doReinforcedConcreteCalculation)
    {
        // Only the diameter is set; the cage from CircularFixture.Cage is built on this same
        // geometry object.
        var geometry = new CircularSectionGeometry { Diameter = Length.FromMeters(1) };
        // The envelope comes from the rectangular tests, and the phase combines it with combined
        // biaxial bending.
        var phase = new Phase
        {
            RefEnvelope = Module1RectangularServiceTests.Envelope(),
            BendingMode = EnumBendingMode.CombinedBiaxialFlexion,
            CircularLoadsSection =
            [
                new CircularLoadsSection { Level = Length.Zero, UlsTorsor = topUls, SlsTorsor = topSls },
                new CircularLoadsSection { Level = Length.FromMeters(-5), UlsTorsor = CircularFixture.Torsor(2, 0.8, 0.3), SlsTorsor = CircularFixture.Torsor(1.5, 0.5) },
                new CircularLoadsSection { Level = Length.FromMeters(-10), UlsTorsor = CircularFixture.Torsor(2, 0.1, 0.1), SlsTorsor = CircularFixture.Torsor(1.5, 0.05) }
            ]
        };
        // A 2.5 m step over the 10 m from 0 to −10 m gives the five levels 0, −2.5, −5, −7.5 and
        // −10 that the first test checks. OffsetLength sets the window used for the shifted
        // moment.
        return new Module1CircularInput
        {
            UlsSituation = EnumUlsSituation.Transient,
            SlsSituation = EnumSlsSituation.Permanent,
            WallMaterial = CircularFixture.Material(),
            CircularSection = geometry,
            CircularCage = CircularFixture.Cage(geometry),
            PhasesItems = [phase],
            SigmaSlsZones = Module1RectangularServiceTests.Envelope().SigmaSlsZones,
            PersonnalizedLevels = [],
            OffsetLength = offset,
            MaxCalculationStep = Length.FromMeters(2.5),
            RecalculateShiftedDiagrams = true,
            DoReinforcedConcreteCalculation = doReinforcedConcreteCalculation
        };
    }

    [Fact]
    public void Service4_ChecksThePileAlongEachPhase()
    {
        // The top moment of 0.2 MN·m stays below the 0.8 MN·m at −5 m, so the most loaded section
        // is not at the cage top.
        var input = PileInput(CircularFixture.Torsor(2, 0.2, 0.1), CircularFixture.Torsor(1.5, 0.15), Length.Zero, true);

        var (version, code, reply) = KernelRequest.Send(new Module1CircularService(0), 2, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((1, 1), (version, code));
        var results = SerializationUtils.DeSerializeModule1CircularResults(reply, true);
        Assert.True(results.IsReinforcedConcreteCalculationDone);
        // NF P 94-262 maximum: 4 % of π · 1² / 4 = 0.031416 m².
        Assert.Equal(0.031416, results.CircularCageResults.MaximalLongitudinalSteelSection.SquareMeters, 6);
        var levels = Assert.Single(results.CircularPhaseResults).LoadResults;
        // Every 2.5 m from 0 to −10 m; the most loaded level (−5 m, 0.8 MN·m) mobilises the most.
        Assert.Equal([0, -2.5, -5, -7.5, -10], levels.Select(l => l.Loads.Level.Meters));
        Assert.All(levels, l => Assert.True(l.UlsCircularResults.IsValid && l.SlsCircularResults.IsValid));
        // levels[2] is the −5 m level, the section carrying 0.8 MN·m.
        Assert.Equal(levels.Max(l => l.UlsCircularResults.MobilizationRateOfBendingStrength), levels[2].UlsCircularResults.MobilizationRateOfBendingStrength);
    }

    [Fact]
    public void Service4_TheShiftedMomentTakesTheSectionsInsideTheOffsetWindowOnly()
    {
        // The 1 m offset sets the shifting window, and reinforced-concrete calculation is off,
        // matching the false flag passed to the deserializer.
        var input = PileInput(CircularFixture.Torsor(2, 0.1, 0.1), CircularFixture.Torsor(1.5, 0.05), Length.FromMeters(1), false);

        var (version, code, reply) = KernelRequest.Send(new Module1CircularService(0), 2, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((1, 1), (version, code));
        var levels = Assert.Single(SerializationUtils.DeSerializeModule1CircularResults(reply, false).CircularPhaseResults).LoadResults;
        // Each level takes the largest moment from 1 m above to 1 m below it: at −5 m the 0.8 MN·m
        // of that section; at −10 m the value at −9 m, 0.8 − 0.7 · 0.8 = 0.24 MN·m.
        Assert.Equal(0.8, levels.Single(l => l.Loads.Level.Meters == -5).Loads.UlsTorsor.MxPos.MeganewtonMeters, 9);
        // From −5 m (0.8) to −10 m (0.1) the moment drops 0.7 over 5 m. At −9 m it is 0.8 − 0.7 ·
        // 4/5 = 0.24, larger than the 0.1 at −10 m itself.
        Assert.Equal(0.24, levels.Single(l => l.Loads.Level.Meters == -10).Loads.UlsTorsor.MxPos.MeganewtonMeters, 9);
    }
}
