using System.Collections.Generic;
using System.Linq;
using Providers.Module2;
using Providers.Shared;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace Providers.Excel
{
    /// <summary>
    /// CrossTie foldings from the catalogue workbook's cross tie sheet: name, additional length and mandrel
    /// in millimeters. An unknown name gives the first folding of the sheet.
    /// </summary>
    public class ExcelCrossTieFoldingProvider : ICrossTieFoldingProvider
    {
        private readonly List<ICrossTieFolding> _foldings;

        public ExcelCrossTieFoldingProvider()
        {
            _foldings = ExcelCatalog.ReadSheet<ICrossTieFolding>(Configuration.ExcelCrossTiePageIndex, row => new CrossTieFolding(
                ExcelCatalog.Text(row, 0),
                Length.FromMillimeters(ExcelCatalog.Number(row, 1)),
                Length.FromMillimeters(ExcelCatalog.Number(row, 2))));
        }

        public List<string> GetFoldings()
        {
            return _foldings.Select(f => f.Name).ToList();
        }

        public List<string> GetFoldings(IBarType bar)
        {
            return _foldings.Where(f => bar.IsFoldingCompatible(f)).Select(f => f.Name).ToList();
        }

        public ICrossTieFolding GetFoldingByName(string name)
        {
            return _foldings.FirstOrDefault(f => f.Name == name) ?? _foldings.FirstOrDefault();
        }
    }
}
