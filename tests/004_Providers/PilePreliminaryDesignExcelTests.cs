/*
 * Builds an xlsx workbook with NPOI holding a Torsors sheet and imports it through
 * ExcelPreliminaryDesignTorsorProvider. The first test checks pile names, combinations,
 * situations, forces and progress reports, then exports a list of pile results through
 * ExcelPreliminaryDesignSynthesisTableProvider to a semicolon-separated file and checks its text
 * line by line. WriteTorsors is the shared fixture, and each test deletes the temporary file it
 * wrote in a finally block. The second test writes a sheet in kips and reads it through the
 * ULS-only import, checking that the values read back keep the sheet's numbers in the imperial
 * system.
 */
using System.Globalization;
using NPOI.XSSF.UserModel;
using Providers.DataFormater;
using Providers.Excel;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Tests.Providers;

/// <summary>
/// Pile torsors read from the "Torsors" sheet of a workbook, as the pile preliminary
/// design tab imports them, and the synthesis table written as the result tab exports it.
/// </summary>
public class PilePreliminaryDesignExcelTests
{
    /// <summary>
    /// Collects every value the import reports, in the order reported, so the test can check the
    /// final one.
    /// </summary>
    private sealed class Recorder : IProgress<double>
    {
        public List<double> Values { get; } = new();
        public void Report(double value) => Values.Add(value);
    }

    /// <summary>
    /// Writes a throwaway workbook: a Notes sheet comes before Torsors, so Torsors is not the first
    /// sheet. Column D of the first two rows holds the quantity name and the force unit, and row i
    /// of the arguments becomes sheet row i + 2.
    /// </summary>
    private static string WriteTorsors(string forceUnit, params object[][] rows)
    {
        var workbook = new XSSFWorkbook();
        workbook.CreateSheet("Notes");
        var sheet = workbook.CreateSheet("Torsors");
        sheet.CreateRow(0).CreateCell(3).SetCellValue("N");
        sheet.CreateRow(1).CreateCell(3).SetCellValue(forceUnit);
        for (var i = 0; i < rows.Length; i++)
        {
            var row = sheet.CreateRow(i + 2);
            for (var j = 0; j < rows[i].Length; j++)
            {
                // Strings become text cells and anything else a numeric cell, so the 7 of the
                // first test is stored as a number, not as text.
                if (rows[i][j] is string text) row.CreateCell(j).SetCellValue(text);
                else row.CreateCell(j).SetCellValue(Convert.ToDouble(rows[i][j]));
            }
        }
        // The dashless Guid keeps file names apart between tests and runs; the caller deletes the
        // file.
        var path = Path.Combine(Path.GetTempPath(), $"h004_{Guid.NewGuid():N}.xlsx");
        using (var stream = File.Create(path))
            workbook.Write(stream);
        return path;
    }

