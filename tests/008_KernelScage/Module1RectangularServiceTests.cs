/*
 * Builds rectangular wall-section inputs and sends them to the rectangular module service through
 * KernelRequest, with request version 2. The reply is read in order: the version and code header,
 * a phase count, then one phase result per phase. The tests check the steel required at the
 * shifted levels, the level lists of phases with different tops, and a moment jump. Phase and
 * Envelope build the shared load data, and Input wraps the phases with the section and calculation
 * settings.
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

public class Module1RectangularServiceTests
{
    /// <summary>
    /// Three load levels at 0, −2.5 and −5 m, with a ULS moment of 0.4 MN·m at −2.5 m. Every SLS
    /// value is 0.7 times its ULS value, for example 0.28 = 0.7 × 0.4.
    /// </summary>
    internal static Phase Phase(Envelope envelope) => new()
    {
        RefEnvelope = envelope,
        BendingMode = EnumBendingMode.Compound,
        LoadsSection =
        [
            new LoadsSection { Level = Length.FromMeters(0), Uls = RectangularFixture.Torsor(0.5, 0, 0.1), Sls = RectangularFixture.Torsor(0.35, 0, 0.07) },
            new LoadsSection { Level = Length.FromMeters(-2.5), Uls = RectangularFixture.Torsor(0.5, 0.4, 0.2), Sls = RectangularFixture.Torsor(0.35, 0.28, 0.14) },
            new LoadsSection { Level = Length.FromMeters(-5), Uls = RectangularFixture.Torsor(0.5, 0.1, 0.1), Sls = RectangularFixture.Torsor(0.35, 0.07, 0.07) }
        ]
    };

    internal static Envelope Envelope()
    {
        var envelope = new Envelope { UlsSituation = EnumUlsSituation.Transient, SlsSituation = EnumSlsSituation.Permanent };
        // A single zone from level 0 sets a 300 MPa SLS steel stress and a 0.3 mm crack width on
        // both faces, so the same limits hold along the whole wall.
        envelope.SigmaSlsZones.Add(new SigmaSlsZone
        {
            Level = Length.FromMeters(0), SigmaSls = Pressure.FromMegapascals(300), SigmaSlsLeft = Pressure.FromMegapascals(300), SigmaSlsRight = Pressure.FromMegapascals(300),
            WkMax = Length.FromMillimeters(0.3), WkMaxLeft = Length.FromMillimeters(0.3), WkMaxRight = Length.FromMillimeters(0.3)
        });
        return envelope;
    }

    /// <summary>
    /// A 0.6 m by 1 m wall section with 5 cm covers, its diagrams shifted by 0.5 m and calculated every 0.5 m.
    /// </summary>
    private static IModule1RectangularInput Input(params Phase[] phases) => new Module1RectangularInput
    {
        RectangularSection = new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) },
        WallMaterial = CircularFixture.Material(),
        UlsSituation = EnumUlsSituation.Transient,
        SlsSituation = EnumSlsSituation.Permanent,
        OffsetLength = Length.FromMeters(0.5),
        MaxCalculationStep = Length.FromMeters(0.5),
        SteelPosition = new SteelPositions { Dbottom = Length.FromMeters(0.05), Dtop = Length.FromMeters(0.05) },
        RecalculateShiftedDiagrams = true,
        RecalculateSteelSections = true,
        PhasesItems = [.. phases]
    };

    [Fact]
    public void Service1_GivesTheRequiredSteelAtEachLevel()
    {
        var input = Input(Phase(Envelope()));

        // Version 2 is written before the payload, and the kernel echoes it in the header.
        var (version, code, reply) = KernelRequest.Send(new Module1RectangularService(0), 2, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((2, 1), (version, code));
        // This int32 is the number of phase results that follow: one, because one phase was sent.
        Assert.Equal(1, reply.ReadInt32());
        var phase = SerializationUtils.DeSerializePhaseResult(reply);
        // The moment diagram is shifted by the 0.5 m offset: the 0.4 MN·m peak at −2.5 m now holds
        // from −2 m to −3 m, and there the ULS steel is that of service 0's line, 11.86 cm².
        var peak = phase.LoadResults.Where(l => l.Loads.Level.Meters <= -2 && l.Loads.Level.Meters >= -3).ToList();
        // Both ends of the plateau, −2.5 ± 0.5 m, must be calculated levels and not only points
        // between them.
        Assert.Contains(peak, l => l.Loads.Level.Meters == -2);
        Assert.Contains(peak, l => l.Loads.Level.Meters == -3);
        Assert.All(peak, l => Assert.Equal(0.4, l.Loads.Uls.MPos.MeganewtonMeters, 9));
        Assert.All(peak, l => Assert.Equal(11.86, l.RequiredSteelSectionsUls.AsLeft.Section.SquareCentimeters, 2));
        // At every level, the SLS steel on the left face must be at least the ULS steel there.
        Assert.All(phase.LoadResults, l => Assert.True(l.RequiredSteelSectionsSls.AsLeft.Section >= l.RequiredSteelSectionsUls.AsLeft.Section));
    }

    [Fact]
    public void Service1_PhasesWithDifferentTopsKeepOneEntryPerLevel()
    {
        // The second phase starts 1 m higher than the other two (0 moment at +1 m).
        var higher = Phase(Envelope());
        // Inserting at index 0 keeps the levels in descending order. The new top level carries no
        // moment.
        higher.LoadsSection.Insert(0, new LoadsSection { Level = Length.FromMeters(1), Uls = RectangularFixture.Torsor(0.5, 0, 0.1), Sls = RectangularFixture.Torsor(0.35, 0, 0.07) });
        var input = Input(Phase(Envelope()), higher, Phase(Envelope()));

        var (version, code, reply) = KernelRequest.Send(new Module1RectangularService(0), 2, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((2, 1), (version, code));
        // Reads the phase count, then that many phase results, each reduced to the list of its
        // levels in order.
        var levels = Enumerable.Range(0, reply.ReadInt32())
            .Select(_ => SerializationUtils.DeSerializePhaseResult(reply).LoadResults.Select(l => l.Loads.Level.Meters).ToList()).ToList();
        // The diagrams have no jump, so no level comes twice; the first and last phases keep the same levels.
        Assert.All(levels, l => Assert.Equal(l.Distinct(), l));
        // The first and third phases get the same input, so they must give the same levels even
        // with a different phase between them.
        Assert.Equal(levels[0], levels[2]);
        // The higher phase starts at +1 m and then goes down by the 0.5 m calculation step.
        Assert.Equal(new[] { 1, 0.5 }, levels[1].Take(2));
    }

    [Fact]
    public void Service1_AJumpAtTheEndOfAConstantMomentIsCalculated()
    {
        // 0.4 MN·m from −1 m to −4 m, then a jump down to 0.2 MN·m at −4 m: the shifted diagrams
        // meet the constant moment with the jump.
        var phase = Phase(Envelope());
        // The two sections at −4 m form the jump: 0.4 MN·m just above that level and 0.2 MN·m just
        // below it.
        phase.LoadsSection =
        [
            new LoadsSection { Level = Length.FromMeters(0), Uls = RectangularFixture.Torsor(0.5, 0, 0.1), Sls = RectangularFixture.Torsor(0.35, 0, 0.07) },
            new LoadsSection { Level = Length.FromMeters(-1), Uls = RectangularFixture.Torsor(0.5, 0.4, 0.2), Sls = RectangularFixture.Torsor(0.35, 0.28, 0.14) },
            new LoadsSection { Level = Length.FromMeters(-4), Uls = RectangularFixture.Torsor(0.5, 0.4, 0.2), Sls = RectangularFixture.Torsor(0.35, 0.28, 0.14) },
            new LoadsSection { Level = Length.FromMeters(-4), Uls = RectangularFixture.Torsor(0.5, 0.2, 0.2), Sls = RectangularFixture.Torsor(0.35, 0.14, 0.14) },
            new LoadsSection { Level = Length.FromMeters(-5), Uls = RectangularFixture.Torsor(0.5, 0.1, 0.1), Sls = RectangularFixture.Torsor(0.35, 0.07, 0.07) }
        ];
        var input = Input(phase);

        var (version, code, reply) = KernelRequest.Send(new Module1RectangularService(0), 2, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((2, 1), (version, code));
        Assert.Equal(1, reply.ReadInt32());
        var result = SerializationUtils.DeSerializePhaseResult(reply);
        // Shifted by the 0.5 m offset, the 0.4 MN·m holds from −0.5 m to −4.5 m.
        var plateau = result.LoadResults.Where(l => l.Loads.Level.Meters <= -0.5 && l.Loads.Level.Meters >= -4.5).ToList();
        // The plateau is widened by the offset at each end: −1 + 0.5 = −0.5 m at the top and −4 −
        // 0.5 = −4.5 m at the bottom.
        Assert.Equal(new[] { -0.5, -4.5 }, new[] { plateau[0].Loads.Level.Meters, plateau[^1].Loads.Level.Meters });
        Assert.All(plateau, l => Assert.Equal(0.4, l.Loads.Uls.MPos.MeganewtonMeters, 9));
    }
}
