/*
 * Tests the seal and validation cycle on a rectangular wall project. A helper builds a project
 * with one envelope, one phase and three load sections, saves it, runs the phase calculation and
 * one rectangular design line, and loads the stored results back onto the file. The theory seals
 * the referential of a project calculated with a 400 kN·m ULS moment. It then recalculates at the
 * same path with the given moment, extracts the current values and compares them with the sealed
 * ones. A moment of 400 must match, while 450 must show up as drift in both the loads and the
 * calculator's steel.
 */
using CommonServiceLocator;
using Providers.Calculation;
using Providers.Files;
using Providers.Files.Results;
using Providers.Files.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Validation;
using ScageBusinessLibrary.Wall;
using SydeNo.InterProcessCommunication.UserInterface;
using Tests.Providers;
using UnitsNet;
using ViewModels.Helpers;

namespace Tests.Scage;

/// <summary>
/// Sealing writes the referential of a calculated project next to it; validation extracts
/// the project's values again and compares them with the sealed ones.
/// </summary>
public class ScientificValidationTests
{
    /// <summary>
    /// A saved rectangular wall project calculated as the validation batch does it (013
    /// ScientificValidationHelper.OpenAndCalculateAsync): modules 1 and 2 of its phase, its section
    /// calculator line (service 0), then the stored results loaded back onto the phases. The ULS
    /// moment of the phase loads and of the calculator line is the given one.
    /// </summary>
    private static async Task<IScageFile> CalculatedProject(string path, double ulsMoment)
    {
        // ProvidersLocator must be installed before ServiceLocator.Current is used to get the
        // file, the envelope, the zone, the phase and the load sections.
        ProvidersLocator.Install();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        var project = file.ProjectCaseManager.CurrentCase.ScageProject;
        project.CalculationParameters.RectangularSectionGeometry.Thickness = Length.FromMeters(0.6);
        project.CalculationParameters.RectangularSectionGeometry.Width = Length.FromMeters(1);
        project.Phasage.PhasageParameters.MaxCalculationStep = Length.FromMeters(1);
        project.Phasage.PhasageParameters.Dtop = project.Phasage.PhasageParameters.Dbottom = Length.FromMeters(0.06);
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
        // The ULS moment applies in full at −2 m and is zero at 0 and −4 m. The SLS moment is 300
        // kN·m at −2 m in both calls, so only the ULS values differ between the sealed and the
        // recalculated project.
        foreach (var (level, factor) in new[] { (0d, 0d), (-2d, 1d), (-4d, 0d) })
        {
            var loads = ServiceLocator.Current.GetInstance<ILoadsSection>();
            loads.Level = Length.FromMeters(level);
            loads.Uls.MPos = Torque.FromKilonewtonMeters(ulsMoment * factor);
            loads.Sls.MPos = Torque.FromKilonewtonMeters(300 * factor);
            phase.LoadsSection.Add(loads);
        }
        file.ProjectInfos.ProjectFilePath = path;
        // The project is written to the given path before it is calculated, and both calls in the
        // theory use the same path.
        file.GetSerializerProxy().Serialize(path);

        var provider = new ScageCalculationProvider();
        await provider.CalculateModule2(true, file, false);

        var line = ServiceLocator.Current.GetInstance<ISectionCalculationParameters>();
        line.UlsSituation = EnumUlsSituation.Transient;
        line.SlsSituation = EnumSlsSituation.Permanent;
        line.SteelPositionModule1.Dbottom = line.SteelPositionModule1.Dtop = Length.FromMeters(0.06);
        line.SlsSigmaLeft = line.SlsSigmaRight = Pressure.FromMegapascals(300);
        line.LoadSection.Uls.MPos = Torque.FromKilonewtonMeters(ulsMoment);
        line.LoadSection.Sls.MPos = Torque.FromKilonewtonMeters(300);
        // The result file path is derived from the project path, and the finally block finds the
        // file to delete in the same way.
        var save = new SaveResultsParameters { FilePath = path, ResultFilePath = ResultFilePathResolver.GetResultFilePath(path), CaseId = file.ProjectCaseManager.CurrentCase.Id };
        // The line uses the project's own geometry and material, so its section matches the one
        // the phases were calculated with.
        provider.CalculateDesignLines(save, new RectangularDesignCalculationInput
        {
            DesignParameters = [line],
            Geometry = project.CalculationParameters.RectangularSectionGeometry,
            WallMaterial = project.WallMaterial,
            DefaultCalculation = false,
        });

        // The stored results are loaded back onto the file so that sealing and extraction can see
        // them.
        ResultsLoaderHelper.LoadProjectResults(file);
        return file;
    }

    [Theory]
    [InlineData(400, true)]
    [InlineData(450, false)]
    public async Task ValidationComparesTheRecalculatedProjectWithItsSeal(double recalculatedMoment, bool matches)
    {
        var path = Path.Combine(Path.GetTempPath(), $"hdesk2_{Guid.NewGuid():N}.scg");
        var service = new ScientificReferentialService();
        try
        {
            // The sealed project always uses 400 kN·m, and the InlineData moment changes only the
            // recalculated project.
            var sealedFile = await CalculatedProject(path, 400);
            service.SealReferential(sealedFile, "test");
            Assert.True(service.HasReferential(sealedFile));

            var file = await CalculatedProject(path, recalculatedMoment);
            // Sealing wrote the referential next to the project with the .scgref extension, so it
            // is loaded from there.
            var reference = service.LoadReferential(Path.ChangeExtension(path, ".scgref"));
            var current = service.ExtractCurrent(file, path);
            var report = new ReferentialComparer().Compare(reference, current);

            // Both the phase section at −2 m and the calculator line appear among the diffs
            // whatever the outcome, so a match covers both kinds of values.
            Assert.Contains(report.Diffs, d => d.Path.Contains("Phase[P1] / Section[-2.0000m] / RequiredSteelUls_"));
            Assert.Contains(report.Diffs, d => d.Path.Contains("Phase[Calculator_Rectangular] / Section[0.0000m] / Uls_As"));
            Assert.Equal(matches, report.AllOk);
            if (!matches)
            {
                // With 450 kN·m, drift is expected both on the input load at −2 m and on the
                // calculator's ULS steel that this moment produces.
                Assert.Contains(report.Diffs, d => d.Status == EnumReferentialValueStatus.Drift && d.Path.EndsWith("Section[-2.0000m] / LoadsUls_MPos_kNm"));
                Assert.Contains(report.Diffs, d => d.Status == EnumReferentialValueStatus.Drift && d.Path.Contains("Calculator_Rectangular] / Section[0.0000m] / Uls_As"));
            }
        }
        finally
        {
            // The provider is shut down and the project, result and referential files are removed
            // even when an assertion fails.
            ScageCalculationProvider.Shutdown();
            File.Delete(path);
            File.Delete(ResultFilePathResolver.GetResultFilePath(path));
            File.Delete(Path.ChangeExtension(path, ".scgref"));
        }
    }
}
