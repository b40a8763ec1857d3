using Providers.Excel;
using ScageBusinessLibrary.RectangularCage;

namespace Tests.Providers;

public class CatalogueTests
{
    /// <summary>
    /// The shipped catalogue gives standard bars by name, the first bar for an unknown name, and
    /// only the foldings whose mandrel a bar accepts.
    /// </summary>
    [Fact]
    public void CatalogueReadsBarsAndCompatibleFoldings()
    {
        var bars = new ExcelBarTypeProvider();
        var ha16 = bars.GetBarTypeByName("HA16");
        Assert.Equal(2.011, ha16.NominalSection.SquareCentimeters, 3);
        Assert.Equal(1.578, ha16.LinearMass.Kilograms, 3);
        Assert.Equal("HA6", bars.GetBarTypeByName("unknown").Name);

        var stirrups = new ExcelStirrupFoldingProvider();
        var forHa32 = stirrups.GetFoldings(bars.GetBarTypeByName("HA32"));
        Assert.NotEmpty(forHa32);
        Assert.True(forHa32.Count < stirrups.GetFoldings().Count);
        Assert.All(forHa32, name => Assert.True(stirrups.GetFoldingByName(name).Mandrel >= bars.GetBarTypeByName("HA32").MinimalMandrel));
    }
}
