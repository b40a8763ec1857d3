/*
 * Edits the project cases the way the case manager page does: it renames, adds, clones, marks a
 * favourite, reorders and deletes them. It also sets the project infos, then checks the result in
 * memory and again after saving to a temp file and reading it into a new file object.
 * ProvidersLocator.Install registers the services that ServiceLocator hands out, so it runs before
 * any lookup. The clone is taken before its own edits, so the first case keeps its defaults.
 */
using CommonServiceLocator;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using Tests.Providers;
using UnitsNet;
using ViewModels.Shared;

namespace Tests.ScageBusinessLibrary;

/// <summary>
/// Cases added, cloned, made favourite, reordered and deleted the way the case manager page
/// does it, and the project infos of the properties page, all kept through a save and an open.
/// </summary>
public class CasesTests
{
    [Fact]
    public void EditedCasesAndInfos_SurviveSaveAndOpen()
    {
        ProvidersLocator.Install();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        var manager = file.ProjectCaseManager;
        var first = manager.CurrentCase;
        first.Name = "Case 1";
        first.Description = "North wall";
        first.ScageProject.CalculationParameters.RectangularSectionGeometry.Thickness = Length.FromMeters(0.8);

        var added = ServiceLocator.Current.GetInstance<IScageCase>();
        // The count is read before the add: one case gives "Case 2", as checked below.
        added.Name = $"{LocalizationProvider.Get("Case")} {manager.Cases.Count + 1}";
        manager.Cases.Add(added);
        var clone = CloneService.Clone(first, () => ServiceLocator.Current.GetInstance<IScageCase>());
        // A new Id is needed because the id order checked after reopening can only tell the clone
        // from the first case if their ids differ.
        clone.Id = Guid.NewGuid();
        manager.Cases.Add(clone);
        clone.Name = "Case 1 bis";
        clone.IsFavorite = true;
        // The case card's section type, project type and work width, edited on the clone.
        (clone.ScageProject.CalculationParameters.SectionType, clone.ScageProject.CalculationParameters.ProjectType) = (WallSectionType.Circular, ProjectType.PreliminaryDesign);
        clone.ScageProject.WorkWidth = EnumWorkWidth.UnitLength;
        // The clone dropped onto the first case, then the added case deleted.
        var targetIndex = manager.Cases.IndexOf(first);
        manager.Cases.Remove(clone);
        manager.Cases.Insert(targetIndex, clone);
        manager.Delete(added);

        Assert.Equal("Case 2", added.Name);
        Assert.Equal("North wall", clone.Description);
        Assert.Equal(0.8, clone.ScageProject.CalculationParameters.RectangularSectionGeometry.Thickness.Meters, 9);
        // The first case still holds the defaults Rectangular and Cage, which shows that edits on
        // the clone did not reach it.
        Assert.Equal((WallSectionType.Rectangular, EnumWorkWidth.Cage), (first.ScageProject.CalculationParameters.SectionType, first.ScageProject.WorkWidth));
        Assert.Equal(new[] { "Case 1 bis" }, manager.FavoriteCases.Select(c => c.Name));
        Assert.Equal(new[] { "Case 1" }, manager.NotFavoriteCases.Select(c => c.Name));

        var infos = file.ProjectInfos;
        (infos.Name, infos.CalculationSection, infos.PersonnalizedLandmark) = ("Quay wall", "Section B", "IGN69");
        (infos.LandMark, infos.UnitSystem, infos.ProgramSource) = (EnumLandmark.Personnalized, EnumUnitSystem.Imperial, ProgramSource.Rido);
        (infos.WkMaxCoefficient, infos.EnableCrackOpening) = (500, false);
        // A new Guid in the name keeps each run on its own file; the finally block deletes it.
        var path = Path.Combine(Path.GetTempPath(), $"h014_{Guid.NewGuid():N}.scg");
        try
        {
            file.GetSerializerProxy().Serialize(path);
            var opened = ServiceLocator.Current.GetInstance<IScageFile>();
            // The new file's cases are cleared before reading, so the checks below see only the
            // cases read from the file.
            opened.ProjectCaseManager.Cases.Clear();
            opened.GetSerializerProxy().DeserializeFromFile(path);

            var cases = opened.ProjectCaseManager.Cases;
            Assert.Equal(new[] { ("Case 1 bis", true), ("Case 1", false) }, cases.Select(c => (c.Name, c.IsFavorite)));
            // The order and ids after reopening must match the in-memory order, with the clone
            // first.
            Assert.Equal(new[] { clone.Id, first.Id }, cases.Select(c => c.Id));
            var p = cases[0].ScageProject;
            Assert.Equal((WallSectionType.Circular, ProjectType.PreliminaryDesign, EnumWorkWidth.UnitLength), (p.CalculationParameters.SectionType, p.CalculationParameters.ProjectType, p.WorkWidth));
            Assert.Equal(0.8, p.CalculationParameters.RectangularSectionGeometry.Thickness.Meters, 9);
            var read = opened.ProjectInfos;
            Assert.Equal(("Quay wall", "Section B", "IGN69"), (read.Name, read.CalculationSection, read.PersonnalizedLandmark));
            Assert.Equal((EnumLandmark.Personnalized, EnumUnitSystem.Imperial, ProgramSource.Rido), (read.LandMark, read.UnitSystem, read.ProgramSource));
            Assert.Equal((500d, false), (read.WkMaxCoefficient, read.EnableCrackOpening));
        }
        finally
        {
            // This runs whether or not an assertion failed, so no temp file is left behind.
            File.Delete(path);
        }
    }
}