    [Fact]
    public void TorsorSheetIsImported_AndSynthesisIsExported()
    {
        // Pile, combination (1 SLS, 2 ULS), situation (3 accidental, 4 quasi-permanent), N, Mx, My, Vx, Vy.
        var path = WriteTorsors("kN", new object[] { "P1", 2, 3, 1500, -120, 80, 40, 0 },
            new object[] { 7, 1, 4, 900, 0, 60, 0, 0 });
        var progress = new Recorder();
        try
        {
            // ImportTorsors reads SLS and ULS rows together: the second column picks the
            // combination and the third the situation, so (2, 3) gives ULS accidental and (1, 4)
            // gives SLS, which the library calls Permanent.
            var torsors = new ExcelPreliminaryDesignTorsorProvider().ImportTorsors(path, out var error, progress);

            Assert.Equal("", error);
            Assert.Equal(2, torsors.Count);
            // The numeric pile cell 7 comes back as the text "7".
            Assert.Equal(("P1", EnumSlsUls.Uls, EnumUlsSituation.Accidental), (torsors[0].PileName, torsors[0].Combination, torsors[0].UlsSituation));
            Assert.Equal(("7", EnumSlsUls.Sls, EnumSlsSituation.Permanent), (torsors[1].PileName, torsors[1].Combination, torsors[1].SlsSituation));
            var t = torsors[0].CircularTorsor;
            Assert.Equal(1500, t.N.Kilonewtons, 9);
            // A negative Mx of -120 goes to MxNeg and leaves MxPos at zero.
            Assert.Equal((-120d, 0d), (t.MxNeg.KilonewtonMeters, t.MxPos.KilonewtonMeters));
            Assert.Equal(80, t.MyPos.KilonewtonMeters, 9);
            Assert.Equal(40, t.Vx.Kilonewtons, 9);
            // The last progress report is 1, once every row has been read.
            Assert.Equal(1, progress.Values.Last());
        }
        finally
        {
            File.Delete(path);
        }

        // Three entries, one of them null, give four lines in the file: a header, a unit line and
        // one line for each of the two non-null piles, so the null entry writes nothing.
        var results = new List<ICircularPreliminaryDesignPileAnalysisResults>
        {
            new CircularPreliminaryDesignPileAnalysisResults { PileName = "P1", IsThereASolution = true, MinimumDiameter = Length.FromMeters(1.2),
                LongitudinalMinimumSteelSection = Area.FromSquareCentimeters(45.24), LongitudinalMinimumSteelRatio = 0.0125, TransversalSteelSection = Area.FromSquareCentimeters(5.65) },
            null,
            new CircularPreliminaryDesignPileAnalysisResults { PileName = "P2" },
        };
        var csv = Path.Combine(Path.GetTempPath(), $"h004_{Guid.NewGuid():N}.csv");
        var culture = CultureInfo.CurrentCulture;
        try
        {
            // The expected lines use dots as decimal separators, so the export runs under the
            // invariant culture; the finally block puts the former culture back even if an
            // assertion fails.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            new ExcelPreliminaryDesignSynthesisTableProvider().Export(csv, results, EnumUnitSystem.Metric);

            var lines = File.ReadAllLines(csv);
            Assert.Equal(4, lines.Length);
            Assert.Equal(5, lines[0].Split(';').Length);
            Assert.Equal(";m;cm^2;%;cm^2/m", lines[1]);
            // Worked values: 1.2 m is written as 1.20, 45.24 cm² is rounded to 45.2, the ratio
            // 0.0125 becomes the percentage 1.25, and 5.65 stays 5.65.
            Assert.Equal("P1;1.20;45.2;1.25;5.65", lines[2]);
            // P2 sets only its name, and each of its four value columns is written as a dash.
            Assert.Equal("P2;-;-;-;-", lines[3]);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            File.Delete(csv);
        }
    }

    /// <summary>
    /// A sheet marked "kp" holds kips and kip-feet, the units the program shows in its imperial
    /// system: the forces read back show the numbers of the sheet.
    /// </summary>
    [Fact]
    public void KipSheet_ForcesAreKips()
    {
        // ULS layout: situation (1 transient), N, Mx, My.
        var path = WriteTorsors("kp", new object[] { 1, 250, 30, -45 });
        try
        {
            // ImportTorsorsUls reads a ULS-only layout whose first column is the situation, so the
            // row gives one torsor with 1 read as Transient and then N, Mx and My.
            var t = Assert.Single(new ExcelPreliminaryDesignTorsorProvider().ImportTorsorsUls(path, out _));

            Assert.Equal(EnumUlsSituation.Transient, t.UlsSituation);
            // Formatting N in the imperial system gives back the sheet's 250, which shows the kp
            // unit was read as kips.
            Assert.Equal(250, new KiloNewtonForceDataFormater { Value = t.CircularTorsor.N }.GetDouble(EnumUnitSystem.Imperial), 9);
            // The negative My of -45 lands on MyNeg and reads back as -45 kip-feet.
            Assert.Equal(-45, t.CircularTorsor.MyNeg.KilopoundForceFeet, 9);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
