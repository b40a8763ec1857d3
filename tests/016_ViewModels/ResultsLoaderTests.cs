/*
 * Runs the calculation provider on a small saved project and checks that ResultsLoaderHelper puts
 * the stored results back on the phase and clears the envelope's changed flag. NewProject builds a
 * detailed-design project of the chosen section type with one envelope, one SLS zone and one
 * phase, points the project file path at a temp file and saves it there. Each test adds loads,
 * calculates, then clears the phase result and marks the envelope changed, so only the loader can
 * restore them. The finally blocks shut the provider down and delete both the project file and its
 * results file.
 */
using CommonServiceLocator;
using Providers.Calculation;
using Providers.Files;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using ViewModels.Helpers;

namespace Tests.ViewModels;

/// <summary>
/// What the steel-sections tabs do after a calculation: ResultsLoaderHelper puts the stored
/// results back on the phases. (The graph services that chart them build WPF colours, so they need
/// WPF and are not run here.)
/// </summary>
public class ResultsLoaderTests
{
    /// <summary>
    /// Levels and moments are paired by index: the SLS moment peaks at 300 kN·m at −2 m. The ULS
    /// moment is 1.35 times that, so 405 kN·m.
    /// </summary>
    private static readonly double[] Levels = { 0, -2, -4, -6 };
    private static readonly double[] Moments = { 0, 300, 200, 0 };

    private static (IScageFile file, IScageProject project, IEnvelope envelope, IPhase phase, string path) NewProject(WallSectionType sectionType)
    {
        Tests.Providers.ProvidersLocator.Install();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        var project = file.ProjectCaseManager.CurrentCase.ScageProject;
        project.CalculationParameters.SectionType = sectionType;
        project.CalculationParameters.ProjectType = ProjectType.DetailedDesign;
        project.CalculationParameters.RectangularSectionGeometry.Thickness = Length.FromMeters(0.6);
        project.CalculationParameters.RectangularSectionGeometry.Width = Length.FromMeters(1);
        project.CalculationParameters.CircularSectionGeometry.Diameter = Length.FromMeters(1);
        // Calculation steps are at most 0.5 m, so the 6 m of loads is cut into several steps.
        project.Phasage.PhasageParameters.MaxCalculationStep = Length.FromMeters(0.5);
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
        var path = Path.Combine(Path.GetTempPath(), $"h016_{Guid.NewGuid():N}.scg");
        // The results file path is derived from this path, so it is set before saving and before
        // the calculation runs.
        file.ProjectInfos.ProjectFilePath = path;
        file.GetSerializerProxy().Serialize(path);
        return (file, project, envelope, phase, path);
    }

    private static void Delete(string path)
    {
        File.Delete(path);
        // ResultFilePathResolver gives the results file that belongs to the project file, so both
        // are removed.
        File.Delete(ResultFilePathResolver.GetResultFilePath(path));
    }

    /// <summary>
    /// Module 1 of a rectangular wall: before the calculation nothing loads; after it the phase
    /// gets its result and the envelope is no longer marked changed. The project-level load also
    /// needs cage (module 2) results, so it says false while the module 1 results stay attached.
    /// </summary>
    [Fact]
    public async Task RectangularModule1ResultsLoadOntoThePhases()
    {
        var (file, project, envelope, phase, path) = NewProject(WallSectionType.Rectangular);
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
            var currentCase = file.ProjectCaseManager.CurrentCase;
            // No calculation has run yet, so the module 1 load finds nothing and returns false.
            Assert.False(ResultsLoaderHelper.LoadResultsModule1(currentCase, path));

            await new ScageCalculationProvider().Calculate(false, file, false);
            // Clearing the result and marking the envelope changed means the assertions below can
            // only pass if the loader restores them.
            phase.PhaseResult = null;
            envelope.HasChanged = true;

            Assert.False(ResultsLoaderHelper.LoadProjectResults(file));
            Assert.NotEmpty(phase.PhaseResult.LoadResults);
            // Each loaded result is linked back to the phase it belongs to.
            Assert.Same(phase, phase.PhaseResult.Phase);
            Assert.False(envelope.HasChanged);
        }
        finally
        {
            // The provider is shut down in finally so a failed assertion still stops it before the
            // files are deleted.
            ScageCalculationProvider.Shutdown();
            Delete(path);
        }
    }

    /// <summary>
    /// Module 1 of a circular pile: the project-level load puts the phase and envelope results back.
    /// </summary>
    [Fact]
    public async Task CircularModule1ResultsLoadOntoThePhases()
    {
        var (file, _, envelope, phase, path) = NewProject(WallSectionType.Circular);
        try
        {
            for (var i = 0; i < Levels.Length; i++)
            {
                var loads = ServiceLocator.Current.GetInstance<ICircularLoadsSection>();
                loads.Level = Length.FromMeters(Levels[i]);
                loads.Number = i + 1;
                // All torsor components are set to zero first, so only N and the positive Mx carry
                // values.
                loads.UlsTorsor.FillWith(0);
                loads.SlsTorsor.FillWith(0);
                // The axial force is the same at every level: 1500 kN for ULS and 1100 kN for SLS.
                loads.UlsTorsor.N = Force.FromKilonewtons(1500);
                loads.UlsTorsor.MxPos = Torque.FromKilonewtonMeters(Moments[i] * 1.35);
                loads.SlsTorsor.N = Force.FromKilonewtons(1100);
                loads.SlsTorsor.MxPos = Torque.FromKilonewtonMeters(Moments[i]);
                phase.CircularLoadsSection.Add(loads);
            }
            await new ScageCalculationProvider().Calculate(false, file, false);
            phase.CircularPhaseResult = null;
            envelope.HasChanged = true;

            // For a circular pile the project-level load succeeds with the module 1 results alone.
            Assert.True(ResultsLoaderHelper.LoadProjectResults(file));
            Assert.NotEmpty(phase.CircularPhaseResult.LoadResults);
            Assert.False(envelope.HasChanged);
        }
        finally
        {
            ScageCalculationProvider.Shutdown();
            Delete(path);
        }
    }
}
