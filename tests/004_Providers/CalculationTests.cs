using CommonServiceLocator;
using Providers;
using Providers.Calculation;
using Providers.Files;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using SydeNo.InterProcessCommunication.UserInterface;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Tests.Providers;

/// <summary>
/// Calculations through ScageCalculationProvider with the real kernel program, which the build
/// puts beside the tests (the test project references 008).
/// </summary>
public class CalculationTests
{
    private static readonly double[] Levels = { 0, -2, -4, -6 };
    private static readonly double[] Moments = { 0, 300, 200, 0 };

    /// <summary>
    /// A saved project with one envelope holding one phase; the phase's loads are set by the caller.
    /// </summary>
    private static (IScageFile file, IScageProject project, IPhase phase, string path) NewProject(WallSectionType sectionType)
    {
        ProvidersLocator.Install();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        var project = file.ProjectCaseManager.CurrentCase.ScageProject;
        project.CalculationParameters.SectionType = sectionType;
        project.CalculationParameters.ProjectType = ProjectType.DetailedDesign;
        project.CalculationParameters.RectangularSectionGeometry.Thickness = Length.FromMeters(0.6);
        project.CalculationParameters.RectangularSectionGeometry.Width = Length.FromMeters(1);
        project.CalculationParameters.CircularSectionGeometry.Diameter = Length.FromMeters(1);
        var parameters = project.Phasage.PhasageParameters;
        parameters.MaxCalculationStep = Length.FromMeters(0.5);
        parameters.Dtop = parameters.Dbottom = Length.FromMeters(0.06);

        var envelope = ServiceLocator.Current.GetInstance<IEnvelope>();
        envelope.Number = 1;
        envelope.UlsSituation = EnumUlsSituation.Transient;
        envelope.SlsSituation = EnumSlsSituation.Permanent;
        var zone = ServiceLocator.Current.GetInstance<ISigmaSlsZone>();
        zone.SigmaSls = zone.SigmaSlsLeft = zone.SigmaSlsRight = Pressure.FromMegapascals(300);
        envelope.SigmaSlsZones.Add(zone);
        project.Phasage.AddEnvelope(envelope);
        var phase = ServiceLocator.Current.GetInstance<IPhase>();
        phase.Name = "P1";
        phase.Number = 1;
        phase.RefEnvelope = envelope;
        project.Phasage.AddPhase(phase);

        var path = Path.Combine(Path.GetTempPath(), $"h004_{Guid.NewGuid():N}.scg");
        file.ProjectInfos.ProjectFilePath = path;
        file.GetSerializerProxy().Serialize(path);
        return (file, project, phase, path);
    }

    private static void Delete(string path)
    {
        File.Delete(path);
        File.Delete(ResultFilePathResolver.GetResultFilePath(path));
    }

    /// <summary>
    /// Module 1 of a rectangular wall gives results along the whole wall, stored for the
    /// envelope in the project's result file where the steel-sections tab reads them.
    /// </summary>
    [Fact]
    public async Task RectangularWallModule1StoresRequiredSteel()
    {
        var (file, project, phase, path) = NewProject(WallSectionType.Rectangular);
        try
        {
            for (var i = 0; i < Levels.Length; i++)
            {
                var loads = ServiceLocator.Current.GetInstance<ILoadsSection>();
                loads.Level = Length.FromMeters(Levels[i]);
                loads.Uls.MPos = Torque.FromKilonewtonMeters(Moments[i] * 1.35);
                loads.Sls.MPos = Torque.FromKilonewtonMeters(Moments[i]);
                phase.LoadsSection.Add(loads);
            }

            await new ScageCalculationProvider().Calculate(false, file, false);

            var results = new Module1RectangularFileResultProvider(path, file.ProjectCaseManager.CurrentCase.Id).GetResults(1);
            var loadResults = Assert.Single(results).LoadResults;
            var levels = loadResults.Select(r => r.Loads.Level.Meters).ToList();
            Assert.Equal((0d, -6d), (levels.Max(), levels.Min()));
            // At −2 m, d = 0.54 m, fcu = 30 / 1.3 / 1.5 = 15.385 MPa. ULS 1.35 · 300 = 405 kN·m:
            // μ = 0.405 / (0.54² · 15.385) = 0.09028, α = 1.25 (1 − √(1 − 2μ)) = 0.11846, z = d (1 − 0.4α)
            // = 0.51441 m, As = 0.405 / (z · 434.78) = 18.11 cm². SLS 300 kN·m, αe = 15, σs = 300 MPa:
            // σc = 300 x / (15 (d − x)) and ½ x σc (d − x / 3) = 0.3 give x = 0.1539 m, σc = 7.98 MPa,
            // As = ½ x σc / 300 = 20.46 cm².
            var peak = loadResults.Single(r => r.Loads.Level.Meters == -2);
            Assert.Equal(18.11, peak.RequiredSteelSectionsUls.AsLeft.Section.SquareCentimeters, 2);
            Assert.Equal(20.46, peak.RequiredSteelSectionsSls.AsLeft.Section.SquareCentimeters, 1);
            Assert.Equal(0, peak.RequiredSteelSectionsUls.AsRight.Section.SquareCentimeters, 9);
        }
        finally
        {
            ScageCalculationProvider.Shutdown();
            Delete(path);
        }
    }

