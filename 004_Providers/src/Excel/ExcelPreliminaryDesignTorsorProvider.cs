/*
 * Reads pile load torsors from the worksheet named "Torsors" in an Excel workbook opened with
 * NPOI, and builds one CircularTorsorPreliminaryDesign per data row. The three import methods
 * follow the same steps. Each opens the file, finds the sheet and scans at most the first 15 rows
 * for the first data row. It then picks the unit system from row 1 and reads rows until column 0
 * has no cell, calling ReportProgress after each row. They differ only in column layout:
 * ImportTorsors reads name, combination, situation, N, Mx, My, Vx and Vy, while the ULS and SLS
 * imports read situation, N, Mx and My. If no sheet or no data row is found, the method returns an
 * empty list and a localized error; otherwise error is an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using NPOI.SS.UserModel;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using SydeNo.Localisation;
using ScageBusinessLibrary.Shared;
using SydeNo.ModelUtils;

namespace Providers.Excel;

public class ExcelPreliminaryDesignTorsorProvider : IExcelPreliminaryDesignTorsorProvider
{
    /// <summary>
    /// Sheet lookup compares names with ==, so the match is exact and case-sensitive; a sheet named
    /// "torsors" is not found.
    /// </summary>
    private const string TorsorSheetName = "Torsors";

    /// <summary>
    /// Turns the row position into a fraction of the rows from firstRow through lastRow. It reports
    /// only when the whole percentage changes, so a large sheet produces at most about 101 reports.
    /// lastReportedPercent belongs to the caller and starts at -1, so the first call always
    /// reports.
    /// </summary>
    private static void ReportProgress(IProgress<double>? progress, int firstRow, int currentRow, int lastRow,
        ref int lastReportedPercent)
    {
        if (progress is null)
            return;
        // Example: firstRow 5 and lastRow 104 give a total of 100; after the first row is read,
        // currentRow is 6, so the ratio is 0.01 and the percent is 1.
        var total = lastRow - firstRow + 1;
        if (total <= 0)
            return;
        // Math.Min keeps the reported fraction at or below 1.
        var ratio = Math.Min(1.0, (currentRow - firstRow) / (double)total);
        // The cast truncates, so a ratio of 0.999 counts as 99 percent and is reported again once
        // it reaches 1.0.
        var percent = (int)(ratio * 100);
        if (percent == lastReportedPercent)
            return;
        lastReportedPercent = percent;
        progress.Report(ratio);
    }

    #region CIRCULAR

    /// <summary>
    /// Reads the full layout: column 0 pile name, 1 combination code, 2 situation code, 3 N, 4 Mx,
    /// 5 My, 6 Vx and 7 Vy.
    /// </summary>
    public List<ICircularTorsorPreliminaryDesign> ImportTorsors(string fileName, out string? error,
        IProgress<double>? progress = null)
    {
        var torsors = new List<ICircularTorsorPreliminaryDesign>();

        // FileShare.ReadWrite lets the workbook be read while another process still has it open
        // for writing.
        using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            // WorkbookFactory.Create detects the workbook format from the stream content instead
            // of from the file extension.
            var wb = WorkbookFactory.Create(file);
            if (wb.NumberOfSheets == 0)
            {
                error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                return new List<ICircularTorsorPreliminaryDesign>();
            }

            ISheet aSheet = null;
            // The aSheet == null test in the loop condition stops the search at the first sheet
            // with the expected name.
            for (int i = 0; aSheet == null && i < wb.NumberOfSheets; i++)
            {
                if (wb.GetSheetName(i) == TorsorSheetName)
                    aSheet = wb.GetSheetAt(i);
            }

            if (aSheet == null)
            {
                error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                return new List<ICircularTorsorPreliminaryDesign>();
            }

            // The scan below takes the first row among rows 0 to 14 whose column 3 text passes the
            // string TryParse extension as the first data row. For example, with titles in rows 0
            // to 3 and values from row 4 on, currentRow ends at 4. Reaching row 15 without such a
            // row aborts with the error.
            int currentRow = 0;

            // Boucle pour trouver la première ligne de résultat
            while (aSheet.GetRow(currentRow)?.GetCell(3) == null ||
                   !aSheet.GetRow(currentRow).GetCell(3).ToString().TryParse(out _))
            {
                currentRow++;
                if (currentRow >= 15)
                {
                    error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                    return new List<ICircularTorsorPreliminaryDesign>();
                }
            }

            // Row 1, column 3 holds the unit label. Only the text "kp", in any letter case,
            // selects Imperial; any other text means Metric. This read expects row 1 to have a
            // cell in column 3.
            var unitSystem = aSheet.GetRow(1).GetCell(3).ToString().ToLower() == "kp"
                ? EnumUnitSystem.Imperial
                : EnumUnitSystem.Metric;

            // firstRow fixes the start of the range that progress is measured against.
            int firstRow = currentRow;
            int lastReportedPercent = -1;

            // The data block ends at the first row that is missing or has no cell in column 0, so
            // rows after such a gap are not read.
            while (aSheet.GetRow(currentRow)?.GetCell(0) != null)
            {
                var torsor = new CircularTorsorPreliminaryDesign();
                var row = aSheet.GetRow(currentRow);

                if (row?.GetCell(0) != null)
                {
                    try
                    {
                        // String cells are taken as they are, and numeric and boolean cells go
                        // through ToString, so a numeric 12 becomes "12". Any other cell type, or
                        // a read that throws, gives "-".
                        switch (row.GetCell(0).CellType)
                        {
                            case CellType.String:
                                torsor.PileName = row.GetCell(0).StringCellValue;
                                break;
                            case CellType.Numeric:
                                torsor.PileName = row.GetCell(0).NumericCellValue.ToString();
                                break;
                            case CellType.Boolean:
                                torsor.PileName = row.GetCell(0).BooleanCellValue.ToString();
                                break;
                            default:
                                torsor.PileName = "-";
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        torsor.PileName = "-";
                    }
                }

                if (row?.GetCell(1) != null)
                {
                    try
                    {
                        // Code 1 means Sls and code 2 means Uls. Any other number, or a cell whose
                        // numeric read throws, leaves Combination as constructed.
                        var combination = row.GetCell(1).NumericCellValue;
                        switch (combination)
                        {
                            case 1:
                                torsor.Combination = EnumSlsUls.Sls;
                                break;
                            case 2:
                                torsor.Combination = EnumSlsUls.Uls;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (row?.GetCell(2) != null)
                {
                    try
                    {
                        // One column holds both families of situation. Codes 1 to 3 set
                        // UlsSituation (Transient, Seismic, Accidental), and codes 4 and 5 set
                        // SlsSituation (Permanent, Frequent). Other values change neither.
                        var situation = row.GetCell(2).NumericCellValue;
                        switch (situation)
                        {
                            case 1:
                                torsor.UlsSituation = EnumUlsSituation.Transient;
                                break;
                            case 2:
                                torsor.UlsSituation = EnumUlsSituation.Seismic;
                                break;
                            case 3:
                                torsor.UlsSituation = EnumUlsSituation.Accidental;
                                break;
                            case 4:
                                torsor.SlsSituation = EnumSlsSituation.Permanent;
                                break;
                            case 5:
                                torsor.SlsSituation = EnumSlsSituation.Frequent;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (row?.GetCell(3) != null)
                {
                    try
                    {
                        var n = row.GetCell(3).NumericCellValue;
                        // Forces are read as kN in SI and as kips otherwise. A non-numeric
                        // cell gives zero.
                        torsor.CircularTorsor.N = unitSystem == EnumUnitSystem.Metric
                            ? Force.FromKilonewtons(n)
                            : Force.FromKilopoundsForce(n);
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.N = Force.Zero;
                    }
                }

                if (row?.GetCell(4) != null)
                {
                    try
                    {
                        // The signed moment goes into exactly one of MxNeg or MxPos, and the other
                        // is set to zero. The value keeps its sign, so -120 in Metric gives MxNeg
                        // = -120 kN·m and MxPos = 0, while a value of zero clears both.
                        var mx = row.GetCell(4).NumericCellValue;
                        if (mx < 0)
                        {
                            // In the non-SI system, moments go through kilopound-force-feet while
                            // forces go through kips.
                            torsor.CircularTorsor.MxNeg = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(mx)
                                : Torque.FromKilopoundForceFeet(mx);
                            torsor.CircularTorsor.MxPos = Torque.Zero;
                        }
                        else if (mx > 0)
                        {
                            torsor.CircularTorsor.MxPos = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(mx)
                                : Torque.FromKilopoundForceFeet(mx);
                            torsor.CircularTorsor.MxNeg = Torque.Zero;
                        }
                        else
                        {
                            torsor.CircularTorsor.MxPos = Torque.Zero;
                            torsor.CircularTorsor.MxNeg = Torque.Zero;
                        }
                    }
                    catch (Exception)
                    {
                        // If the read throws, both sides of Mx are cleared, so no stale value from
                        // the constructor remains.
                        torsor.CircularTorsor.MxPos = Torque.Zero;
                        torsor.CircularTorsor.MxNeg = Torque.Zero;
                    }
                }

                if (row?.GetCell(5) != null)
                {
                    try
                    {
                        // My is split by sign into MyNeg or MyPos in the same way as Mx.
                        var my = row.GetCell(5).NumericCellValue;
                        if (my < 0)
                        {
                            torsor.CircularTorsor.MyNeg = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(my)
                                : Torque.FromKilopoundForceFeet(my);
                            torsor.CircularTorsor.MyPos = Torque.Zero;
                        }
                        else if (my > 0)
                        {
                            torsor.CircularTorsor.MyPos = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(my)
                                : Torque.FromKilopoundForceFeet(my);
                            torsor.CircularTorsor.MyNeg = Torque.Zero;
                        }
                        else
                        {
                            torsor.CircularTorsor.MyPos = Torque.Zero;
                            torsor.CircularTorsor.MyNeg = Torque.Zero;
                        }
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.MyPos = Torque.Zero;
                        torsor.CircularTorsor.MyNeg = Torque.Zero;
                    }
                }

                if (row?.GetCell(6) != null)
                {
                    try
                    {
                        // Shear Vx uses the same force rule as N: kilonewtons in Metric, kips
                        // otherwise.
                        var vx = row.GetCell(6).NumericCellValue;
                        torsor.CircularTorsor.Vx = unitSystem == EnumUnitSystem.Metric
                            ? Force.FromKilonewtons(vx)
                            : Force.FromKilopoundsForce(vx);
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.Vx = Force.Zero;
                    }
                }

                if (row?.GetCell(7) != null)
                {
                    try
                    {
                        // Vy follows the same conversion, and a read that throws sets it to zero.
                        var vy = row.GetCell(7).NumericCellValue;
                        torsor.CircularTorsor.Vy = unitSystem == EnumUnitSystem.Metric
                            ? Force.FromKilonewtons(vy)
                            : Force.FromKilopoundsForce(vy);
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.Vy = Force.Zero;
                    }
                }

                // Every row that is read yields one torsor, even when all of its cells failed to
                // read.
                torsors.Add(torsor);
                currentRow++;
                // The sheet's LastRowNum marks the end of the progress range.
                ReportProgress(progress, firstRow, currentRow, aSheet.LastRowNum, ref lastReportedPercent);
            }

            // An empty string tells the caller that the sheet and its first data row were found.
            error = "";
        }

        return torsors;
    }

    /// <summary>
    /// Import Uls forces from an Excel file into preliminary design torsors
    /// </summary>
    /// <param name="fileName">Excel file path</param>
    /// <param name="error">Reference to back an error description into</param>
    /// <returns>Torsors from file</returns>
    public List<ICircularTorsorPreliminaryDesign> ImportTorsorsUls(string fileName, out string? error,
        IProgress<double>? progress = null)
    {
        // Reads the ULS layout, which has no pile name: column 0 situation code, 1 N, 2 Mx, 3 My.
        // Combination and shear are not read, so they stay as constructed. The header scan still
        // tests column 3, which in this layout is My.
        var torsors = new List<ICircularTorsorPreliminaryDesign>();

        using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            var wb = WorkbookFactory.Create(file);
            if (wb.NumberOfSheets == 0)
            {
                error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                return new List<ICircularTorsorPreliminaryDesign>();
            }

            ISheet aSheet = null;
            for (int i = 0; aSheet == null && i < wb.NumberOfSheets; i++)
            {
                if (wb.GetSheetName(i) == TorsorSheetName)
                    aSheet = wb.GetSheetAt(i);
            }

            if (aSheet == null)
            {
                error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                return new List<ICircularTorsorPreliminaryDesign>();
            }

            int currentRow = 0;

            // Boucle pour trouver la première ligne de résultat
            while (aSheet.GetRow(currentRow)?.GetCell(3) == null ||
                   !aSheet.GetRow(currentRow).GetCell(3).ToString().TryParse(out _))
            {
                currentRow++;
                if (currentRow >= 15)
                {
                    error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                    return new List<ICircularTorsorPreliminaryDesign>();
                }
            }

            var unitSystem = aSheet.GetRow(1).GetCell(3).ToString().ToLower() == "kp"
                ? EnumUnitSystem.Imperial
                : EnumUnitSystem.Metric;

            int firstRow = currentRow;
            int lastReportedPercent = -1;

            // Column 0 holds the situation code here, so the first row without a cell in that
            // column ends the import.
            while (aSheet.GetRow(currentRow)?.GetCell(0) != null)
            {
                var torsor = new CircularTorsorPreliminaryDesign();
                var row = aSheet.GetRow(currentRow);

                if (row?.GetCell(0) != null)
                {
                    try
                    {
                        // Despite the variable name, this value is the ULS situation code: 1
                        // Transient, 2 Seismic, 3 Accidental. Any other value leaves UlsSituation
                        // unchanged.
                        var combination = row.GetCell(0).NumericCellValue;
                        switch (combination)
                        {
                            case 1:
                                torsor.UlsSituation = EnumUlsSituation.Transient;
                                break;
                            case 2:
                                torsor.UlsSituation = EnumUlsSituation.Seismic;
                                break;
                            case 3:
                                torsor.UlsSituation = EnumUlsSituation.Accidental;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (row?.GetCell(1) != null)
                {
                    try
                    {
                        var n = row.GetCell(1).NumericCellValue;
                        // N is read in kilonewtons for Metric and in kips otherwise, and a read
                        // that throws sets it to zero.
                        torsor.CircularTorsor.N = unitSystem == EnumUnitSystem.Metric
                            ? Force.FromKilonewtons(n)
                            : Force.FromKilopoundsForce(n);
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.N = Force.Zero;
                    }
                }

                if (row?.GetCell(2) != null)
                {
                    try
                    {
                        // Mx is split by sign into MxNeg or MxPos, with the other side set to
                        // zero, as in ImportTorsors.
                        var mx = row.GetCell(2).NumericCellValue;
                        if (mx < 0)
                        {
                            torsor.CircularTorsor.MxNeg = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(mx)
                                : Torque.FromKilopoundForceFeet(mx);
                            torsor.CircularTorsor.MxPos = Torque.Zero;
                        }
                        else if (mx > 0)
                        {
                            torsor.CircularTorsor.MxPos = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(mx)
                                : Torque.FromKilopoundForceFeet(mx);
                            torsor.CircularTorsor.MxNeg = Torque.Zero;
                        }
                        else
                        {
                            torsor.CircularTorsor.MxPos = Torque.Zero;
                            torsor.CircularTorsor.MxNeg = Torque.Zero;
                        }
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.MxPos = Torque.Zero;
                        torsor.CircularTorsor.MxNeg = Torque.Zero;
                    }
                }

                if (row?.GetCell(3) != null)
                {
                    try
                    {
                        // My is split by sign in the same way; zero, or a read that throws, clears
                        // both sides.
                        var my = row.GetCell(3).NumericCellValue;
                        if (my < 0)
                        {
                            torsor.CircularTorsor.MyNeg = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(my)
                                : Torque.FromKilopoundForceFeet(my);
                            torsor.CircularTorsor.MyPos = Torque.Zero;
                        }
                        else if (my > 0)
                        {
                            torsor.CircularTorsor.MyPos = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(my)
                                : Torque.FromKilopoundForceFeet(my);
                            torsor.CircularTorsor.MyNeg = Torque.Zero;
                        }
                        else
                        {
                            torsor.CircularTorsor.MyPos = Torque.Zero;
                            torsor.CircularTorsor.MyNeg = Torque.Zero;
                        }
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.MyPos = Torque.Zero;
                        torsor.CircularTorsor.MyNeg = Torque.Zero;
                    }
                }

                torsors.Add(torsor);
                currentRow++;
                // Progress is reported against the same firstRow-to-LastRowNum range as in the
                // other imports.
                ReportProgress(progress, firstRow, currentRow, aSheet.LastRowNum, ref lastReportedPercent);
            }

            error = "";
        }

        return torsors;
    }

    /// <summary>
    /// Import SLs forces from an Excel file into preliminary design torsors
    /// </summary>
    /// <param name="fileName">Excel file path</param>
    /// <param name="error">Reference to back an error description into</param>
    /// <returns>Torsors from file</returns>
    public List<ICircularTorsorPreliminaryDesign> ImportTorsorsSls(string fileName, out string? error,
        IProgress<double>? progress = null)
    {
        // Reads the SLS layout: column 0 situation code, 1 N, 2 Mx, 3 My. The sheet search, header
        // scan and unit rule are the same as in the other imports.
        var torsors = new List<ICircularTorsorPreliminaryDesign>();

        using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            var wb = WorkbookFactory.Create(file);
            if (wb.NumberOfSheets == 0)
            {
                error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                return new List<ICircularTorsorPreliminaryDesign>();
            }

            ISheet aSheet = null;
            for (int i = 0; aSheet == null && i < wb.NumberOfSheets; i++)
            {
                if (wb.GetSheetName(i) == TorsorSheetName)
                    aSheet = wb.GetSheetAt(i);
            }

            if (aSheet == null)
            {
                error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                return new List<ICircularTorsorPreliminaryDesign>();
            }

            int currentRow = 0;

            // Boucle pour trouver la première ligne de résultat
            while (aSheet.GetRow(currentRow)?.GetCell(3) == null ||
                   !aSheet.GetRow(currentRow).GetCell(3).ToString().TryParse(out _))
            {
                currentRow++;
                if (currentRow >= 15)
                {
                    error = LocalizationProvider.Get("ProblemReadingExcelTorsorFile");
                    return new List<ICircularTorsorPreliminaryDesign>();
                }
            }

            var unitSystem = aSheet.GetRow(1).GetCell(3).ToString().ToLower() == "kp"
                ? EnumUnitSystem.Imperial
                : EnumUnitSystem.Metric;

            int firstRow = currentRow;
            int lastReportedPercent = -1;

            // The first row without a cell in column 0, which is the situation code in this
            // layout, ends the import.
            while (aSheet.GetRow(currentRow)?.GetCell(0) != null)
            {
                var torsor = new CircularTorsorPreliminaryDesign();
                var row = aSheet.GetRow(currentRow);

                if (row?.GetCell(0) != null)
                {
                    try
                    {
                        // Here the SLS codes are 3 for Permanent and 4 for Frequent, unlike the 4
                        // and 5 read by ImportTorsors. Any other value leaves SlsSituation
                        // unchanged, and UlsSituation is never set.
                        var situation = row.GetCell(0).NumericCellValue;
                        switch (situation)
                        {
                            case 3:
                                torsor.SlsSituation = EnumSlsSituation.Permanent;
                                break;
                            case 4:
                                torsor.SlsSituation = EnumSlsSituation.Frequent;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (row?.GetCell(1) != null)
                {
                    try
                    {
                        var n = row.GetCell(1).NumericCellValue;
                        torsor.CircularTorsor.N = unitSystem == EnumUnitSystem.Metric
                            ? Force.FromKilonewtons(n)
                            : Force.FromKilopoundsForce(n);
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.N = Force.Zero;
                    }
                }

                if (row?.GetCell(2) != null)
                {
                    try
                    {
                        // Mx keeps its sign and fills only the matching side. For example, 50
                        // kip·ft in Imperial fills MxPos and zeroes MxNeg.
                        var mx = row.GetCell(2).NumericCellValue;
                        if (mx < 0)
                        {
                            torsor.CircularTorsor.MxNeg = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(mx)
                                : Torque.FromKilopoundForceFeet(mx);
                            torsor.CircularTorsor.MxPos = Torque.Zero;
                        }
                        else if (mx > 0)
                        {
                            torsor.CircularTorsor.MxPos = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(mx)
                                : Torque.FromKilopoundForceFeet(mx);
                            torsor.CircularTorsor.MxNeg = Torque.Zero;
                        }
                        else
                        {
                            torsor.CircularTorsor.MxPos = Torque.Zero;
                            torsor.CircularTorsor.MxNeg = Torque.Zero;
                        }
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.MxPos = Torque.Zero;
                        torsor.CircularTorsor.MxNeg = Torque.Zero;
                    }
                }

                if (row?.GetCell(3) != null)
                {
                    try
                    {
                        // My follows the same sign split, and a read that throws clears both
                        // sides.
                        var my = row.GetCell(3).NumericCellValue;
                        if (my < 0)
                        {
                            torsor.CircularTorsor.MyNeg = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(my)
                                : Torque.FromKilopoundForceFeet(my);
                            torsor.CircularTorsor.MyPos = Torque.Zero;
                        }
                        else if (my > 0)
                        {
                            torsor.CircularTorsor.MyPos = unitSystem == EnumUnitSystem.Metric
                                ? Torque.FromKilonewtonMeters(my)
                                : Torque.FromKilopoundForceFeet(my);
                            torsor.CircularTorsor.MyNeg = Torque.Zero;
                        }
                        else
                        {
                            torsor.CircularTorsor.MyPos = Torque.Zero;
                            torsor.CircularTorsor.MyNeg = Torque.Zero;
                        }
                    }
                    catch (Exception)
                    {
                        torsor.CircularTorsor.MyPos = Torque.Zero;
                        torsor.CircularTorsor.MyNeg = Torque.Zero;
                    }
                }

                torsors.Add(torsor);
                currentRow++;
                ReportProgress(progress, firstRow, currentRow, aSheet.LastRowNum, ref lastReportedPercent);
            }

            // Rows read so far are returned with an empty error, even if some of their values fell
            // back to defaults.
            error = "";
        }

        return torsors;
    }

    #endregion
}
