/*
 * Formats one listing row for a group of identical cross ties of a rectangular cage. The caller
 * supplies the count, which it builds by summing transversal levels over matching ties. Totals
 * multiply one tie's needed bar length and mass by that count. Type and name fall back to a dash
 * when the tie or its bar type is absent, and the mandrel is empty when the tie has no folding.
 */
using System.Collections.ObjectModel;
using Providers.DataFormater;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.RectangularCage;

/// <summary>
/// ViewModel pour les epingles de cage rectangulaire.
/// </summary>
public class CrossTieElementListingLine : IElementListingLine
{
    private readonly ICrossTie _crossTies;
    private readonly int _count;
    private readonly EnumUnitSystem _unitSystem;

    /// <summary>
    /// Initialise une nouvelle instance de CrossTieElementListingLine
    /// </summary>
    public CrossTieElementListingLine(ICrossTie? crossTies, int count, string number, EnumUnitSystem unitSystem)
    {
        Number = number;
        _unitSystem = unitSystem;
        _crossTies = crossTies;
        _count = count;
    }

    public string Number { get; }
    public string Type => _crossTies?.BarType?.Type ?? "–";

    public string Name => _crossTies?.BarType?.Name ?? "–";

    public string ElementType => LocalizationProvider.Get("CrossTie");

    public string Diameter => _crossTies.BarType.NominalDiameter.Formater(EnumDataFormat.Six).Get(_unitSystem);

    public string Amount => $"{_count}";

    public string Length => _crossTies.GetTotalNeededBarLength().Formater(EnumDataFormat.TwoWithUnit).Get(_unitSystem);

    public ObservableCollection<string> Dimensions => new() {
        LocalizationProvider.Get("Height") + " = " + _crossTies.GetAxialHeight().Formater(EnumDataFormat.TwoWithUnit).Get(_unitSystem),
    };

    public string Mandrel => _crossTies.Folding?.Mandrel.Formater(EnumDataFormat.Six).Get(_unitSystem) ?? "";

    /// <summary>
    /// For example, 0.8 m of bar per tie and a count of 12 give 9.6 m.
    /// </summary>
    public string TotalLength => (_crossTies.GetTotalNeededBarLength() * _count).Formater(EnumDataFormat.TwoWithUnit).Get(_unitSystem);

    public string TotalMass => (_crossTies.GetMass() * _count).Formater(EnumDataFormat.MassWithUnit).Get(_unitSystem);
}