    /// <summary>
    /// In feet: the rectangular wall of the test above, its geometry in feet and its
    /// loads read from `ft` sheets (levels in ft, moments in kip·ft per ft, times the 1 m of wall),
    /// gives the same steel.
    /// </summary>
    [Fact]
    public async Task ImperialWallFromSpreadsheetStoresTheSameSteel()
    {
        var (file, project, phase, path) = NewProject(WallSectionType.Rectangular);
        file.ProjectInfos.UnitSystem = EnumUnitSystem.Imperial;
        var geometry = project.CalculationParameters.RectangularSectionGeometry;
        (geometry.Thickness, geometry.Width) = (geometry.Thickness.ToUnit(UnitsNet.Units.LengthUnit.Foot), geometry.Width.ToUnit(UnitsNet.Units.LengthUnit.Foot));
        var parameters = project.Phasage.PhasageParameters;
        parameters.MaxCalculationStep = parameters.MaxCalculationStep.ToUnit(UnitsNet.Units.LengthUnit.Foot);
        parameters.Dtop = parameters.Dbottom = parameters.Dtop.ToUnit(UnitsNet.Units.LengthUnit.Foot);
        // 1 kip·ft per ft = 4.4482216 kN·m per m.
        double[][] Rows(double factor) => Levels.Select((z, i) => new[] { z / 0.3048, Moments[i] * factor / 4.4482216152605, 0, 0 }).ToArray();
        var sls = ExcelPhaseImportTests.WriteWorkbook("ft", Rows(1));
        var uls = ExcelPhaseImportTests.WriteWorkbook("ft", Rows(1.35));
        try
        {
            project.Phasage.RemovePhase(phase);
            var source = ExcelPhaseImportTests.Source(sls, EnumLimitState.Sls_Uls);
            source.ExcelUlsPhaseSourceFile = uls;
            project.Phasage.AddPhaseSource(source);
            var imported = PhasageInfosProvider.GetProvider(source).ExtractPhases(project.Phasage, out _);
            project.Phasage.AddPhaseRange(imported);
            imported[0].RefEnvelope = phase.RefEnvelope;
            LoadsResultsService.LoadsResults(project, out var error);
            Assert.True(string.IsNullOrEmpty(error), error);

            await new ScageCalculationProvider().Calculate(false, file, false);

            var loadResults = Assert.Single(new Module1RectangularFileResultProvider(path, file.ProjectCaseManager.CurrentCase.Id).GetResults(1)).LoadResults;
            var peak = loadResults.Single(r => Math.Abs(r.Loads.Level.Meters + 2) < 1e-6);
            Assert.Equal(18.11, peak.RequiredSteelSectionsUls.AsLeft.Section.SquareCentimeters, 2);
            Assert.Equal(20.46, peak.RequiredSteelSectionsSls.AsLeft.Section.SquareCentimeters, 1);
        }
        finally
        {
            ScageCalculationProvider.Shutdown();
            Delete(path);
            File.Delete(sls);
            File.Delete(uls);
        }
    }

