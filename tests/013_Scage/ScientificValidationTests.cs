using CommonServiceLocator;
using Providers.Calculation;
using Providers.Files;
using Providers.Files.Results;
using Providers.Files.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Validation;
using ScageBusinessLibrary.Wall;
using SydeNo.InterProcessCommunication.UserInterface;
using Tests.Providers;
using UnitsNet;

namespace Tests.Scage;

/// <summary>
/// Job 18: sealing writes the referential of a calculated project next to it; validation extracts
/// the project's values again and compares them with the sealed ones.
/// </summary>
public class ScientificValidationTests
{
    /// <summary>
    /// A saved project whose section calculator line (service 0) was calculated with the given
    /// ULS moment; the results are in the project's result file, where the extractor reads them.
    /// </summary>
    private static IScageFile CalculatedProject(string path, double ulsMoment)
    {
        ProvidersLocator.Install();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        var project = file.ProjectCaseManager.CurrentCase.ScageProject;
        project.CalculationParameters.RectangularSectionGeometry.Thickness = Length.FromMeters(0.6);
        project.CalculationParameters.RectangularSectionGeometry.Width = Length.FromMeters(1);
        file.ProjectInfos.ProjectFilePath = path;
        file.GetSerializerProxy().Serialize(path);

        var line = ServiceLocator.Current.GetInstance<ISectionCalculationParameters>();
        line.UlsSituation = EnumUlsSituation.Transient;
        line.SlsSituation = EnumSlsSituation.Permanent;
        line.SteelPositionModule1.Dbottom = line.SteelPositionModule1.Dtop = Length.FromMeters(0.06);
        line.SlsSigmaLeft = line.SlsSigmaRight = Pressure.FromMegapascals(300);
        line.LoadSection.Uls.MPos = Torque.FromKilonewtonMeters(ulsMoment);
        line.LoadSection.Sls.MPos = Torque.FromKilonewtonMeters(300);
        var save = new SaveResultsParameters { FilePath = path, ResultFilePath = ResultFilePathResolver.GetResultFilePath(path), CaseId = file.ProjectCaseManager.CurrentCase.Id };
        new ScageCalculationProvider().CalculateDesignLines(save, new RectangularDesignCalculationInput
        {
            DesignParameters = [line],
            Geometry = project.CalculationParameters.RectangularSectionGeometry,
            WallMaterial = project.WallMaterial,
            DefaultCalculation = false,
        });
        return file;
    }

    [Theory]
    [InlineData(400, true)]
    [InlineData(450, false)]
    public void ValidationComparesTheRecalculatedProjectWithItsSeal(double recalculatedMoment, bool matches)
    {
        var path = Path.Combine(Path.GetTempPath(), $"hdesk2_{Guid.NewGuid():N}.scg");
        var service = new ScientificReferentialService();
        try
        {
            var sealedFile = CalculatedProject(path, 400);
            service.SealReferential(sealedFile, "test");
            Assert.True(service.HasReferential(sealedFile));

            var file = CalculatedProject(path, recalculatedMoment);
            var reference = service.LoadReferential(Path.ChangeExtension(path, ".scgref"));
            var current = service.ExtractCurrent(file, path);
            var report = new ReferentialComparer().Compare(reference, current);

            Assert.Contains(report.Diffs, d => d.Path.Contains("Phase[Calculator_Rectangular]"));
            Assert.Equal(matches, report.AllOk);
            if (!matches)
            {
                Assert.Contains(report.Diffs, d => d.Status == EnumReferentialValueStatus.Drift && d.Path.Contains("/ Uls_As"));
            }
        }
        finally
        {
            ScageCalculationProvider.Shutdown();
            File.Delete(path);
            File.Delete(ResultFilePathResolver.GetResultFilePath(path));
            File.Delete(Path.ChangeExtension(path, ".scgref"));
        }
    }
}
