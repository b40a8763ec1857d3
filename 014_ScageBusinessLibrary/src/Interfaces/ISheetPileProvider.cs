/*
 * Catalog of sheet pile series, sections and steel grades. It lists series, filters and sorts
 * sections by series with or without a steel grade, resolves grades by unit system or name, and
 * looks sections up by name.
 */
using ScageBusinessLibrary.SheetPile;

namespace ScageBusinessLibrary.Interfaces;

public interface ISheetPileProvider
{
    List<DataBaseSerieType> GetSheetPileTypes();
    List<DataBaseSerieType> GetAzSheetPileTypes();
    /// <summary>
    /// Each filter entry pairs a filter type with a numeric threshold, and several entries can be
    /// combined in one list.
    /// </summary>
    List<ISheetSection> GetSheetPiles( DataBaseSerieType sheetPileType, List<Tuple<SheetPileFilterType, double>> filter, SheetPileSortType sortType);
    List<ISheetSection> GetSheetPiles( DataBaseSerieType family, ISteelGrade steelGrade, List<Tuple<SheetPileFilterType, double>> filter, SheetPileSortType sortType);

    List<ISteelGrade> GetSteelGrades(ISheetSection sheetPile, SheetPile.UnitSystem unitSystem);
    List<ISteelGrade> GetSteelGrades(SheetPile.UnitSystem unitSystem);
    ISteelGrade GetSteelGrade(string name, SheetPile.UnitSystem unitSystem);
    ISheetSection GetSheetPile(string name);
    
    /// <summary>
    /// The explicit public modifier is legal on interface members and changes nothing, since they
    /// are public by default.
    /// </summary>
    public Tuple<ISheetSection, ISheetSection> GetCorrodedSheetPiles(ISheetSection pile, double corrosion);
    List<SheetPileTempResult> GetAllSheetPilesForAllSteelGrade(DataBaseSerieType serie, SheetPile.UnitSystem unitSystem);
    List<Tuple<int, string>> GetSteelGradeStatus();
}
