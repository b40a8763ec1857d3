/*
 * Saves circular projects that hold results, and a single stirrup zone, then checks what reading
 * them gives back. It also opens the shipped example project and checks the manual pages. Open is
 * the shared reader: it resolves a new IScageFile, clears its cases and deserializes the path, so
 * a reopened file holds only the cases that were stored. Before building anything, the circular
 * tests add result types to the container Install returns, so that those interfaces can be
 * resolved. The last test walks up from the test binaries to the source folders to find the
 * example, the manuals and the view model sources.
 */
using CommonServiceLocator;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results.Design.Sls.Crack;
using Unity;
using UnitsNet;

namespace Tests.Providers;

public class ProjectResultsAndExampleFileTests
{
    private static IScageFile Open(string path)
    {
        // As MainViewModel.OpenProjectFromFile: a fresh file, its default cases cleared, then read.
        var opened = ServiceLocator.Current.GetInstance<IScageFile>();
        // After this step the returned file's cases are only those read from the path.
        opened.ProjectCaseManager.Cases.Clear();
        opened.GetSerializerProxy().DeserializeFromFile<ISerializerProxy<IScageFile>, IScageFile>(path);
        return opened;
    }

    /// <summary>
    /// A circular project whose phase holds SLS results (with a crack opening) is saved,
    /// opened again, and saved again to the same file content.
    /// </summary>
    [Fact]
    public void CircularProjectWithSlsResultsReopens()
    {
        // Install returns its container, so the test can add the ULS and SLS result types that
        // Install itself does not register.
        var container = ProvidersLocator.Install();
        container.RegisterType<ICircularResultsUls, CircularResultsUls>();
        container.RegisterType<ICircularResultsSls, CircularResultsSls>();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        var project = file.ProjectCaseManager.CurrentCase.ScageProject;
        project.CalculationParameters.SectionType = WallSectionType.Circular;
        var phase = ServiceLocator.Current.GetInstance<IPhase>();
        phase.Name = "P1";
        phase.FillAvailableBendingModes(true);
        var loads = ServiceLocator.Current.GetInstance<ICircularLoadsSection>();
        loads.Level = Length.FromMeters(-2);
        phase.CircularLoadsSection.Add(loads);
        phase.CircularPhaseResult = new CircularPhaseResult();
        // Two load results share one loads section: the first has a 0.0002 m crack width with its
        // flag set, and the second has neither, so the test can check that an absent crack result
        // stays absent after reading.
        foreach (var wk in new double?[] { 0.0002, null })
        {
            var sls = new CircularResultsSls { SteelStress = Pressure.FromMegapascals(210) };
            if (wk.HasValue)
            {
                sls.IsThereSlsCrackSideResults = true;
                sls.SlsCrackSideResults = new SlsCrackSideResults { Wk = Length.FromMeters(wk.Value) };
            }
            // Every result is linked to the same loads object that was added to the phase.
            phase.CircularPhaseResult.LoadResults.Add(new CircularLoadSectionResult { Loads = loads, UlsCircularResults = new CircularResultsUls(), SlsCircularResults = sls });
        }
        project.Phasage.AddPhase(phase);

        var path = Path.Combine(Path.GetTempPath(), $"i12_{Guid.NewGuid():N}.scg");
        // ChangeExtension replaces the .scg, so name.scg becomes name.2.scg, a second file next to
        // the first that is also deleted afterwards.
        var again = Path.ChangeExtension(path, ".2.scg");
        try
        {
            file.GetSerializerProxy().Serialize(path);
            var opened = Open(path);
            var results = Assert.Single(opened.ProjectCaseManager.Cases[0].ScageProject.Phasage.Phases).CircularPhaseResult.LoadResults;
            // The width is compared to twelve decimals, because 0.0002 m would be lost at the nine
            // used elsewhere.
            Assert.Equal(0.0002, results[0].SlsCircularResults.SlsCrackSideResults.Wk.Meters, 12);
            Assert.Equal((true, false), (results[0].SlsCircularResults.IsThereSlsCrackSideResults, results[1].SlsCircularResults.IsThereSlsCrackSideResults));
            opened.GetSerializerProxy().Serialize(again);
            // Saving the reopened project has to give the same text, so one read and write cycle
            // must neither drop nor add anything.
            Assert.Equal(File.ReadAllText(path), File.ReadAllText(again));
        }
        finally
        {
            File.Delete(path);
            File.Delete(again);
        }
    }

