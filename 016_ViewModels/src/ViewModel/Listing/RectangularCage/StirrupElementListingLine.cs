/*
 * Formats one listing row for a group of identical stirrups of a rectangular cage. The caller
 * supplies the count as the summed transversal levels of matching stirrups. Length is the total
 * needed bar length of one stirrup, and the totals multiply it and the stirrup's mass by the
 * count. Only the axial height appears under dimensions, and the mandrel is empty when the stirrup
 * has no folding.
 */
using System.Collections.ObjectModel;
using Providers.DataFormater;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.RectangularCage;

/// <summary>
/// ViewModel pour les etriers de cage rectangulaire.
/// </summary>
public class StirrupElementListingLine : IElementListingLine
{
    private readonly IStirrup _stirrup;
    private readonly int _count;
    private readonly EnumUnitSystem _unitSystem;

    /// <summary>
    /// Initialise une nouvelle instance de StirrupElementListingLine
    /// </summary>
    public StirrupElementListingLine(IStirrup stirrup, int count, string number, EnumUnitSystem unitSystem)
    {
        Number = number;
        _unitSystem = unitSystem;
        _stirrup = stirrup;
        _count = count;
    }

    public string Number { get; }
    public string Type => _stirrup.BarType?.Type ?? "–";

    public string Name => _stirrup.BarType?.Name ?? "–";

    public string ElementType => LocalizationProvider.Get("Stirrup");

    /// <summary>
    /// Like Type and Name, a stirrup with no bar type shows a dash.
    /// </summary>
    public string Diameter => _stirrup.BarType?.NominalDiameter.Formater(EnumDataFormat.MilimeterLength).Get(_unitSystem) ?? "–";

    public string Amount => $"{_count}";

    public string Length => _stirrup.GetTotalNeededBarLength().Formater(EnumDataFormat.MeterLength).Get(_unitSystem);

    public ObservableCollection<string> Dimensions => new() {
        LocalizationProvider.Get("Height") + " = " + _stirrup.GetAxialHeight().Formater(EnumDataFormat.MeterLength).Get(_unitSystem),
    };

    public string Mandrel => _stirrup.Folding?.Mandrel.Formater(EnumDataFormat.MilimeterLength).Get(_unitSystem) ?? "";

    /// <summary>
    /// For example, 1.6 m per stirrup and a count of 20 give 32 m.
    /// </summary>
    public string TotalLength => (_stirrup.GetTotalNeededBarLength() * _count).Formater(EnumDataFormat.MeterLength).Get(_unitSystem);

    /// <summary>
    /// The mass of one stirrup times the count, shown with at most one decimal.
    /// </summary>
    public string TotalMass => (_stirrup.GetMass() * _count).Formater(EnumDataFormat.KilogramMass).Get(_unitSystem, "{0:0.#}");
}
