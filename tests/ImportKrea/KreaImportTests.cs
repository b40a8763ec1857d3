using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;
using CommonServiceLocator;
using Providers.Files;
using QuaviFen;
using QuaviFen.DonneesInitiales;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using UnitsNet;
using KreaProject = QuaviFen.Project;
using KreaPhase = QuaviFen.Phase;

namespace Tests.ImportKrea;

[CollectionDefinition("ImportKrea", DisableParallelization = true)]
public class ImportKreaCollection
{
}

/// <summary>
/// A project file of the other program (.K6P, XML) and its result archive (.K6R, binary records) made here, then
/// read through 004's PhasageInfosProvider (whose KreaPhasageInfosProvider picks 005's provider by the extension), down
/// to the phases and the ULS/SLS efforts per level. V4 and V5 files (.K4P/.K4R, .K5P/.K5R) are read in the same layout.
/// </summary>
[Collection("ImportKrea")]
public class KreaImportTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("krea").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    // Levels of the result lines, top first (the wall head at the first), and their characteristic (SLS) M, V, N; the design (ULS) values are 1.35 times.
    private double[] Levels = { 0, -5, -10 };
    private static readonly double[,] Sls = { { 5, 10, -5 }, { 40, -8, -20 }, { -12, 3, -35 } };

    [Theory]
    [InlineData("K6P")]
    [InlineData("K5P")]
    [InlineData("K4P")]
    public void PhasesAndEffortsOfAProjectLandInTheProgramPhases(string extension)
    {
        string file = WriteProject(ulsTable: true, extension: extension);
        var source = new PhaseSource { KreaPhaseSourceFile = file, Number = 2, PhaseSourceType = EnumPhaseSourceType.Krea };
        ServiceLocator.SetLocatorProvider(() => new PhaseLocator());

        var provider = global::Providers.PhasageInfosProvider.GetProvider(source);
        var phases = provider.ExtractPhases(null, out _);

        Assert.Equal(new[] { "Excavation", "Earthquake" }, phases.Select(p => p.Name));
        Assert.Equal(new[] { 1, 2 }, phases.Select(p => p.Number));
        Assert.All(phases, p => Assert.Equal("KR2", p.PhaseSourceId));
        Assert.Equal(global::ScageBusinessLibrary.Wall.EnumUlsSituation.Seismic, phases[1].InitialUlsSituation);

        var sections = provider.GetResults(phases[0], Length.FromMeters(2), out string error, out var limitState);
        Assert.Equal("", error);
        Assert.Equal(EnumLimitState.Sls_Uls, limitState);
        // The zero-moment point between -5 (M 40) and -10 (M -12) is added: -5 - 5 * 40 / 52.
        Assert.Equal(new[] { 0, -5, Math.Round(-5 - 5 * 40 / 52.0, 6), -10 }, sections.Select(s => Math.Round(s.Level.Meters, 6)));
        var at5 = sections[1];
        Assert.Equal(40 * 2, at5.Sls.MPos.KilonewtonMeters, 6);
        Assert.Equal(-8 * 2, at5.Sls.V.Kilonewtons, 6);
        Assert.Equal(-20 * 2, at5.Sls.N.Kilonewtons, 6);
        Assert.Equal(40 * 1.35 * 2, at5.Uls.MPos.KilonewtonMeters, 6);
        Assert.Equal(-12 * 1.35 * 2, sections[3].Uls.MNeg.KilonewtonMeters, 6);

        // A dynamic phase takes no SLS efforts.
        provider.GetResults(phases[1], Length.FromMeters(1), out _, out var dynamicState);
        Assert.Equal(EnumLimitState.Uls, dynamicState);
    }

    [Fact]
    public void ARequestedLoadCombinationBecomesAPhaseWithItsOwnEfforts()
    {
        string file = WriteProject(ulsTable: true, combination: true);
        var source = new PhaseSource { KreaPhaseSourceFile = file, Number = 1 };
        ServiceLocator.SetLocatorProvider(() => new PhaseLocator());
        var provider = new KreaV6Provider.KreaPhasageProvider(source);

        var phases = provider.ExtractPhases(null, out _);
        Assert.Equal(new[] { "Excavation", "Excavation - Fundamental", "Earthquake" }, phases.Select(p => p.Name));
        var combination = phases[1];
        Assert.Equal((1, 1), (combination.Number, combination.CombinaisonNumber));

        // The combination is computed as phase 3 of the archive, whose efforts are twice those of phase 1.
        var sections = provider.GetCircularResults(combination, Length.FromMeters(1), Length.FromMeters(1), out _, out var limitState);
        Assert.Equal(EnumLimitState.Sls_Uls, limitState);
        Assert.Equal(40 * 2, sections[1].SlsTorsor.MyPos.KilonewtonMeters, 6);
        Assert.Equal(40 * 2 * 1.35, sections[1].UlsTorsor.MyPos.KilonewtonMeters, 6);

        // A combination of a dynamic phase (as ExtractPhases marks it) takes no SLS efforts.
        combination.InitialUlsSituation = global::ScageBusinessLibrary.Wall.EnumUlsSituation.Seismic;
        provider.GetCircularResults(combination, Length.FromMeters(1), Length.FromMeters(1), out _, out var dynamicState);
        Assert.Equal(EnumLimitState.Uls, dynamicState);
    }

    [Fact]
    public void ARequestedLoadCombinationOfATextArchiveWithUlsChecksHasItsUlsEfforts()
    {
        string file = WriteProject(ulsTable: true, combination: true, text: true);
        var source = new PhaseSource { KreaPhaseSourceFile = file, Number = 1 };
        ServiceLocator.SetLocatorProvider(() => new PhaseLocator());
        var provider = new KreaV6Provider.KreaPhasageProvider(source);
        var combination = provider.ExtractPhases(null, out _)[1];

        var sections = provider.GetCircularResults(combination, Length.FromMeters(1), Length.FromMeters(1), out _, out var limitState);

        Assert.Equal(EnumLimitState.Sls_Uls, limitState);
        Assert.Equal(40 * 2, sections[1].SlsTorsor.MyPos.KilonewtonMeters, 6);
        Assert.Equal(40 * 2 * 1.35, sections[1].UlsTorsor.MyPos.KilonewtonMeters, 6);
    }

    [Fact]
    public void ATextArchiveIsReadToo()
    {
        string file = WriteProject(ulsTable: false, text: true);
        var provider = new KreaV6Provider.KreaPhasageProvider(new PhaseSource { KreaPhaseSourceFile = file });
        var phase = new global::ScageBusinessLibrary.Phasage.Phase { Number = 1, Name = "Excavation" };

        var sections = provider.GetResults(phase, Length.FromMeters(1), out _, out var limitState);

        Assert.Equal(EnumLimitState.Sls, limitState);
        Assert.Equal(new[] { 0.0, -5, -10 }, sections.Where(s => s.Sls.MPos.KilonewtonMeters + s.Sls.MNeg.KilonewtonMeters != 0).Select(s => s.Level.Meters));
        Assert.Equal(-8, sections[1].Sls.V.Kilonewtons, 6);
    }

    [Fact]
    public void AnArchiveWithoutTheUlsTableGivesSlsOnly()
    {
        string file = WriteProject(ulsTable: false);
        var provider = new KreaV6Provider.KreaPhasageProvider(new PhaseSource { KreaPhaseSourceFile = file });
        var phase = new global::ScageBusinessLibrary.Phasage.Phase { Number = 1, Name = "Excavation" };

        var sections = provider.GetResults(phase, Length.FromMeters(1), out _, out var limitState);

        Assert.Equal(EnumLimitState.Sls, limitState);
        Assert.Equal(-35, sections.Last().Sls.N.Kilonewtons, 6);
    }

    /// <summary>
    /// Through the program's import (LoadsResultsService) of a saved and reopened project, its phase levels from
    /// 5 m down to -5 m: an import top typed at 0 m, the usual ground level, keeps every level above 0 m out, and
    /// bounds never set keep every level.
    /// </summary>
    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 5)]
    public void AnImportTopAtZeroMetresKeepsTheLevelsAboveOut(bool topTypedAtZero, double highestLevel)
    {
        Levels = new double[] { 5, 0, -5 };
        string file = WriteProject(ulsTable: true);
        global::Tests.Providers.ProvidersLocator.Install();
        var scage = ServiceLocator.Current.GetInstance<IScageFile>();
        scage.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.RectangularSectionGeometry.Width = Length.FromMeters(1);
        var phasage = scage.ProjectCaseManager.CurrentCase.ScageProject.Phasage;
        var source = new PhaseSource { KreaPhaseSourceFile = file, PhaseSourceType = EnumPhaseSourceType.Krea };
        phasage.AddPhaseSource(source);
        phasage.AddPhaseRange(global::Providers.PhasageInfosProvider.GetProvider(source).ExtractPhases(phasage, out _));
        if (topTypedAtZero)
            phasage.PhasageParameters.KreaImportZTop = Length.FromMeters(0);
        string path = Path.Combine(_dir, "wall.scg");
        scage.GetSerializerProxy().Serialize(path);

        // As MainViewModel.OpenProjectFromFile: a fresh file, its default cases cleared, then read.
        var opened = ServiceLocator.Current.GetInstance<IScageFile>();
        opened.ProjectCaseManager.Cases.Clear();
        opened.GetSerializerProxy().DeserializeFromFile<ISerializerProxy<IScageFile>, IScageFile>(path);
        var project = opened.ProjectCaseManager.Cases[0].ScageProject;
        global::Providers.LoadsResultsService.LoadsResults(project, out string error);

        Assert.Equal("", error);
        var levels = project.Phasage.Phases[0].LoadsSection.Select(s => s.Level.Meters).ToList();
        Assert.Equal((highestLevel, -5d), (levels.Max(), levels.Min()));
    }

    /// <summary>
    /// The other program's wall at a phase (ProprietesEcran): a phase that switches off the bottom part of the wall, from
    /// -5 m down to the toe at -10 m, leaves the head at 0 m and raises the toe to -5 m.
    /// </summary>
    [Fact]
    public void SwitchingOffTheBottomOfTheWallRaisesTheToeAndKeepsTheHead()
    {
        var project = new KreaProject(new ProjectOptions(), null);
        var wall = project.DonneesProjet1;
        wall.ProprietesEcran.CoteTeteEcran.Value = 0;
        wall.ProprietesEcran.Sections.Add(new SectionEcran { CoteSection = { Value = -5 } });
        wall.ProprietesEcran.Sections.Add(new SectionEcran { CoteSection = { Value = -10 } });
        var initial = new KreaPhase(wall.Phasage) { NumeroPhase = 0 };
        var phase = new KreaPhase(wall.Phasage) { NumeroPhase = 1, PreviousPhaseID = initial.Identifiant };
        var switchOff = new QuaviFen.Actions.ActionRehausseEcran(phase) { TypeModif = QuaviFen.Actions.ActionRehausseEcran.EnumTypeModifGeometrieEcran.Desactivation };
        switchOff.NiveauTeteSection.Value = -5;
        switchOff.NiveauBaseSection.Value = -10;
        phase.Actions.Add(switchOff);
        wall.Phasage.Phases.AddRange(new[] { initial, phase });

        Assert.Equal(0, wall.ProprietesEcran.GetTopWallValueIncludingRehausses(phase).Value);
        Assert.Equal(-5, wall.ProprietesEcran.GetBottomWallValueIncludingApprofondissement(phase).Value);
    }

    /// <summary>
    /// The other program's envelopes (ProjectPhasageHelper): a phase flagged as envelope just before the last phase closes
    /// an envelope, as the import of the flags does (KreaPhasageProvider).
    /// </summary>
    [Fact]
    public void AFlaggedPhaseJustBeforeTheLastClosesAnEnvelope()
    {
        var project = new KreaProject(new ProjectOptions(), null);
        var phasage = project.DonneesProjet1.Phasage;
        var initial = new KreaPhase(phasage) { NumeroPhase = 0 };
        var first = new KreaPhase(phasage) { NumeroPhase = 1, PreviousPhaseID = initial.Identifiant };
        var flagged = new KreaPhase(phasage) { NumeroPhase = 2, PreviousPhaseID = first.Identifiant, Enveloppe = true };
        var last = new KreaPhase(phasage) { NumeroPhase = 3, PreviousPhaseID = flagged.Identifiant };
        phasage.Phases.AddRange(new[] { initial, first, flagged, last });

        var envelopes = QuaviFen.Helpers.ProjectPhasageHelper.GetProjectEnveloppes(project);

        Assert.Equal(new[] { (1, 2), (3, 3) }, envelopes.Select(e => (e.Start.NumeroPhase, e.End.NumeroPhase)));
    }

    /// <summary>
    /// The other program's 3D strut (ActionBracon3D): its linear weight is a weight per metre of strut.
    /// </summary>
    [Fact]
    public void AStrutLinearWeightIsShownPerMetre()
    {
        var project = new KreaProject(new ProjectOptions(), null);
        var strut = new QuaviFen.Actions.Actions3D.ActionBracon3D(new KreaPhase(project.DonneesProjet1.Phasage) { NumeroPhase = 1 });
        strut.PoidsLineique.Value = 2;

        Assert.Equal("2 kN/m", strut.PoidsLineique.DisplayValueAndUnit);
    }

    /// <summary>
    /// The other program's table of 3D struts (ActionButon3DMultipleLine): a row prints the plan X and Y entered in the
    /// table on its x and y lines, not the level.
    /// </summary>
    [Fact]
    public void AStrutRowPrintsThePlanCoordinatesOfTheTable()
    {
        var project = new KreaProject(new ProjectOptions(), null);
        var row = new QuaviFen.Actions.Actions3D.ActionButon3DMultipleLine(new KreaPhase(project.DonneesProjet1.Phasage) { NumeroPhase = 1 });
        row.Z.Value = -1;
        (row.X1.Value, row.Y1.Value, row.X2.Value, row.Y2.Value) = (2, 3, 4, 5);

        var lines = row.GetStringToPrint().Skip(2).Take(4).Select(l => l.Trim());

        Assert.Equal(new[] { "x1 = 2 m", "y1 = 3 m", "x2 = 4 m", "y2 = 5 m" }, lines);
    }

    /// <summary>
    /// The other program's 3D excavations (ActionExcavation3D): two on the same side of the same screen in one phase, both
    /// above the wall toe, are flagged as taking a side that is not free.
    /// </summary>
    [Fact]
    public void TwoExcavationsOnTheSameSideOfAScreenAreFlagged()
    {
        var project = new KreaProject(new ProjectOptions(), null);
        var wall = project.DonneesProjet1;
        wall.ProprietesEcran.CoteTeteEcran.Value = 0;
        wall.ProprietesEcran.Sections.Add(new SectionEcran { CoteSection = { Value = -10 } });
        var initial = new KreaPhase(wall.Phasage) { NumeroPhase = 0 };
        var phase = new KreaPhase(wall.Phasage) { NumeroPhase = 1, PreviousPhaseID = initial.Identifiant };
        wall.Phasage.Phases.AddRange(new[] { initial, phase });
        var first = new QuaviFen.Actions.Actions3D.ActionExcavation3D(phase) { NumerosEcrans = { 1 } };
        first.NiveauExcavation.Value = -2;
        phase.Actions.Add(first);
        var second = new QuaviFen.Actions.Actions3D.ActionExcavation3D(phase) { CoteApplication = first.CoteApplication, NumerosEcrans = { 1 } };
        second.NiveauExcavation.Value = -3;
        phase.Actions.Add(second);

        second.CheckIntegrity();

        Assert.Contains("CommonErrors.CoteApplicationNonDisponible3d", first.ErrorMessages);
        Assert.Contains("CommonErrors.CoteApplicationNonDisponible3d", second.ErrorMessages);
    }

    /// <summary>
    /// The other program's phasage (Project.InsertPhaseBeforePhase) at its limit of 100 phases: nothing is inserted and
    /// the phases keep their order.
    /// </summary>
    [Fact]
    public void InsertingAPhaseIntoAFullPhasageLeavesThePhasesInOrder()
    {
        var project = new KreaProject(new ProjectOptions(), null);
        var phasage = project.DonneesProjet1.Phasage;
        var phases = new List<KreaPhase> { new KreaPhase(phasage) { NumeroPhase = 0 } };
        for (int i = 1; i < 100; i++)
            phases.Add(new KreaPhase(phasage) { NumeroPhase = i, PreviousPhaseID = phases[i - 1].Identifiant });
        phasage.Phases.AddRange(phases);

        var inserted = project.InsertPhaseBeforePhase(phases[50], false);

        Assert.Null(inserted);
        Assert.Equal(Enumerable.Range(0, 100), phasage.GetPhasesOrderedByBranchHierarchy().Select(p => p.NumeroPhase));
    }

    private sealed class PhaseLocator : ServiceLocatorImplBase
    {
        protected override object DoGetInstance(Type serviceType, string key)
            => serviceType == typeof(IPhase) ? new global::ScageBusinessLibrary.Phasage.Phase() : new Envelope();

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => Array.Empty<object>();
    }

    private int[] _archivePhases = { 1, 2 };

    private string WriteProject(bool ulsTable, bool combination = false, bool text = false, string extension = "K6P")
    {
        string path = Path.Combine(_dir, "wall." + extension);
        var project = new KreaProject(new ProjectOptions { EffectuerVerificationsELU = !text || ulsTable }, null) { ProjectFilePath = path, LastCalculation = "2026-01-01 10:00" };
        if (combination)
        {
            // Combination 1 requested for phase 1: the engine computes it as the phase after the last one, 3.
            var table = project.ProjectOptions.CombinaisonsDeCharges;
            table.IsEnabled = true;
            table.Combinaisons.Add(new QuaviFen.CasDeCharges.Combinaison { Numero = 1, Nom = "Fundamental" });
            table.PhasageCombinaisons.Add(new QuaviFen.CasDeCharges.TableauPhasageRow { NumPhase = 1, CombinaisonsDemandees = { 1 } });
            table.PhasageCombinaisons.Add(new QuaviFen.CasDeCharges.TableauPhasageRow { NumPhase = 2 });
            _archivePhases = new[] { 1, 2, 3 };
        }
        var wall = project.DonneesProjet1;
        wall.ProprietesEcran.CoteTeteEcran.Value = Levels[0];
        wall.ProprietesEcran.Sections.Add(new SectionEcran { CoteSection = { Value = -10 } });
        var initial = new KreaPhase { NumeroPhase = 0, NomPhase = "Initial" };
        var excavation = new KreaPhase { NumeroPhase = 1, NomPhase = "Excavation", PreviousPhaseID = initial.Identifiant };
        var earthquake = new KreaPhase { NumeroPhase = 2, NomPhase = "Earthquake", PreviousPhaseID = excavation.Identifiant, EstDynamique = true };
        wall.Phasage.Phases.AddRange(new[] { initial, excavation, earthquake });
        using (var stream = File.Create(path))
            new XmlSerializer(typeof(KreaProject)).Serialize(stream, project);

        using var zip = ZipFile.Open(Path.ChangeExtension(path, extension[..2] + "R"), ZipArchiveMode.Create);
        Entry(zip, "file.time", Encoding.ASCII.GetBytes(project.LastCalculation));
        Entry(zip, "file.info", Encoding.ASCII.GetBytes(string.Concat(_archivePhases.Select(p => $"1 {p} 3\n"))));
        if (text)
        {
            // Text records: phase, wall, two columns, then the 21 values of a line at columns 4 to 23 and 26.
            Entry(zip, "file.ok011", Encoding.ASCII.GetBytes(string.Concat(_archivePhases.SelectMany(p => Enumerable.Range(0, Levels.Length).Select(i =>
                $"{p} 1 0 0 {string.Join(" ", SlsLine(i, p).Take(20).Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)))} 0 0 0\n")))));
            Entry(zip, "file.ok013", Encoding.ASCII.GetBytes(string.Concat(_archivePhases.Select(p => $"{p} 1 100 50 300 200 3 4\n"))));
            Entry(zip, "file.ok015", Array.Empty<byte>());
            if (ulsTable)
            {
                // ULS in text: two ok061 lines a phase (phase and wall, then justified and vertical resultant), four
                // ok081 and ok071 lines a phase (read for cantilever walls only), ok062 lines as those of ok011 with
                // the 39 values of a ULS line.
                Entry(zip, "file.ok061", Encoding.ASCII.GetBytes(string.Concat(_archivePhases.Select(p => $"{p} 1\n1 250\n"))));
                foreach (string name in new[] { "file.ok081", "file.ok071" })
                    Entry(zip, name, Encoding.ASCII.GetBytes(string.Concat(_archivePhases.Where(p => p < 3).Select(p => $"{p} 1\n0 0\n0 0\n0 0\n"))));
                Entry(zip, "file.ok062", Encoding.ASCII.GetBytes(string.Concat(_archivePhases.SelectMany(p => Enumerable.Range(0, Levels.Length).Select(i =>
                    $"{p} 1 0 0 {string.Join(" ", UlsLine(new BinaryWriter(Stream.Null), i, p).Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)))}\n")))));
                foreach (string name in new[] { "file.ok021", "file.ok023", "file.ok065", "file.okz01" })
                    Entry(zip, name, Array.Empty<byte>());
            }
            return path;
        }
        Entry(zip, "file.ok011", Records(w => { w.Write(0); Phases(w, p => { w.Write((short)1); w.Write((short)p); w.Write(Levels.Length); Lines(w, i => SlsLine(i, p)); }); }));
        Entry(zip, "file.ok013", Records(w => Phases(w, p => { w.Write((short)p); w.Write((short)1); w.Write((short)1); w.Write((short)3); Doubles(w, 100, 50, 300, 200, 3, 4); })));
        Entry(zip, "file.ok015", Records(w => Phases(w, p => { w.Write((short)p); w.Write((short)0); })));
        Entry(zip, "file.ok065", Records(w => Phases(w, p => { w.Write((short)p); w.Write((short)0); })));
        foreach (string name in new[] { "file.ok061", "file.ok081", "file.ok071" })
            Entry(zip, name, Records(w => Phases(w, p => { w.Write((short)p); w.Write((short)1); w.Write((short)2); Doubles(w, 1, 250); })));
        if (ulsTable)
            Entry(zip, "file.ok062", Records(w => Phases(w, p => { w.Write((short)p); w.Write((short)1); w.Write(Levels.Length); Lines(w, i => UlsLine(w, i, p)); })));
        Entry(zip, "file.ok021", Records(w => w.Write(0)));
        Entry(zip, "file.ok023", Records(w => Phases(w, p => { w.Write((short)p); w.Write((short)1); Doubles(w, 100, 50, 300, 200, 3, 4); })));
        Entry(zip, "file.okz01", Array.Empty<byte>());
        return path;
    }

    // One SLS line (ok011): the 21 values of the line, here level, rotation, displacement, M, V, two soil states, ..., N.
    // Phase 3 (the combination) has twice the efforts of the others.
    private double[] SlsLine(int i, int phase)
    {
        var v = new double[21];
        v[0] = Levels[i];
        v[3] = Sls[i, 0] * Factor(phase);
        v[4] = Sls[i, 1] * Factor(phase);
        v[19] = Sls[i, 2] * Factor(phase);
        return v;
    }

    private static double Factor(int phase) => phase == 3 ? 2 : 1;

    // One ULS line (316 bytes): two soil states, the 20 SLS values, then design M, V, ..., N among 39 doubles.
    private double[] UlsLine(BinaryWriter w, int i, int phase)
    {
        w.Write((short)0);
        w.Write((short)0);
        var v = new double[39];
        v[0] = Levels[i];
        v[20] = Sls[i, 0] * 1.35 * Factor(phase);
        v[21] = Sls[i, 1] * 1.35 * Factor(phase);
        v[24] = Sls[i, 2] * 1.35 * Factor(phase);
        return v;
    }

    private void Phases(BinaryWriter w, Action<int> phase)
    {
        foreach (int p in _archivePhases) phase(p);
    }

    private void Lines(BinaryWriter w, Func<int, double[]> line)
    {
        for (int i = 0; i < Levels.Length; i++) Doubles(w, line(i));
    }

    private static void Doubles(BinaryWriter w, params double[] values)
    {
        foreach (double v in values) w.Write(v);
    }

    private static byte[] Records(Action<BinaryWriter> write)
    {
        using var ms = new MemoryStream();
        using (var w = new BinaryWriter(ms)) write(w);
        return ms.ToArray();
    }

    private static void Entry(ZipArchive zip, string name, byte[] content)
    {
        using var stream = zip.CreateEntry(name).Open();
        stream.Write(content);
    }
}
