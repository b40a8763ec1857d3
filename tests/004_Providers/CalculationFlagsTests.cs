using CommonServiceLocator;
using Providers.Calculation;
using Providers.Files;
using Providers.Files.Results;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using ViewModels.Helpers;

namespace Tests.Providers;

/// <summary>
/// The changed-flags that the result tabs wait on are cleared by the calculation, with the real
/// kernel, so the tabs show what was just calculated.
/// </summary>
public class CalculationFlagsTests
{
    private static (IScageFile file, IScageProject project, string path) NewProject(WallSectionType sectionType, ProjectType projectType)
    {
        ProvidersLocator.Install();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        var project = file.ProjectCaseManager.CurrentCase.ScageProject;
        project.CalculationParameters.SectionType = sectionType;
        project.CalculationParameters.ProjectType = projectType;
        var path = Path.Combine(Path.GetTempPath(), $"h004_{Guid.NewGuid():N}.scg");
        file.ProjectInfos.ProjectFilePath = path;
        file.GetSerializerProxy().Serialize(path);
        return (file, project, path);
    }

    /// <summary>
    /// After an offset edit (MainViewModel flags the envelope's shifted curves), the
    /// calculation recalculates them and clears the flag, so the calculation details' guard
    /// (shifted curves or envelope changed) lets the chart be drawn once the results are loaded.
    /// </summary>
    [Fact]
    public async Task ShiftedCurvesFlagIsClearedByTheCalculation()
    {
        var (file, project, path) = NewProject(WallSectionType.Rectangular, ProjectType.DetailedDesign);
        project.CalculationParameters.RectangularSectionGeometry.Thickness = Length.FromMeters(0.6);
        project.CalculationParameters.RectangularSectionGeometry.Width = Length.FromMeters(1);
        var parameters = project.Phasage.PhasageParameters;
        (parameters.MaxCalculationStep, parameters.Offset) = (Length.FromMeters(0.5), Length.FromMeters(0.3));
        parameters.Dtop = parameters.Dbottom = Length.FromMeters(0.06);
        var envelope = ServiceLocator.Current.GetInstance<IEnvelope>();
        (envelope.Number, envelope.UlsSituation, envelope.SlsSituation) = (1, EnumUlsSituation.Transient, EnumSlsSituation.Permanent);
        var zone = ServiceLocator.Current.GetInstance<ISigmaSlsZone>();
        zone.SigmaSls = zone.SigmaSlsLeft = zone.SigmaSlsRight = Pressure.FromMegapascals(300);
        envelope.SigmaSlsZones.Add(zone);
        project.Phasage.AddEnvelope(envelope);
        var phase = ServiceLocator.Current.GetInstance<IPhase>();
        (phase.Name, phase.Number, phase.RefEnvelope) = ("P1", 1, envelope);
        project.Phasage.AddPhase(phase);
        foreach (var (level, moment) in new[] { (0d, 0d), (-2d, 300d), (-4d, 0d) })
        {
            var loads = ServiceLocator.Current.GetInstance<ILoadsSection>();
            loads.Level = Length.FromMeters(level);
            loads.Uls.MPos = Torque.FromKilonewtonMeters(1.35 * moment);
            loads.Sls.MPos = Torque.FromKilonewtonMeters(moment);
            phase.LoadsSection.Add(loads);
        }
        envelope.HasChangedShiftedCurves = true;
        try
        {
            await new ScageCalculationProvider().Calculate(false, file, false);

            // As MainViewModel.LaunchCalculation does next (there are no cage results to load).
            ResultsLoaderHelper.LoadProjectResults(file);
            Assert.False(envelope.HasChangedShiftedCurves || envelope.HasChanged);
            Assert.NotNull(phase.PhaseResult);
        }
        finally
        {
            ScageCalculationProvider.Shutdown();
            File.Delete(path);
            File.Delete(ResultFilePathResolver.GetResultFilePath(path));
        }
    }

    /// <summary>
    /// A preliminary-design project has no envelope; the calculation runs the pile
    /// design and the interaction diagrams, stores both and clears both changed-flags, which the
    /// result tabs and the synthesis export wait on.
    /// </summary>
    [Fact]
    public async Task PreliminaryDesignWithoutEnvelopeIsCalculatedAndItsFlagsCleared()
    {
        var (file, project, path) = NewProject(WallSectionType.Circular, ProjectType.PreliminaryDesign);
        var design = project.CircularPreliminaryDesign;
        design.CircularPreliminaryDesignResearchParameters.RatioSteelNumberOfValues = 2;
        design.InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters.RatioSteelNumberOfValues = 2;
        design.InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters.DiameterItems = [new Diameter { Value = Length.FromMeters(1) }];
        design.CircularTorsorPreliminaryDesignItems.Add(new CircularTorsorPreliminaryDesign
        {
            PileName = "P1", Combination = EnumSlsUls.Uls, UlsSituation = EnumUlsSituation.Transient,
            CircularTorsor = Tests.KernelScage.CircularFixture.Torsor(2, 0.8, 0.3)
        });
        try
        {
            Assert.Empty(project.Phasage.Envelopes);

            await new ScageCalculationProvider().Calculate(false, file, false);

            Assert.False(design.PilePreliminaryDesignHasChanged);
            Assert.False(design.CircularPreliminaryDesignInteractionDiagramHasChanged);
            Assert.True(ResultsLoaderHelper.LoadProjectResults(file));
            // The 0.8 m pile of the kernel's own test of service 5.
            Assert.Equal(0.8, Assert.Single(design.PilePreliminaryDesignResults.PileAnalysisResultItems).MinimumDiameter.Meters, 9);
            Assert.Equal(2, Assert.Single(design.InteractionDiagramGeneratorPreliminaryDesignResults.DiameterAnalysisResultItems).SteelRatioAnalysisResults.Count);
        }
        finally
        {
            ScageCalculationProvider.Shutdown();
            File.Delete(path);
            File.Delete(ResultFilePathResolver.GetResultFilePath(path));
        }
    }
}
