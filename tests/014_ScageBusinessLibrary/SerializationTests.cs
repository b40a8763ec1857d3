/*
 * Writes calculation inputs and results with SerializationUtils to a MemoryStream and reads them
 * back. The checks cover values, shared references, and which optional parts come back or are left
 * out. RoundTrip rewinds between writing and reading and asserts the reader stopped exactly at the
 * end. A reader that reads too little or too much therefore fails even if the values it did read
 * are right. The flags given to the circular result writer must be the same ones given to its
 * reader, since they choose what is in the stream.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.ScageBusinessLibrary;

public class SerializationTests
{
    /// <summary>
    /// Runs write then read on one stream and returns the read object. The final position check
    /// catches any mismatch between the number of bytes written and read.
    /// </summary>
    private static T RoundTrip<T>(Action<BinaryWriter> write, Func<BinaryReader, T> read)
    {
        using var stream = new MemoryStream();
        // leaveOpen is true so that disposing the writer flushes it without closing the stream the
        // reader uses next.
        using (var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, true))
        {
            write(writer);
        }

        // The stream must be rewound, or the reader would start at the end and fail.
        stream.Position = 0;
        using var reader = new BinaryReader(stream);
        var result = read(reader);
        Assert.Equal(stream.Length, stream.Position);
        return result;
    }

    [Fact]
    public void KernelInput_RoundTrip_KeepsMaterialValuesAndSharedObjects()
    {
        var wall = new WallMaterial(new Concrete { Fck = Pressure.FromMegapascals(35) }, new Steel());
        // The frequent SLS limit is unlocked and set to 12 MPa, so the read copy must bring back
        // both the value and the unlocked flag.
        wall.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.IsLocked = false;
        wall.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value = Pressure.FromMegapascals(12);
        var geometry = new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(2.4) };
        IRectangularDesignCalculationInput input = new RectangularDesignCalculationInput
        {
            Geometry = geometry,
            WallMaterial = wall,
            DesignParameters = new List<ISectionCalculationParameters>(),
            DefaultCalculation = true
        };

        var read = RoundTrip(w => SerializationUtils.Serialize(input, w), SerializationUtils.DeSerializeDesignCalculationInput);

        Assert.Equal(0.6, read.Geometry.Thickness.Meters);
        Assert.True(read.DefaultCalculation);
        var design = new ConcreteDesign(read.WallMaterial.Concrete, read.WallMaterial.ConcreteDesignParameters);
        // fcd is compared between the original and the read material, which exercises Fck and the
        // partial factors as a whole.
        Assert.Equal(new ConcreteDesign(wall.Concrete, wall.ConcreteDesignParameters).GetFcd(EnumUlsSituation.Transient), design.GetFcd(EnumUlsSituation.Transient));
        Assert.Equal(12, design.SlsSigmaMaxAllowedFrequent.Megapascals);
        Assert.False(read.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.IsLocked);
        // The read design parameters point at the very concrete read beside them, not at a second
        // copy.
        Assert.Same(read.WallMaterial.Concrete, read.WallMaterial.ConcreteDesignParameters.Concrete);
        Assert.Equal(1.5, read.WallMaterial.PartialFactors[EnumUlsSituation.Transient].GammaC);
    }

    [Fact]
    public void Results_RoundTrip_SectionAndCircular()
    {
        ISectionResults section = new SectionResults { IsUlsValid = true, DeltaPrime = 0.1 };
        section.Design.Uls = new global::ScageBusinessLibrary.Results.Design.Uls.SectionDesignResultsUls();
        // An ULS design result must be created before its reinforcement area can be set; 12 cm² is
        // the value traced through.
        section.Design.Uls.PositiveFlexural.AsTop = Area.FromSquareCentimeters(12);

        var readSection = RoundTrip(w => SerializationUtils.Serialize(section, w), SerializationUtils.DeSerializeDesignRectangularSectionResults);
        Assert.True(readSection.IsUlsValid);
        Assert.Equal(12, readSection.Design.Uls.PositiveFlexural.AsTop.SquareCentimeters, 9);

        var uls = new CircularResultsUls { AllowableBending = Torque.FromKilonewtonMeters(800), MobilizationRateOfBendingStrength = 50 };
        uls.UlsInteractionDiagram.UlsPositiveInteractionDiagram.Add(new InteractionDiagramSegment
        {
            Points = { new ResistantResultantTorsor { N = Force.FromMeganewtons(1), M = Torque.FromMeganewtonMeters(2) } }
        });
        ICircularLoadSectionResult result = new CircularLoadSectionResult
        {
            Loads = new CircularLoadsSection { Level = Length.FromMeters(-3) },
            UlsCircularResults = uls,
            UlsCircularResultsRegularFlexion = uls
        };

        // With both flags true the full result is written, interaction diagram included. The one
        // ULS object set on two properties reads back as a single shared instance.
        var full = RoundTrip(w => SerializationUtils.Serialize(result, true, true, w), r => SerializationUtils.DeSerializeCircularLoadSectionResults(r, true, true));
        Assert.Equal(-3, full.Loads.Level.Meters);
        Assert.Same(full.UlsCircularResults, full.UlsCircularResultsRegularFlexion);
        Assert.Equal(2, full.UlsCircularResults.UlsInteractionDiagram.UlsPositiveInteractionDiagram[0].Points[0].M.MeganewtonMeters);
        // SLS results were never set, so they read back as null.
        Assert.Null(full.SlsCircularResults);

        // With both flags false the interaction diagram and the regular-flexion result are left
        // out and read as null, while scalar values such as the allowable bending are kept.
        var light = RoundTrip(w => SerializationUtils.Serialize(result, false, false, w), r => SerializationUtils.DeSerializeCircularLoadSectionResults(r, false, false));
        Assert.Equal(800, light.UlsCircularResults.AllowableBending.KilonewtonMeters, 9);
        Assert.Null(light.UlsCircularResults.UlsInteractionDiagram);
        Assert.Null(light.UlsCircularResultsRegularFlexion);
    }

    [Fact]
    public void Module2Input_RoundTrip_KeepsCageGraphAndEmptyTorsors()
    {
        var calc = new CalculationParameters(new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(2) }, new CircularSectionGeometry(), new TSectionGeometry());
        var wall = new WallMaterial(new Concrete(), new Steel());
        var project = new ScageProject(calc, new Phasage(), wall, new ReinforcedConcreteCalculator(calc, wall),
            new CircularPreliminaryDesign(new CircularPreliminaryDesignResearchParameters(), new InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters()));
        var cage = project.Cage;
        // The cage is given its bar groups before any element is added.
        cage.SetBarItemsCount(2, () => new BarGroupPosition(cage));
        var element = new RectangularCageElement(cage) { Ztop = Length.FromMeters(0), Zbottom = Length.FromMeters(-10) };
        cage.AddCageElement(element);
        var bt = new BarType("HA16", "HA", Length.FromMillimeters(16), Length.FromMillimeters(19), Length.FromMillimeters(100), Area.FromSquareCentimeters(2.01), Mass.FromKilograms(1.58));
        var bar = new RectangularLongitudinalBar(element, bt) { Side = global::ScageBusinessLibrary.Shared.EnumSide.Left };
        element.AddLongitudinalBar(bar, true);
        var zone = new RectangularTransversalZone(element) { Ztop = Length.FromMeters(0), Spacing = Length.FromMeters(0.2) };
        zone.HoopItems.Add(new Hoop(cage, new HoopFolding("h", Length.FromMeters(0.2), Length.FromMillimeters(40)), bt));
        element.AddTransversalZone(zone);
        var phase = new Phase();
        phase.LoadsSection.Add(new LoadsSection { Level = Length.FromMeters(-1) });
        IModule2RectangularInput input = new Module2RectangularInput { Cage = cage, WallMaterial = wall, RectangularSection = calc.RectangularSectionGeometry, PhasesItems = new List<IPhase> { phase }, SteelPosition = new SteelPositions() };

        using var ms = new MemoryStream();
        using (var w = new BinaryWriter(ms, System.Text.Encoding.UTF8, true)) SerializationUtils.Serialize(input, w);
        ms.Position = 0;
        var read = SerializationUtils.DeSerializeModule2Input(new BinaryReader(ms));
        Assert.Equal(ms.Length, ms.Position);
        Assert.Equal(cage.GetMass().Kilograms, read.Cage.GetMass().Kilograms, 9);
        // Trace: the zone runs from 0 m down to the element's −10 m at 0.2 m spacing. That is 10 /
        // 0.2 = 50 gaps, which gives 51 levels counting both ends.
        Assert.Equal(51, read.Cage.CageElementItems[0].GetTransversalZoneItems()[0].GetTransversalLevels().Count);
        // Parent links are rebuilt to point at the read cage, not left null.
        Assert.Same(read.Cage, read.Cage.CageElementItems[0].ParentCage);
        Assert.Equal(-1, read.PhasesItems[0].LoadsSection[0].Level.Meters);
        // The ULS torsor was never filled, so it reads back empty.
        Assert.True(read.PhasesItems[0].LoadsSection[0].Uls.IsEmpty);
    }
}
