using System.Collections.Generic;
using System.Linq;
using Providers.Shared;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace Providers.Excel
{
    /// <summary>
    /// Bar types from the catalogue workbook's bar sheet: name, type, nominal and overall
    /// diameters and minimal mandrel in millimeters, nominal section in cm² and linear mass in
    /// kg/m. An unknown name gives the first bar type of the catalogue.
    /// </summary>
    public class ExcelBarTypeProvider : IBarTypeProvider
    {
        private readonly List<IBarType> _barTypes;

        public ExcelBarTypeProvider()
        {
            _barTypes = ExcelCatalog.ReadSheet<IBarType>(Configuration.ExcelBarPageIndex, row => new BarType(
                ExcelCatalog.Text(row, 0),
                ExcelCatalog.Text(row, 1),
                Length.FromMillimeters(ExcelCatalog.Number(row, 2)),
                Length.FromMillimeters(ExcelCatalog.Number(row, 3)),
                Length.FromMillimeters(ExcelCatalog.Number(row, 4)),
                Area.FromSquareCentimeters(ExcelCatalog.Number(row, 5)),
                Mass.FromKilograms(ExcelCatalog.Number(row, 6))));
        }

        public List<string> GetBarTypes()
        {
            return _barTypes.Select(b => b.Name).ToList();
        }

        public IBarType GetBarTypeByName(string name)
        {
            return _barTypes.FirstOrDefault(b => b.Name == name) ?? _barTypes.FirstOrDefault();
        }
    }
}
