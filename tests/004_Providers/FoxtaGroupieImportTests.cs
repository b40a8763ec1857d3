using CommonServiceLocator;
using Providers;
using Providers.Foxta;
using ScageBusinessLibrary.Phasage;
using UnitsNet;

namespace Tests.Providers;

/// <summary>
/// A pile group (Groupie) variant of the foundation program, one .sci file per pile, listed as the creation
/// wizard lists it (FoxtaProject.LoadPhaseSource), then read through PhasageInfosProvider for the chosen pile and head load.
/// </summary>
public class FoxtaGroupieImportTests
{
    [Fact]
    public void TheChosenPileAndHeadLoadOfAGroupGiveTheLoads()
    {
        ProvidersLocator.Install();
        var dir = Directory.CreateTempSubdirectory("foxta").FullName;
        try
        {
            var project = Path.Combine(dir, "group.f4p");
            File.WriteAllText(project, "");
            File.WriteAllText(Path.Combine(dir, "group.P1.sci"), Sci(1));
            File.WriteAllText(Path.Combine(dir, "group.P2.sci"), Sci(10));
            var source = ServiceLocator.Current.GetInstance<IPhaseSource>();
            source.PhaseSourceType = EnumPhaseSourceType.Foxta;
            source.LimitState = EnumLimitState.Sls;
            var config = source.FoxtaSlsConfig;
            config.PhaseSourceFile = project;
            config.FoxtaPhaseSourceModelType = EnumFoxtaPhaseSourceModelType.Groupie;

            new FoxtaProject(source).LoadPhaseSource(config, true);
            var variant = config.GroupieVariants[1];
            Assert.Equal("group", variant.Name);
            Assert.Equal(new[] { "P1", "P2" }, variant.GroupiePiles.Select(p => p.Name));
            Assert.Equal(new[] { 1, 2 }, variant.LoadCases);
            config.GroupieVariant = variant;
            variant.GroupiePile = variant.GroupiePiles[1];
            variant.LoadCase = 2;

            var provider = PhasageInfosProvider.GetProvider(source);
            var phase = Assert.Single(provider.ExtractPhases(ServiceLocator.Current.GetInstance<IPhasage>(), out _));
            var loads = provider.GetCircularResults(phase, Length.FromMeters(1), Length.FromMeters(1), out var error, out _);

            Assert.Equal("", error);
            var at2 = loads.Single(l => Math.Abs(l.Level.Meters + 2) < 1e-9).SlsTorsor;
            Assert.Equal(40, at2.MxPos.KilonewtonMeters, 9);
            Assert.Equal(-20, at2.Vx.Kilonewtons, 9);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// A circular project's phase read from a group variant is read again after its pile's file is gone; the
    /// phase is left without loads rather than keeping those of the former import.
    /// </summary>
    [Fact]
    public void AFailedReadLeavesTheCircularPhaseWithoutLoads()
    {
        ProvidersLocator.Install();
        var dir = Directory.CreateTempSubdirectory("foxta").FullName;
        try
        {
            var projectFile = Path.Combine(dir, "group.f4p");
            File.WriteAllText(projectFile, "");
            File.WriteAllText(Path.Combine(dir, "group.P1.sci"), Sci(1));
            var project = ServiceLocator.Current.GetInstance<global::ScageBusinessLibrary.IScageFile>().ProjectCaseManager.CurrentCase.ScageProject;
            project.CalculationParameters.SectionType = global::ScageBusinessLibrary.CalcParameters.WallSectionType.Circular;
            var source = ServiceLocator.Current.GetInstance<IPhaseSource>();
            source.PhaseSourceType = EnumPhaseSourceType.Foxta;
            source.LimitState = EnumLimitState.Sls;
            source.PileSpacing = Length.FromMeters(1);
            var config = source.FoxtaSlsConfig;
            config.PhaseSourceFile = projectFile;
            config.FoxtaPhaseSourceModelType = EnumFoxtaPhaseSourceModelType.Groupie;
            new FoxtaProject(source).LoadPhaseSource(config, true);
            config.GroupieVariant = config.GroupieVariants[1];
            config.GroupieVariant.GroupiePile = config.GroupieVariant.GroupiePiles[0];
            config.GroupieVariant.LoadCase = 1;
            project.Phasage.AddPhaseSource(source);
            project.Phasage.AddPhaseRange(PhasageInfosProvider.GetProvider(source).ExtractPhases(project.Phasage, out _));
            var phase = Assert.Single(project.Phasage.Phases);

            LoadsResultsService.LoadsResults(project, out var error);
            Assert.NotEmpty(phase.CircularLoadsSection);

            File.Delete(Path.Combine(dir, "group.P1.sci"));
            LoadsResultsService.LoadsResults(project, out error);
            Assert.NotEmpty(error);
            Assert.Empty(phase.CircularLoadsSection);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // Multiple head loads layout: 3 transversal lines and 2 head loads, then for each head load (3 - 1) * 3 rows of
    // depth, displacement, moment, shear and three more fields; the moment is k * load * depth, the shear -k * load.
    private static string Sci(int k) => "3\t2\n" + string.Concat(
        from load in new[] { 1, 2 } from depth in Enumerable.Range(0, 6) select $"{depth}\t0\t{k * load * depth}\t{-k * load}\t0\t0\t0\n");
}