    /// <summary>
    /// Module 1 of a circular pile gives one result per phase of the envelope.
    /// </summary>
    [Fact]
    public async Task CircularPileModule1StoresResults()
    {
        var (file, project, phase, path) = NewProject(WallSectionType.Circular);
        // The pile of the kernel tests: 12 HA25 on a 0.435 m radius, with cage properties that pass validation.
        project.CircularCage = Tests.KernelScage.CircularFixture.Cage((CircularSectionGeometry)project.CalculationParameters.CircularSectionGeometry);
        var properties = project.CircularCage.CageProperties;
        (properties.MaxLongitudinalBarLength, properties.MinimalDistanceBetweenTransversalZoneLevels, properties.MinimalDistanceWithWall) = (Length.FromMeters(12), Length.FromMeters(0.5), Length.FromMeters(0.05));
        try
        {
            for (var i = 0; i < Levels.Length; i++)
            {
                var loads = ServiceLocator.Current.GetInstance<ICircularLoadsSection>();
                loads.Level = Length.FromMeters(Levels[i]);
                loads.Number = i + 1;
                loads.UlsTorsor.FillWith(0);
                loads.SlsTorsor.FillWith(0);
                loads.UlsTorsor.N = Force.FromKilonewtons(1500);
                loads.UlsTorsor.MxPos = Torque.FromKilonewtonMeters(Moments[i] * 1.35);
                loads.SlsTorsor.N = Force.FromKilonewtons(1100);
                loads.SlsTorsor.MxPos = Torque.FromKilonewtonMeters(Moments[i]);
                phase.CircularLoadsSection.Add(loads);
            }

            await new ScageCalculationProvider().Calculate(false, file, false);

            var results = new Module1CircularFileResultProvider(path, file.ProjectCaseManager.CurrentCase.Id).GetResults(1);
            Assert.True(results.IsReinforcedConcreteCalculationDone);
            // At −2 m, N = 1.5 MN: by hand (strips of the circle, parabola-rectangle at fcd = 15.385 MPa,
            // bars at y = 0.435 cos(30° i), B500B inclined branch, εcu2 = 3.5 ‰ at the top) x = 0.304 m and
            // MRd = 1.420 MN·m. The kernel reads MRd linearly between the points of its N-M diagram, a little
            // inside the curve (1.407), and 405 kN·m mobilises 100 · 0.405 / MRd ≈ 28.8 %.
            var uls = Assert.Single(results.CircularPhaseResults).LoadResults.Single(l => l.Loads.Level.Meters == -2).UlsCircularResults;
            Assert.InRange(uls.AllowableBending.MeganewtonMeters, 1.40, 1.425);
            Assert.Equal(100 * 0.405 / uls.AllowableBending.MeganewtonMeters, uls.MobilizationRateOfBendingStrength, 6);
        }
        finally
        {
            ScageCalculationProvider.Shutdown();
            Delete(path);
        }
    }

    /// <summary>
    /// The section calculator sends its line to service 0, gets one result back and finds
    /// it again in the result file.
    /// </summary>
    [Fact]
    public void SectionCalculationGivesSteelForTheLine()
    {
        var (file, project, _, path) = NewProject(WallSectionType.Rectangular);
        try
        {
            var line = ServiceLocator.Current.GetInstance<ISectionCalculationParameters>();
            line.UlsSituation = EnumUlsSituation.Transient;
            line.SlsSituation = EnumSlsSituation.Permanent;
            line.SteelPositionModule1.Dbottom = line.SteelPositionModule1.Dtop = Length.FromMeters(0.06);
            line.SlsSigmaLeft = line.SlsSigmaRight = Pressure.FromMegapascals(300);
            line.LoadSection.Uls.MPos = Torque.FromKilonewtonMeters(400);
            line.LoadSection.Sls.MPos = Torque.FromKilonewtonMeters(300);
            var save = new SaveResultsParameters { FilePath = path, ResultFilePath = ResultFilePathResolver.GetResultFilePath(path), CaseId = file.ProjectCaseManager.CurrentCase.Id };

            var results = new ScageCalculationProvider().CalculateDesignLines(save, new RectangularDesignCalculationInput
            {
                DesignParameters = [line],
                Geometry = project.CalculationParameters.RectangularSectionGeometry,
                WallMaterial = project.WallMaterial,
                DefaultCalculation = false,
            });

            // ULS 400 kN·m, d = 0.54 m: μ = 0.4 / (0.54² · 15.385) = 0.08916, α = 0.11692, z = 0.51474 m,
            // As = 0.4 / (z · 434.78) = 17.873 cm², rounded up to 0.01 cm²: 17.88 at the bottom (left), none at the top.
            var uls = Assert.Single(results).Design.Uls;
            Assert.Equal(17.88, uls.AsLeft.SquareCentimeters, 2);
            Assert.Equal(0, uls.AsRight.SquareCentimeters, 9);
            Assert.Single(new RectangularFileResultProvider(path, file.ProjectCaseManager.CurrentCase.Id).GetResults());
        }
        finally
        {
            ScageCalculationProvider.Shutdown();
            Delete(path);
        }
    }
}
