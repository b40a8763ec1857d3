using System.Collections.Generic;
using System.Linq;
using Providers.Shared;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace Providers.Excel
{
    /// <summary>
    /// Ring foldings from the catalogue workbook's ring sheet: name, additional length and mandrel
    /// in millimeters. An unknown name gives the first folding of the sheet.
    /// </summary>
    public class ExcelRingFoldingProvider : IRingFoldingProvider
    {
        private readonly List<IRingFolding> _foldings;

        public ExcelRingFoldingProvider()
        {
            _foldings = ExcelCatalog.ReadSheet<IRingFolding>(Configuration.ExcelRingPageIndex, row => new RingFolding(
                ExcelCatalog.Text(row, 0),
                Length.FromMillimeters(ExcelCatalog.Number(row, 1)),
                Length.FromMillimeters(ExcelCatalog.Number(row, 2))));
        }

        public IRingFolding GetFirstFolding()
        {
            return _foldings.FirstOrDefault();
        }

        public List<string> GetFoldings()
        {
            return _foldings.Select(f => f.Name).ToList();
        }

        public IRingFolding GetFoldingByName(string name)
        {
            return _foldings.FirstOrDefault(f => f.Name == name) ?? _foldings.FirstOrDefault();
        }
    }
}
