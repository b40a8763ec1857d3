/*
 * Tests of the cage and loads objects, each on freshly built objects: circular ring zones and cage
 * mass, levels in feet, bar overlap detection, interpolation of empty torsors, phasage
 * bookkeeping, anchorage-based bar sections, rectangular bar groups and copies of results and
 * parameters. NewCage and NewRectangularCage give a cage with one element already added to it, and
 * AddZone and AddBar hang zones and bars on that element. The rectangular bar tests call
 * ComputeBarPositions before anything reads the bar positions. Hand calculations in the comments
 * give the expected numbers.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Sls;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.ScageBusinessLibrary;

public class CageAndLoadsTests
{
    /// <summary>
    /// A 1 m diameter circular cage with one element from 10 m down to 0 m; the element is returned
    /// too because zones and bars are attached to it, not to the cage.
    /// </summary>
    private static (CircularCage cage, CircularCageElement element) NewCage()
    {
        var cage = new CircularCage(new CircularSectionGeometry { Diameter = Length.FromMeters(1) });
        var element = new CircularCageElement(cage) { Ztop = Length.FromMeters(10), Zbottom = Length.FromMeters(0) };
        cage.AddCageElement(element);
        return (cage, element);
    }

    /// <summary>
    /// One HA10 ring zone with two bars per level, starting at ztop and repeating every spacing
    /// metres downward; the zone is registered on the element before it is returned.
    /// </summary>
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
        // The upper zone starts at the element top, and the lower one at 4 m cuts it off.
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
        // 20 upper levels plus 9 lower levels give 29 levels, each with two rings, so the
        // transversal mass is ring mass · 2 · 29.
        Assert.Equal(ringMass * 2 * 29, cage.GetTransversalBarsMass().Kilograms, 9);
        // The cage mass is the sum of its transversal and longitudinal parts.
        Assert.Equal(cage.GetMass().Kilograms, cage.GetTransversalBarsMass().Kilograms + cage.GetLongitudinalBarsMass().Kilograms, 9);
    }

    [Fact]
    public void CageHeightAndTop_TakeLevelsEnteredInFeet()
    {
        var (cage, element) = NewCage();
        // 10 ft is 3.048 m, so height and top read back in metres show that the feet were
        // converted.
        element.Ztop = Length.FromFeet(10);
        element.Zbottom = Length.FromFeet(0);

        Assert.Equal(3.048, cage.GetHeight().Meters, 9);
        Assert.Equal(3.048, cage.GetZTop().Meters, 9);
    }

    [Fact]
    public void BarOverlapDetector_ReportsPenetrationBeyondTolerance_NotTouchingBars()
    {
        // Bars on one line (y = 0), placed only by their x in millimetres; the last argument is
        // the same 10 mm for every bar.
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

        // Centres 15 mm apart give a 5 mm penetration, so together the two bars reach 20 mm; the
        // contact point, 7.5 mm, lies midway between the centres. At 20 mm apart they only touch,
        // and nothing is reported.
        var overlap = Assert.Single(BarOverlapDetector.Detect(overlapping, CageOverlapChecker.DefaultTolerance));
        Assert.Equal(5, overlap.Penetration.Millimeters, 9);
        Assert.Equal(7.5, overlap.ContactX.Millimeters, 9);
        Assert.Empty(BarOverlapDetector.Detect(touching, CageOverlapChecker.DefaultTolerance));
    }

    [Fact]
    public void InterpolateEmptyTorsors_FillsClearedSectionsLinearlyInLevel()
    {
        // A NaN force leaves the ULS torsor as a bare new Torsor, which counts as empty; the SLS
        // torsor is always a bare one.
        LoadsSection At(double z, double n, double m)
        {
            var section = new LoadsSection { Level = Length.FromMeters(z), Uls = new Torsor(), Sls = new Torsor() };
            if (!double.IsNaN(n))
            {
                section.Uls = new Torsor { N = Force.FromKilonewtons(n), V = Force.Zero, MPos = Torque.FromKilonewtonMeters(m), MNeg = Torque.Zero };
            }
            return section;
        }

        // Expected for the middle section at −2.5 m, a quarter of the way from 0 to −10 m: N = 100
        // + 0.25 · (300 − 100) = 150 kN and M = 50 + 0.25 · (150 − 50) = 75 kN·m.
        var sections = new List<ILoadsSection> { At(0, 100, 50), At(-2.5, double.NaN, 0), At(-10, 300, 150) };
        Assert.True(sections[1].Uls.IsEmpty);

        LoadsSectionsHelpers.InterpolateEmptyTorsors(sections);

        Assert.Equal(150, sections[1].Uls.N.Kilonewtons, 9);
        Assert.Equal(75, sections[1].Uls.MPos.KilonewtonMeters, 9);
        // Every SLS torsor starts empty with no value to interpolate from, yet afterwards the
        // first one is no longer empty and carries N = 0.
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
        // One phase refers to the used envelope and one has no envelope, so each query should
        // return exactly one phase.
        var inEnvelope = new Phase { RefEnvelope = used };
        var alone = new Phase();
        phasage.AddPhase(inEnvelope);
        phasage.AddPhase(alone);

        Assert.Equal(new IPhase[] { inEnvelope }, phasage.GetPhasesForEnvelope(used));
        Assert.Equal(new IPhase[] { alone }, phasage.GetUnassignedPhases());

        // No phase refers to the second envelope, so only it is dropped.
        phasage.ClearEmptyEnvelopes();
        Assert.Equal(new IEnvelope[] { used }, phasage.Envelopes);

        // Removing an envelope also clears the reference held by its phase.
        phasage.RemoveEnvelope(used);
        Assert.Null(inEnvelope.RefEnvelope);

        // Each SLS zone holds from its level down to the next zone; above the top zone, no stress.
        used.SigmaSlsZones.Add(new SigmaSlsZone { Level = Length.FromMeters(0), SigmaSlsLeft = Pressure.FromMegapascals(300) });
        used.SigmaSlsZones.Add(new SigmaSlsZone { Level = Length.FromMeters(-5), SigmaSlsLeft = Pressure.FromMegapascals(250) });
        // Reads the left-side allowed stress of a rectangular section at level z.
        Pressure At(double z) => used.GetSigmaSls(WallSectionType.Rectangular, Length.FromMeters(z), global::ScageBusinessLibrary.Shared.EnumSide.Left);
        Assert.Equal(300, At(-3).Megapascals);
        Assert.Equal(250, At(-7).Megapascals);
        // 1 m lies above the top zone at 0 m, so no zone applies.
        Assert.Equal(0, At(1).Megapascals);
    }

    [Fact]
    public void Phasage_GoingRectangular_RenumbersTheKeptSourcesSoANewSourceGetsAFreshNumber()
    {
        var phasage = new Phasage();
        // One source of each of the three types, numbered as they are added.
        foreach (var type in new[] { EnumPhaseSourceType.Foxta, EnumPhaseSourceType.Excel, EnumPhaseSourceType.Krea })
        {
            phasage.AddPhaseSource(new PhaseSource { PhaseSourceType = type });
        }

        // Two sources survive this call, since the final list holds three after one more is added.
        phasage.RemoveNonRectangularPhaseSources();
        phasage.AddPhaseSource(new PhaseSource { PhaseSourceType = EnumPhaseSourceType.Excel });

        // Phases are saved against their source's number, so the numbers must stay distinct.
        Assert.Equal(new[] { 1, 2, 3 }, phasage.PhaseSources.Select(source => source.Number));
    }

    /// <summary>
    /// HA bar of the given nominal and overall diameters; the third length is 10 Ø, and the mass
    /// per metre is 0.00785 kg/cm³ · section (cm²) · 100 cm.
    /// </summary>
    private static BarType Ha(int nominalMm, int overallMm, double sectionCm2) =>
        new($"HA{nominalMm}", "HA", Length.FromMillimeters(nominalMm), Length.FromMillimeters(overallMm), Length.FromMillimeters(10 * nominalMm),
            Area.FromSquareCentimeters(sectionCm2), Mass.FromKilograms(0.00785 * sectionCm2 * 100));

    /// <summary>
    /// A 0.9 m × 0.5 m cage in a 0.6 m thick wall (50 mm cover), one element from 0 to −5 m.
    /// </summary>
    private static (RectangularCage cage, RectangularCageElement element) NewRectangularCage(int groups)
    {
        var cage = new RectangularCage(new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) });
        cage.SetBarItemsCount(groups, () => new BarGroupPosition(cage));
        cage.CageProperties.Width = Length.FromMeters(0.9);
        cage.CageProperties.Thickness = Length.FromMeters(0.5);
        var element = new RectangularCageElement(cage) { Ztop = Length.Zero, Zbottom = Length.FromMeters(-5) };
        cage.AddCageElement(element);
        return (cage, element);
    }

    /// <summary>
    /// A bar running from 0 down to zbottom; its position code is set after it is added to the
    /// element.
    /// </summary>
    private static RectangularLongitudinalBar AddBar(RectangularCageElement element, BarType type, string code, double zbottom)
    {
        var bar = new RectangularLongitudinalBar(element, type) { Ztop = Length.Zero, Zbottom = Length.FromMeters(zbottom) };
        element.AddLongitudinalBar(bar, false);
        bar.PositionCode = code;
        return bar;
    }

    [Fact]
    public void RectangularBarDesign_AnchorageNotBelowTheMinimum_AndAShortLinePeaksAtMidHeight()
    {
        var (cage, element) = NewRectangularCage(5);
        var line = AddBar(element, Ha(20, 24, 3.142), "L1-5A", -5);
        var shortLine = AddBar(element, Ha(20, 24, 3.142), "R1-5A", -0.8);
        // Positions are computed before the designs are built.
        cage.ComputeBarPositions();
        IRectangularLongitudinalBarDesign Design(RectangularLongitudinalBar bars) =>
            new RectangularLongitudinalBarDesign(bars, cage, Pressure.FromMegapascals(1.2), Pressure.FromMegapascals(500), 1.15);

        // fbd = 2.25 · 1.2 = 2.7 MPa, lbdr = 20 / 4 · (500 / 1.15) / 2.7 = 805.2 mm. With 50 mm cover, k1 = 0.775 and
        // 0.775 · 0.7 · lbdr = 436.8 mm, below the minimum max(0.6 · lbdr, 10 Ø, 100 mm) = 483.1 mm.
        var lbd = 0.6 * 5 * 500 / 1.15 / 2.7 / 1000;
        // With lbd = 0.6 · 805.2 mm = 0.4831 m, the section ramps up from 0 at the top to the full
        // 5 · 3.142 cm² at −0.4831 m and back down from −4.5169 m to −5 m.
        var points = Design(line).Calculate().OrderByDescending(p => p.Key).ToList();
        Assert.Equal(new[] { 0, -lbd, -5 + lbd, -5 }, points.Select(p => Math.Round(p.Key.Meters, 6)).ToArray(), new RoundedComparer());
        Assert.Equal(5 * 3.142, points[1].Value.SquareCentimeters, 6);

        // The 0.8 m line is shorter than 2 lbd: no level gets the full 15.71 cm², the peak is at mid-height.
        var shortPoints = Design(shortLine).Calculate().OrderByDescending(p => p.Key).ToList();
        // 0.8 m is less than 2 · 0.4831 = 0.966 m, so the ramps meet at −0.4 m with 15.71 · 0.4 /
        // 0.4831 = 13.01 cm².
        Assert.Equal(new[] { 0, -0.4, -0.8 }, shortPoints.Select(p => p.Key.Meters).ToArray(), new RoundedComparer());
        Assert.Equal(5 * 3.142 * 0.4 / lbd, shortPoints[1].Value.SquareCentimeters, 6);
    }

    [Fact]
    public void CircularBarDesign_AShortBarLinePeaksAtMidHeight_WithTheMinimumAnchorage()
    {
        var (cage, element) = NewCage();
        // Ten HA20 bars 50 mm from the edge, from 10 m down to 9.2 m, made by the wizard on the
        // wall geometry.
        var bars = new CircularLongitudinalBar(element, new CircularLongitudinalBarWizard(Ha(20, 24, 3.142)) { N = 10, Position = Length.FromMillimeters(50) })
        {
            Ztop = Length.FromMeters(10),
            Zbottom = Length.FromMeters(9.2)
        };
        bars.CreateBarsUsingWizard(cage.WallGeom);

        // alpha1 = 1 − 0.15 · (50 − 20) / 20 = 0.775, so 0.775 · 0.7 · lbdRef is below the minimum
        // 0.6 · lbdRef = 0.6 · 805.2 = 483.1 mm; the 0.8 m line is shorter than 2 lbd.
        var lbd = 0.6 * 5 * 500 / 1.15 / 2.7 / 1000;
        var points = new CircularLongitudinalBarDesign(bars, Pressure.FromMegapascals(1.2), Pressure.FromMegapascals(500), 1.15)
            .Calculate().OrderByDescending(p => p.Key).ToList();

        Assert.Equal(new[] { 10, 9.6, 9.2 }, points.Select(p => p.Key.Meters).ToArray(), new RoundedComparer());
        // Same anchorage as the rectangular case: 10 · 3.142 · 0.4 / 0.4831 = 26.02 cm² at 9.6 m.
        Assert.Equal(10 * 3.142 * 0.4 / lbd, points[1].Value.SquareCentimeters, 6);
    }

    [Fact]
    public void RectangularCage_WithASingleBarGroup_PlacesItAtTheFirstCentre()
    {
        var (cage, element) = NewRectangularCage(1);
        AddBar(element, Ha(20, 24, 3.142), "L1A", -5);

        cage.ComputeBarPositions();

        // With one group only, its left position is 0.
        Assert.Equal(0, cage.BarGroupPositionItems[0].LeftPosition.Meters, 9);
    }

    [Fact]
    public void RectangularCage_CopiedFromAnotherCase_ChangesItsOwnGroupsThroughItsProperties()
    {
        var (source, element) = NewRectangularCage(2);
        AddBar(element, Ha(20, 24, 3.142), "L1-2A", -5);
        var copy = new RectangularCage(new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) });
        // The copy is built on its own geometry, then filled from the source.
        copy.CopyFrom(source);

        // The cage editor sets the number of groups on the cage its properties belong to.
        copy.CageProperties.ParentCage.SetBarItemsCount(3, () => new BarGroupPosition(copy.CageProperties.ParentCage));

        // The copy's property object points back to the copy: the copy now has three groups and
        // the source keeps two.
        Assert.Equal(3, copy.BarGroupPositionItems.Count);
        Assert.Equal(2, source.BarGroupPositionItems.Count);
    }

    [Fact]
    public void BarGroupWidth_KeepsLargerUpperBarsOfTheTwoColumnsApart()
    {
        var (cage, element) = NewRectangularCage(2);
        AddBar(element, Ha(10, 12, 0.785), "L1A;1B", -5);
        AddBar(element, Ha(32, 36, 8.042), "L1C;1D", -5);

        // The lower HA10 (12 mm) would touch 12 mm apart, but the HA32 (36 mm) above them need 36 mm.
        Assert.Equal(36, cage.BarGroupPositionItems[0].GetGroupWidth(global::ScageBusinessLibrary.Shared.EnumSide.Left, 1).Millimeters, 9);
    }

    [Fact]
    public void OffsetLength_WeighsTheBarsAtEachBarsTopAndBottomLevels()
    {
        var (cage, element) = NewRectangularCage(2);
        AddBar(element, Ha(32, 36, 8.042), "L1A", -2);
        AddBar(element, Ha(10, 12, 0.785), "L2A", -5).Ztop = Length.FromMeters(-2);

        // The first argument is 1; only the left offset is read.
        cage.CalculateOffsetLength(1, out _, out var left, out _);

        // HA32 top (0): {HA32}; its bottom (−2): {HA32, HA10}; HA10 top (−2): both; its bottom (−5): {HA10}.
        // The running sums end at 3 · HA32 + 3 · HA10, the smallest mean: (8.042 · 18 + 0.785 · 6) / 8.827 mm past the cover.
        var expected = cage.GetCoating().Meters + (8.042 * 0.018 + 0.785 * 0.006) / (8.042 + 0.785);
        // 18 mm and 6 mm are half the overall diameters of the HA32 (36 mm) and the HA10 (12 mm).
        Assert.Equal(expected, left.Meters, 9);
    }

    [Fact]
    public void LoadsSectionResults_CopyOfADesignWithoutSlsChecks_KeepsSteelPositions()
    {
        // A design result whose SLS checks were never run (parts left null), as module 1 gives.
        var design = new SectionDesignResults { Uls = new SectionDesignResultsUls(), Sls = new SectionDesignResultsSls() };
        var source = new LoadsSectionResults { Results = new SectionResults { Design = design } };
        source.SteelPositions.Dbottom = Length.FromMeters(0.05);

        // Copy constructor on a result whose SLS check parts are null: the steel positions are
        // carried over, and the crack results stay null.
        var copy = new LoadsSectionResults(source);

        Assert.Equal(0.05, copy.SteelPositions.Dbottom.Meters);
        Assert.Null(copy.Results.SlsCheck.CrackResults);
    }

    [Fact]
    public void SectionResults_CopiedBeforeTheDesign_KeepsTheDesignUnset()
    {
        // A fresh SectionResults has no ULS or SLS design, and its copy must not create them.
        var copy = new SectionResults().Copy();

        Assert.Null(copy.Design.Uls);
        Assert.Null(copy.Design.Sls);
    }

    [Fact]
    public void SectionCalculationParameters_Copy_EditingTheCopyLeavesTheSourceAlone()
    {
        // The providers locator is installed before any SectionCalculationParameters is built.
        global::Tests.Providers.ProvidersLocator.Install();
        var source = new SectionCalculationParameters();
        source.SteelPositionModule1.Dbottom = Length.FromMeters(0.05);

        // Each of the three nested parts edited below is checked afterwards on the source, so none
        // of them may be shared between copy and source.
        var copy = new SectionCalculationParameters(source);
        copy.SteelPositionModule1.Dbottom = Length.FromMeters(0.08);
        copy.CrackOpeningInputParameters.CrackOpeningRequested = true;
        copy.PracticalSteelSectionsSet.AsLeft.Section = Area.FromSquareCentimeters(10);

        Assert.Equal((0.08, 0.05), (copy.SteelPositionModule1.Dbottom.Meters, source.SteelPositionModule1.Dbottom.Meters));
        Assert.False(source.CrackOpeningInputParameters.CrackOpeningRequested);
        Assert.Equal(0, source.PracticalSteelSectionsSet.AsLeft.Section.SquareCentimeters);
    }

    [Fact]
    public void PhaseResult_FromAPhase_HasNoSlsShearAndLeavesThePhaseShearAlone()
    {
        var phase = new Phase();
        var section = new LoadsSection { Level = Length.FromMeters(-2) };
        section.Sls.V = Force.FromKilonewtons(30);
        phase.LoadsSection.Add(section);

        var result = new PhaseResult(phase);
        // Loads results are generated from the phase's sections: the result's SLS shear is 0 while
        // the phase still holds 30 kN.
        result.GenerateLoadsResultsFromPhase();

        Assert.Equal((0d, 30d), (result.LoadResults[0].Loads.Sls.V.Kilonewtons, phase.LoadsSection[0].Sls.V.Kilonewtons));
    }

    /// <summary>
    /// Compares doubles within 1e-6; the constant hash code keeps values that are equal within that
    /// tolerance on the same hash.
    /// </summary>
    private sealed class RoundedComparer : IEqualityComparer<double>
    {
        public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-6;
        public int GetHashCode(double obj) => 0;
    }
}
