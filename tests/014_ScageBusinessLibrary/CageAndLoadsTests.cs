using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace Tests.ScageBusinessLibrary;

public class CageAndLoadsTests
{
    private static (CircularCage cage, CircularCageElement element) NewCage()
    {
        var cage = new CircularCage(new CircularSectionGeometry { Diameter = Length.FromMeters(1) });
        var element = new CircularCageElement(cage) { Ztop = Length.FromMeters(10), Zbottom = Length.FromMeters(0) };
        cage.AddCageElement(element);
        return (cage, element);
    }

    private static CircularTransversalZone AddZone(CircularCage cage, CircularCageElement element, double ztop, double spacing)
    {
        var barType = new BarType("HA10", "HA", Length.FromMillimeters(10), Length.FromMillimeters(12), Length.FromMillimeters(40),
            Area.FromSquareCentimeters(0.785), Mass.FromKilograms(0.617));
        var zone = new CircularTransversalZone(element, new Ring(cage, new RingFolding("R", Length.FromMeters(0.3), Length.FromMillimeters(40)), barType))
        {
            Ztop = Length.FromMeters(ztop),
            Spacing = Length.FromMeters(spacing),
            NumberOfBars = 2
        };
        element.AddTransversalZone(zone);
        return zone;
    }

    [Fact]
    public void TransversalZones_LevelsStopAboveNextZone_AndMassCountsEveryLevel()
    {
        var (cage, element) = NewCage();
        var upper = AddZone(cage, element, 10, 0.3);
        var lower = AddZone(cage, element, 4, 0.5);

        // upper: 10, 9.7, ... strictly above 4 → 20 levels (4.3 is the last); lower: 4 down to 0 → 9
        Assert.Equal(20, upper.GetTransversalLevels().Count);
        Assert.Equal(4.3, upper.GetLowerTransversalLevel().Meters, 9);
        Assert.Equal(9, lower.GetTransversalLevels().Count);
        Assert.Equal(0, lower.GetLowerTransversalLevel().Meters, 9);
        Assert.Same(lower, element.FindTransversalZoneAtLevel(Length.FromMeters(2)));

        var ringMass = upper.Ring.GetMass().Kilograms;
        Assert.True(ringMass > 0);
        Assert.Equal(ringMass * 2 * 29, cage.GetTransversalBarsMass().Kilograms, 9);
        Assert.Equal(cage.GetMass().Kilograms, cage.GetTransversalBarsMass().Kilograms + cage.GetLongitudinalBarsMass().Kilograms, 9);
    }

    [Fact]
    public void CageHeightAndTop_TakeLevelsEnteredInFeet()
    {
        var (cage, element) = NewCage();
        element.Ztop = Length.FromFeet(10);
        element.Zbottom = Length.FromFeet(0);

        Assert.Equal(3.048, cage.GetHeight().Meters, 9);
        Assert.Equal(3.048, cage.GetZTop().Meters, 9);
    }

    [Fact]
    public void BarOverlapDetector_ReportsPenetrationBeyondTolerance_NotTouchingBars()
    {
        PositionedBar Bar(EnumInGroupPosition position, double xMm) =>
            new(position, null, Length.FromMillimeters(xMm), Length.Zero, Length.FromMillimeters(10));

        var overlapping = new Dictionary<EnumInGroupPosition, PositionedBar>
        {
            [EnumInGroupPosition.LowerLeft] = Bar(EnumInGroupPosition.LowerLeft, 0),
            [EnumInGroupPosition.LowerRight] = Bar(EnumInGroupPosition.LowerRight, 15)
        };
        var touching = new Dictionary<EnumInGroupPosition, PositionedBar>
        {
            [EnumInGroupPosition.LowerLeft] = Bar(EnumInGroupPosition.LowerLeft, 0),
            [EnumInGroupPosition.LowerRight] = Bar(EnumInGroupPosition.LowerRight, 20)
        };

        var overlap = Assert.Single(BarOverlapDetector.Detect(overlapping, CageOverlapChecker.DefaultTolerance));
        Assert.Equal(5, overlap.Penetration.Millimeters, 9);
        Assert.Equal(7.5, overlap.ContactX.Millimeters, 9);
        Assert.Empty(BarOverlapDetector.Detect(touching, CageOverlapChecker.DefaultTolerance));
    }

    [Fact]
    public void InterpolateEmptyTorsors_FillsClearedSectionsLinearlyInLevel()
    {
        LoadsSection At(double z, double n, double m)
        {
            var section = new LoadsSection { Level = Length.FromMeters(z), Uls = new Torsor(), Sls = new Torsor() };
            if (!double.IsNaN(n))
            {
                section.Uls = new Torsor { N = Force.FromKilonewtons(n), V = Force.Zero, MPos = Torque.FromKilonewtonMeters(m), MNeg = Torque.Zero };
            }
            return section;
        }

        var sections = new List<ILoadsSection> { At(0, 100, 50), At(-2.5, double.NaN, 0), At(-10, 300, 150) };
        Assert.True(sections[1].Uls.IsEmpty);

        LoadsSectionsHelpers.InterpolateEmptyTorsors(sections);

        Assert.Equal(150, sections[1].Uls.N.Kilonewtons, 9);
        Assert.Equal(75, sections[1].Uls.MPos.KilonewtonMeters, 9);
        Assert.False(sections[0].Sls.IsEmpty);
        Assert.Equal(0, sections[0].Sls.N.Kilonewtons);
    }

    [Fact]
    public void Phasage_UnassignedPhasesAndEmptyEnvelopes()
    {
        var phasage = new Phasage();
        var used = new Envelope();
        var empty = new Envelope();
        phasage.AddEnvelope(used);
        phasage.AddEnvelope(empty);
        var inEnvelope = new Phase { RefEnvelope = used };
        var alone = new Phase();
        phasage.AddPhase(inEnvelope);
        phasage.AddPhase(alone);

        Assert.Equal(new IPhase[] { inEnvelope }, phasage.GetPhasesForEnvelope(used));
        Assert.Equal(new IPhase[] { alone }, phasage.GetUnassignedPhases());

        phasage.ClearEmptyEnvelopes();
        Assert.Equal(new IEnvelope[] { used }, phasage.Envelopes);

        phasage.RemoveEnvelope(used);
        Assert.Null(inEnvelope.RefEnvelope);

        // Each SLS zone holds from its level down to the next zone; above the top zone, no stress.
        used.SigmaSlsZones.Add(new SigmaSlsZone { Level = Length.FromMeters(0), SigmaSlsLeft = Pressure.FromMegapascals(300) });
        used.SigmaSlsZones.Add(new SigmaSlsZone { Level = Length.FromMeters(-5), SigmaSlsLeft = Pressure.FromMegapascals(250) });
        Pressure At(double z) => used.GetSigmaSls(WallSectionType.Rectangular, Length.FromMeters(z), global::ScageBusinessLibrary.Shared.EnumSide.Left);
        Assert.Equal(300, At(-3).Megapascals);
        Assert.Equal(250, At(-7).Megapascals);
        Assert.Equal(0, At(1).Megapascals);
    }
}
