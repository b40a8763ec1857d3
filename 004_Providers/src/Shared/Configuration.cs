/*
 * Holds the catalog workbook file name and the sheet indices, starting at 0, for bars, hoops,
 * cross-ties, stirrups and rings.
 */
namespace Providers.Shared;

static class Configuration
{
    internal const string ExcelFileName = "ScageCatalog.xlsx";
    internal const int ExcelBarPageIndex = 0;
    internal const int ExcelHoopPageIndex = 1;
    internal const int ExcelCrossTiePageIndex = 2;
    internal const int ExcelStirrupPageIndex = 3;
    internal const int ExcelRingPageIndex = 4;
}
