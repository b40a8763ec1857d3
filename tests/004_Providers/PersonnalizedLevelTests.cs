using CommonServiceLocator;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using UnitsNet;

namespace Tests.Providers;

/// <summary>
/// A personalised level at 0 m, a pile's commonest head level, is a level and not "no level".
/// </summary>
public class PersonnalizedLevelTests
{
    /// <summary>
    /// Added, the 0 m level is the selected one and stays so when the project is saved and opened
    /// again; once it is removed no level is selected, which the file writes as NaN, as it always
    /// did, and which opens as no level.
    /// </summary>
    [Fact]
    public void LevelAtZeroIsToldFromNoLevel()
    {
        ProvidersLocator.Install();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        file.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.SectionType = WallSectionType.Circular;
        var cage = file.ProjectCaseManager.CurrentCase.ScageProject.CircularCage;

        cage.AddPersonnalizedLevel(Length.Zero, "Head");
        Assert.Equal(Length.Zero, cage.SelectedPersonnalizedLevel);
        Assert.Equal(Length.Zero, SavedAndOpened(file).SelectedPersonnalizedLevel);

        cage.RemovePersonnalizedLevelAt(0);
        Assert.Null(cage.SelectedPersonnalizedLevel);
        Assert.Null(SavedAndOpened(file).SelectedPersonnalizedLevel);
    }

    private static ICircularCage SavedAndOpened(IScageFile file)
    {
        var path = Path.Combine(Path.GetTempPath(), $"h013_{Guid.NewGuid():N}.scg");
        try
        {
            file.GetSerializerProxy().Serialize(path);
            var opened = ServiceLocator.Current.GetInstance<IScageFile>();
            opened.ProjectCaseManager.Cases.Clear();
            opened.GetSerializerProxy().DeserializeFromFile(path);
            return Assert.Single(opened.ProjectCaseManager.Cases).ScageProject.CircularCage;
        }
        finally
        {
            File.Delete(path);
        }
    }
}
