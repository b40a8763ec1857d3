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
        envelope.SigmaSlsZones.Add(new SigmaSlsZone
        {
            Level = Length.FromMeters(0), SigmaSls = Pressure.FromMegapascals(300), SigmaSlsLeft = Pressure.FromMegapascals(300), SigmaSlsRight = Pressure.FromMegapascals(300),
            WkMax = Length.FromMillimeters(0.3), WkMaxLeft = Length.FromMillimeters(0.3), WkMaxRight = Length.FromMillimeters(0.3)
        });
        return envelope;
    }

    [Fact]
    public void Service1_GivesTheRequiredSteelAtEachLevel()
    {
        IModule1RectangularInput input = new Module1RectangularInput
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
            PhasesItems = [Phase(Envelope())]
        };

        var (version, code, reply) = KernelRequest.Send(new Module1RectangularService(0), 2, w => SerializationUtils.Serialize(input, w));

        Assert.Equal((2, 1), (version, code));
        Assert.Equal(1, reply.ReadInt32());
        var phase = SerializationUtils.DeSerializePhaseResult(reply);
        // The moment diagram is shifted by the 0.5 m offset: the 0.4 MN·m peak at −2.5 m now holds
        // from −2 m to −3 m, and there the ULS steel is that of service 0's line, 11.86 cm².
        var peak = phase.LoadResults.Where(l => l.Loads.Level.Meters <= -2 && l.Loads.Level.Meters >= -3).ToList();
        Assert.Contains(peak, l => l.Loads.Level.Meters == -2);
        Assert.Contains(peak, l => l.Loads.Level.Meters == -3);
        Assert.All(peak, l => Assert.Equal(0.4, l.Loads.Uls.MPos.MeganewtonMeters, 9));
        Assert.All(peak, l => Assert.Equal(11.86, l.RequiredSteelSectionsUls.AsLeft.Section.SquareCentimeters, 2));
        Assert.All(phase.LoadResults, l => Assert.True(l.RequiredSteelSectionsSls.AsLeft.Section >= l.RequiredSteelSectionsUls.AsLeft.Section));
    }
}