    /// <summary>
    /// A circular project's saved results open again: an envelope's circular cage results, and a phase's
    /// ULS shear results and interaction diagram points, each written in its own child element.
    /// </summary>
    [Fact]
    public void CircularEnvelopeAndUlsResultsReopen()
    {
        var container = ProvidersLocator.Install();
        container.RegisterType<ICircularResultsUls, CircularResultsUls>();
        container.RegisterType<ICircularResultsSls, CircularResultsSls>();
        // This test also saves an interaction diagram, so its segment and point types are
        // registered too.
        container.RegisterType<IInteractionDiagramSegment, InteractionDiagramSegment>();
        container.RegisterType<IResistantResultantTorsor, ResistantResultantTorsor>();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        var project = file.ProjectCaseManager.CurrentCase.ScageProject;
        project.CalculationParameters.SectionType = WallSectionType.Circular;
        var envelope = ServiceLocator.Current.GetInstance<IEnvelope>();
        // The envelope gets circular cage results resolved through the locator, with a 42 cm²
        // maximal section to find again after reading.
        envelope.CircularResults = ServiceLocator.Current.GetInstance<ICircularCageResults>();
        envelope.CircularResults.MaximalLongitudinalSteelSection = Area.FromSquareCentimeters(42);
        project.Phasage.AddEnvelope(envelope);
        var phase = ServiceLocator.Current.GetInstance<IPhase>();
        phase.Name = "P1";
        phase.RefEnvelope = envelope;
        phase.FillAvailableBendingModes(true);
        var loads = ServiceLocator.Current.GetInstance<ICircularLoadsSection>();
        phase.CircularLoadsSection.Add(loads);
        var uls = new CircularResultsUls();
        uls.UlsShearResults.VRdc = Force.FromKilonewtons(300);
        var segment = new InteractionDiagramSegment();
        // The two points have different N and M values, so both their order and their pairing can
        // be checked after reading.
        segment.Points.Add(new ResistantResultantTorsor { N = Force.FromKilonewtons(-500), M = Torque.FromKilonewtonMeters(80) });
        segment.Points.Add(new ResistantResultantTorsor { N = Force.FromKilonewtons(1000), M = Torque.FromKilonewtonMeters(120) });
        uls.UlsInteractionDiagram.UlsPositiveInteractionDiagram.Add(segment);
        phase.CircularPhaseResult = new CircularPhaseResult();
        phase.CircularPhaseResult.LoadResults.Add(new CircularLoadSectionResult { Loads = loads, UlsCircularResults = uls, SlsCircularResults = new CircularResultsSls() });
        project.Phasage.AddPhase(phase);

        var path = Path.Combine(Path.GetTempPath(), $"i23_{Guid.NewGuid():N}.scg");
        try
        {
            file.GetSerializerProxy().Serialize(path);
            var phasage = Open(path).ProjectCaseManager.Cases[0].ScageProject.Phasage;
            Assert.Equal(42, Assert.Single(phasage.Envelopes).CircularResults.MaximalLongitudinalSteelSection.SquareCentimeters, 9);
            var read = Assert.Single(Assert.Single(phasage.Phases).CircularPhaseResult.LoadResults).UlsCircularResults;
            Assert.Equal(300, read.UlsShearResults.VRdc.Kilonewtons, 9);
            var points = Assert.Single(read.UlsInteractionDiagram.UlsPositiveInteractionDiagram).Points;
            // Values are rounded to nine decimals so that the tuples can be compared exactly.
            Assert.Equal(new[] { (-500.0, 80.0), (1000.0, 120.0) }, points.Select(p => (Math.Round(p.N.Kilonewtons, 9), Math.Round(p.M.KilonewtonMeters, 9))));
        }
        finally
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// A stirrup whose bar type offers no folding is saved without one and reads back without one.
    /// </summary>
    [Fact]
    public void StirrupWithoutFoldingReopensWithoutFolding()
    {
        ProvidersLocator.Install();
        // The cage and zone are built directly with new, but the stirrup's bar type comes from the
        // registered catalogue, so Install is still needed.
        var cage = new RectangularCage(new RectangularSectionGeometry());
        var zone = new RectangularTransversalZone(new RectangularCageElement(cage));
        // The second argument is null, so the stirrup is created with no folding.
        zone.StirrupItems.Add(new Stirrup(cage, null, ServiceLocator.Current.GetInstance<global::ScageBusinessLibrary.Shared.IBarTypeProvider>().GetBarTypeByName("HA16")));
        var xml = new System.Text.StringBuilder();
        using (var writer = System.Xml.XmlWriter.Create(xml))
        {
            // The test opens and closes the TransversalZone element itself around WriteXml, which
            // gives XElement.Parse the single root element it needs.
            writer.WriteStartElement("TransversalZone");
            zone.GetSerializerProxy<IRectangularTransversalZone>().WriteXml(writer);
            writer.WriteEndElement();
        }

        // The XML is read into a new zone on the same cage through ContinueDeserialization, so
        // nothing from the written zone can leak into the result.
        var read = new RectangularTransversalZone(new RectangularCageElement(cage));
        read.GetSerializerProxy<IRectangularTransversalZone>().ContinueDeserialization(System.Xml.Linq.XElement.Parse(xml.ToString()));

        Assert.Null(Assert.Single(read.StirrupItems).Folding);
    }

    /// <summary>
    /// The example shipped in 013's Exemples folder (copied beside the program, where the
    /// welcome page's Examples opens) is a rectangular wall with one envelope and its phase loads,
    /// and opens through the program's open path; each offered language has its manual page, and
    /// each page a help button opens ships.
    /// </summary>
    [Fact]
    public void ShippedExampleOpensAndEachLanguageHasItsManual()
    {
        ProvidersLocator.Install();
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test output folder until a parent contains 013_Scage/Exemples. If the
        // root is reached without a match, Parent gives null and the next pass throws, failing the
        // test.
        while (!Directory.Exists(Path.Combine(dir.FullName, "013_Scage", "Exemples")))
        {
            dir = dir.Parent;
        }
        var program = Path.Combine(dir.FullName, "013_Scage");

        // The example is read through Open, the same clear-then-read path the other tests use.
        var project = Open(Path.Combine(program, "Exemples", "RectangularWall.scg")).ProjectCaseManager.Cases[0].ScageProject;

        Assert.Equal(WallSectionType.Rectangular, project.CalculationParameters.SectionType);
        var phases = project.Phasage.GetPhasesForEnvelope(Assert.Single(project.Phasage.Envelopes));
        Assert.NotEmpty(phases);
        Assert.All(phases, p => Assert.NotEmpty(p.LoadsSection));
        // Every offered language code needs Manual/code/index.html; the code is passed as the
        // message, so a failure names the language.
        Assert.All(global::Providers.Options.ScageOptions.AvailableLanguageCode, language => Assert.True(File.Exists(Path.Combine(program, "Manual", language, "index.html")), language));
        // Every page the help buttons open (OpenManual("...") in the view models, and the concrete coefficients page
        // named in the strings) ships in English, the folder OpenManual falls back to.
        var pages = Directory.GetFiles(Path.Combine(dir.FullName, "016_ViewModels"), "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(f), "OpenManual\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value))
            .Append(Resources.Strings.ConcreteCoefficientsHelpPage).ToList();
        // The pattern captures the quoted page of each OpenManual call, so OpenManual("x.html")
        // yields x.html. The count of more than three guards against a pattern that matches
        // nothing, which would make the next check pass on an empty list.
        Assert.True(pages.Count > 3);
        // Every page is looked for only in the en folder.
        Assert.All(pages, page => Assert.True(File.Exists(Path.Combine(program, "Manual", "en", page)), page));
    }
}
