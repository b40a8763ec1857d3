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
    /// Stirrup foldings from the catalogue workbook's stirrup sheet: name, additional length and mandrel
    /// in millimeters. An unknown name gives the first folding of the sheet.
    /// </summary>
    public class ExcelStirrupFoldingProvider : IStirrupFoldingProvider
    {
        private readonly List<IStirrupFolding> _foldings;

        public ExcelStirrupFoldingProvider()
        {
            _foldings = ExcelCatalog.ReadSheet<IStirrupFolding>(Configuration.ExcelStirrupPageIndex, row => new StirrupFolding(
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

        public IStirrupFolding GetFoldingByName(string name)
        {
            return _foldings.FirstOrDefault(f => f.Name == name) ?? _foldings.FirstOrDefault();
        }
    }
}
