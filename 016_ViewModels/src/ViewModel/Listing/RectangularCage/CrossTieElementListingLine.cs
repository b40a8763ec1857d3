/*
 * One listing row for a cross-tie that occurs count times. Per-piece figures come from the
 * cross-tie, totals multiply them by count, and every value is formatted on read in the given unit
 * system.
 */
using Providers.DataFormater;
using ScageBusinessLibrary.RectangularCage;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnitsNet;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.RectangularCage;

public class CrossTieElementListingLine(ICrossTie crossTie, int count, string number, EnumUnitSystem unitSystem) : IElementListingLine
{
    public string Number => number;
    /// <summary>
    /// A missing bar type shows an en dash for type, name and diameter.
    /// </summary>
    public string Type => crossTie.BarType?.Type??"–";
    public string Name => crossTie.BarType?.Name??"–";
    public string ElementType => LocalizationProvider.Get(nameof(Resources.Strings.CrossTie));
    public string Diameter => (crossTie.BarType == null ? null : DataFormatter.Formater(crossTie.BarType.NominalDiameter, EnumDataFormat.MilimeterLength).Get(unitSystem))??"–";
    public string Amount => count.ToString();
    public string Length => DataFormatter.Formater(crossTie.GetTotalNeededBarLength(), EnumDataFormat.MeterLength).Get(unitSystem);
    /// <summary>
    /// A new single-entry collection on each read, holding only the axial height.
    /// </summary>
    public ObservableCollection<string> Dimensions => new(new List<string>
    {
        $"{LocalizationProvider.Get(nameof(Resources.Strings.Height))} = {DataFormatter.Formater(crossTie.GetAxialHeight(), EnumDataFormat.MeterLength).Get(unitSystem)}",
    });
    /// <summary>
    /// With no folding, the mandrel shows empty rather than a dash.
    /// </summary>
    public string Mandrel => (crossTie.Folding == null ? null : DataFormatter.Formater(crossTie.Folding.Mandrel, EnumDataFormat.MilimeterLength).Get(unitSystem)) ?? "";
    public string TotalLength => DataFormatter.Formater(crossTie.GetTotalNeededBarLength() * count, EnumDataFormat.MeterLength).Get(unitSystem);
    /// <summary>
    /// Example: 0.8 kg per piece with count 12 gives 9.6 kg, shown with at most one decimal.
    /// </summary>
    public string TotalMass => DataFormatter.Formater(crossTie.GetMass() * count, EnumDataFormat.KilogramMass).Get(unitSystem, "{0:0.#}");
}
