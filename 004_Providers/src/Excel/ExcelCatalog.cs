using System;
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;
using Providers.Shared;

namespace Providers.Excel
{
    /// <summary>
    /// Reads one sheet of the catalogue workbook that ships beside the program. The first row of
    /// each sheet holds the column titles; reading stops at the first row without a name.
    /// </summary>
    internal static class ExcelCatalog
    {
        internal static string FilePath => Path.Combine(AppContext.BaseDirectory, Configuration.ExcelFileName);

        internal static List<T> ReadSheet<T>(int sheetIndex, Func<IRow, T> readRow)
        {
            var items = new List<T>();
            using var file = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            var workbook = WorkbookFactory.Create(file);
            var sheet = workbook.GetSheetAt(sheetIndex);
            for (var i = 1; i <= sheet.LastRowNum; i++)
            {
                var row = sheet.GetRow(i);
                if (row == null || string.IsNullOrWhiteSpace(row.GetCell(0)?.ToString()))
                {
                    break;
                }
                items.Add(readRow(row));
            }
            return items;
        }

        internal static string Text(IRow row, int column)
        {
            return row.GetCell(column)?.ToString().Trim() ?? "";
        }

        internal static double Number(IRow row, int column)
        {
            var cell = row.GetCell(column);
            return cell == null ? 0 : cell.CellType == CellType.Numeric ? cell.NumericCellValue
                : double.Parse(cell.ToString(), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
