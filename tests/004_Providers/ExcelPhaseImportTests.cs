/*
 * Writes small workbooks of phase loads with NPOI and checks how the phase provider turns them
 * into phases and loads sections. WriteWorkbook builds one sheet named "Phase A" in a uniquely
 * named temp file, and Source points an Excel phase source at that file. Each test goes in the
 * same order: install the providers, write a workbook, get a provider for the source, extract the
 * phases, then read the loads of the single phase. Every test deletes its workbook in a finally
 * block. CalculationTests reuses both helpers for its imported phases.
 */
using CommonServiceLocator;
using NPOI.XSSF.UserModel;
using Providers;
using ScageBusinessLibrary.Phasage;
using UnitsNet;

namespace Tests.Providers;

public class ExcelPhaseImportTests
{
    /// <summary>
    /// A workbook with one sheet per phase: unit label in row 1, then rows of level (column 0),
    /// moment (2), shear (3) and normal force (7).
    /// </summary>
    internal static string WriteWorkbook(params double[][] rows) => WriteWorkbook("m", rows);

    /// <summary>
    /// Row 0 holds a label and row 1 the unit, so data starts at row 2. Each entry of rows needs at
    /// least four values, or indexing throws. The sheet name is what the extracted phase is called.
    /// </summary>
    internal static string WriteWorkbook(string unit, double[][] rows)
    {
        var workbook = new XSSFWorkbook();
        var sheet = workbook.CreateSheet("Phase A");
        sheet.CreateRow(0).CreateCell(0).SetCellValue("Level");
        sheet.CreateRow(1).CreateCell(0).SetCellValue(unit);
        for (var i = 0; i < rows.Length; i++)
        {
            var row = sheet.CreateRow(i + 2);
            row.CreateCell(0).SetCellValue(rows[i][0]);
            row.CreateCell(2).SetCellValue(rows[i][1]);
            row.CreateCell(3).SetCellValue(rows[i][2]);
            row.CreateCell(7).SetCellValue(rows[i][3]);
        }
        // The Guid makes each file unique, so tests can run side by side. The caller owns the
        // returned file and must delete it.
        var path = Path.Combine(Path.GetTempPath(), $"h004_{Guid.NewGuid():N}.xlsx");
        using (var stream = File.Create(path))
        {
            workbook.Write(stream);
        }
        return path;
    }

    /// <summary>
    /// Both the SLS and ULS files point to the same workbook, so one sheet serves either limit
    /// state. A caller can replace the ULS file afterwards, as the imperial calculation test does.
    /// </summary>
    internal static IPhaseSource Source(string path, EnumLimitState limitState)
    {
        var source = ServiceLocator.Current.GetInstance<IPhaseSource>();
        source.PhaseSourceType = EnumPhaseSourceType.Excel;
        source.LimitState = limitState;
        source.ExcelSlsPhaseSourceFile = path;
        source.ExcelUlsPhaseSourceFile = path;
        return source;
    }

    /// <summary>
    /// The sheet becomes a phase and its rows loads sections, the moment split by sign.
    /// </summary>
    [Fact]
    public void SpreadsheetSheetBecomesAPhaseWithItsLoads()
    {
        ProvidersLocator.Install();
        // The moment of −30 kN·m on the third row is expected under MNeg with its sign kept, while
        // 50 goes to MPos. Column 7 (140) becomes N.
        var path = WriteWorkbook(new[] { 0d, 0, 10, 100 }, new[] { -2d, 50, 20, 120 }, new[] { -4d, -30, 15, 140 });
        try
        {
            var provider = PhasageInfosProvider.GetProvider(Source(path, EnumLimitState.Sls_Uls));
            var phase = Assert.Single(provider.ExtractPhases(ServiceLocator.Current.GetInstance<IPhasage>(), out var isDepth));
            Assert.Equal("Phase A", phase.Name);
            Assert.False(isDepth);

            var loads = provider.GetResults(phase, Length.FromMeters(1), out var error, out _);

            Assert.True(string.IsNullOrEmpty(error), error);
            Assert.Equal(new[] { 0d, -2, -4 }, loads.Select(l => l.Level.Meters));
            Assert.Equal(50, loads[1].Uls.MPos.KilonewtonMeters, 9);
            Assert.Equal(-30, loads[2].Sls.MNeg.KilonewtonMeters, 9);
            Assert.Equal(140, loads[2].Uls.N.Kilonewtons, 9);
        }
        finally
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Levels that grow down the sheet are read as depths below the source's reference level, which may be 0 m.
    /// </summary>
    [Fact]
    public void IncreasingLevelsAreDepths()
    {
        ProvidersLocator.Install();
        // The levels 0, 2, 4 and 6 increase down the sheet. With a reference level of 0 m they
        // come back as −0, −2, −4 and −6 m.
        var path = WriteWorkbook(new[] { 0d, 0, 0, 0 }, new[] { 2d, 0, 0, 0 }, new[] { 4d, 0, 0, 0 }, new[] { 6d, 0, 0, 0 });
        try
        {
            var source = Source(path, EnumLimitState.Sls);
            source.ExcelRefLevel = Length.Zero;
            var provider = PhasageInfosProvider.GetProvider(source);

            var phase = Assert.Single(provider.ExtractPhases(ServiceLocator.Current.GetInstance<IPhasage>(), out var isDepth));
            var loads = provider.GetResults(phase, Length.FromMeters(1), out var error, out _);

            Assert.True(isDepth);
            Assert.True(string.IsNullOrEmpty(error), error);
            Assert.Equal(new[] { 0d, -2, -4, -6 }, loads.Select(l => l.Level.Meters));
        }
        finally
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// With one limit state loaded, a text cell in the level column below the table rejects the phase with a message,
    /// in both readers, as it does with both states loaded.
    /// </summary>
    [Fact]
    public void ATextLevelBelowTheTableOfOneLimitStateGivesAnError()
    {
        ProvidersLocator.Install();
        var path = WriteWorkbook(new[] { 0d, 0, 0, 0 }, new[] { -2d, 0, 0, 0 }, new[] { -4d, 0, 0, 0 });
        try
        {
            XSSFWorkbook workbook;
            using (var stream = File.OpenRead(path)) workbook = new XSSFWorkbook(stream);
            // The three data rows occupy rows 2 to 4, so row 5 puts the text directly under the
            // table. The workbook is reread and rewritten to add it.
            workbook.GetSheetAt(0).CreateRow(5).CreateCell(0).SetCellValue("Total");
            using (var stream = File.Create(path)) workbook.Write(stream);
            var provider = PhasageInfosProvider.GetProvider(Source(path, EnumLimitState.Sls));
            var phase = Assert.Single(provider.ExtractPhases(ServiceLocator.Current.GetInstance<IPhasage>(), out _));

            // The rejection shows as an empty list, a non-empty message and a limit state of None.
            // The circular reader is checked for the same result.
            Assert.Empty(provider.GetResults(phase, Length.FromMeters(1), out var error, out var limitState));
            Assert.False(string.IsNullOrEmpty(error));
            Assert.Equal(EnumLimitState.None, limitState);
            Assert.Empty(provider.GetCircularResults(phase, Length.FromMeters(1), Length.FromMeters(1), out error, out limitState));
            Assert.False(string.IsNullOrEmpty(error));
            Assert.Equal(EnumLimitState.None, limitState);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
