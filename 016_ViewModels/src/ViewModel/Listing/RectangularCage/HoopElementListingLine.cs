/*
 * One listing row for a hoop that occurs count times. Figures per piece come from the hoop, the
 * Total properties scale them by count, and all text is formatted on each read in the given unit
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

public class HoopElementListingLine(IHoop hoop, int count, string number, EnumUnitSystem unitSystem) : IElementListingLine
{
    public string Number => number;
    public string Type => hoop.BarType?.Type ?? "–";
    public string Name => hoop.BarType?.Name ?? "–";
    public string ElementType => LocalizationProvider.Get(nameof(Resources.Strings.Hoop));
    /// <summary>
    /// The null check comes first so that NominalDiameter is never read from a missing bar type;
    /// that case shows an en dash.
    /// </summary>
    public string Diameter => (hoop.BarType == null ? null : DataFormatter.Formater(hoop.BarType.NominalDiameter, EnumDataFormat.MilimeterLength).Get(unitSystem))??"–";
    public string Amount => count.ToString();
    public string Length => DataFormatter.Formater(hoop.GetTotalNeededBarLength(), EnumDataFormat.MeterLength).Get(unitSystem);
    /// <summary>
    /// A new collection on each read, with axial width first and axial height second.
    /// </summary>
    public ObservableCollection<string> Dimensions => new(new List<string>
    {
        $"{LocalizationProvider.Get(nameof(Resources.Strings.Width))} = {DataFormatter.Formater(hoop.GetAxialWidth(), EnumDataFormat.MeterLength).Get(unitSystem)}",
        $"{LocalizationProvider.Get(nameof(Resources.Strings.Height))} = {DataFormatter.Formater(hoop.GetAxialHeight(), EnumDataFormat.MeterLength).Get(unitSystem)}",
    });
    /// <summary>
    /// Empty when the hoop has no folding.
    /// </summary>
    public string Mandrel => (hoop.Folding == null ? null : DataFormatter.Formater(hoop.Folding.Mandrel, EnumDataFormat.MilimeterLength).Get(unitSystem))??"";
    /// <summary>
    /// Example: 2.4 m per hoop with count 5 gives 12 m.
    /// </summary>
    public string TotalLength => DataFormatter.Formater(hoop.GetTotalNeededBarLength()*count, EnumDataFormat.MeterLength).Get(unitSystem);
    public string TotalMass => DataFormatter.Formater(hoop.GetMass()*count, EnumDataFormat.KilogramMass).Get(unitSystem,"{0:0.#}");
}
