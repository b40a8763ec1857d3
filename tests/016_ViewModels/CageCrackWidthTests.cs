using System.Globalization;
using KernelScage.Services;
using Providers.DataFormater;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.ModelUtils;
using Tests.KernelScage;
using UnitsNet;
using ViewModels.ViewModel.Charts;

namespace Tests.ViewModels;

/// <summary>
/// Job 12: the cage SLS checks chart and table each crack width wk of the cage (kernel service 2)
/// as a number shown with two decimals. (The view model that builds those charts needs WPF, so
/// this takes the part below it: the kernel's wk and the format that gives the shown number.)
/// </summary>
public class CageCrackWidthTests
{
    [Fact]
    public void CageCrackWidthShowsInMillimetres()
    {
        var geometry = new RectangularSectionGeometry { Thickness = Length.FromMeters(0.6), Width = Length.FromMeters(1) };
        IModule2RectangularInput input = new Module2RectangularInput
        {
            RectangularSection = geometry,
            WallMaterial = CircularFixture.Material(),
            UlsSituation = EnumUlsSituation.Transient,
            SlsSituation = EnumSlsSituation.Permanent,
            OffsetLength = Length.FromMeters(0.5),
            MaxCalculationStep = Length.FromMeters(0.5),
            SteelPosition = new SteelPositions { Dbottom = Length.FromMeters(0.05), Dtop = Length.FromMeters(0.05) },
            Cage = Module2RectangularServiceTests.Cage(geometry),
            PhasesItems = [Module1RectangularServiceTests.Phase(Module1RectangularServiceTests.Envelope())]
        };

        var (_, _, reply) = KernelRequest.Send(new Module2RectangularService(0), 2, w => SerializationUtils.Serialize(input, w));

        // At the 0.28 MN·m SLS peak the left (tensioned) face opens wk = 0.325 mm, which the
        // checks show as 0.33; in metres the same wk would read 0.00.
        var middle = SerializationUtils.DeSerializeCageResult(reply).PhaseResults[0].LoadResults.Single(l => l.Loads.Level.Meters == -2.5);
        var wk = middle.Results.SlsCheck.CrackResults.Positive.Wk;
        var shown = ChartHelper.FormatNumber(DataFormatter.Formater(wk, EnumDataFormat.MilimeterLength).GetDouble(EnumUnitSystem.Metric));
        Assert.Equal(0.33.ToString("F2", CultureInfo.CurrentUICulture), shown);
    }
}
