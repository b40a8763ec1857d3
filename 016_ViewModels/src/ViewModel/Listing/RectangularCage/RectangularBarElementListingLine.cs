/*
 * One listing row for a longitudinal bar group. Unlike the hoop and cross-tie rows it takes no
 * count: the amount is the number of bar items, and the totals come straight from the bar object.
 */
using Providers.DataFormater;
using ScageBusinessLibrary.RectangularCage;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnitsNet;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.RectangularCage;

public class RectangularBarElementListingLine(IRectangularLongitudinalBar longitudinalBar, string number, EnumUnitSystem unitSystem) : IElementListingLine
{
    public string Number => number;
    public string Type => longitudinalBar.BarType?.Type??"–";
    public string Name => longitudinalBar.BarType?.Name ?? "–";
    public string ElementType => LocalizationProvider.Get(nameof(Resources.Strings.Bar));
    public string Diameter => (longitudinalBar.BarType == null ? null : DataFormatter.Formater(longitudinalBar.BarType.NominalDiameter, EnumDataFormat.MilimeterLength).Get(unitSystem))??"–";
    /// <summary>
    /// A null item list shows a hyphen.
    /// </summary>
    public string Amount => longitudinalBar.BarItems?.Count.ToString()?? "-";
    /// <summary>
    /// The vertical span from Zbottom to Ztop; for example, a top of 3.5 m and a bottom of 0.5 m
    /// give 3 m. TotalLength instead uses the needed bar length.
    /// </summary>
    public string Length =>  DataFormatter.Formater(longitudinalBar.Ztop-longitudinalBar.Zbottom, EnumDataFormat.MeterLength).Get(unitSystem);
    public ObservableCollection<string> Dimensions => new(new List<string> 
        { 
            $"{LocalizationProvider.Get(nameof(Resources.Strings.Length))} = {Length}" 
        });
    public string Mandrel => "–";
    public string TotalLength => DataFormatter.Formater(longitudinalBar.GetTotalNeededBarLength(), EnumDataFormat.MeterLength).Get(unitSystem);
    public string TotalMass => DataFormatter.Formater(longitudinalBar.GetMass(), EnumDataFormat.KilogramMass).Get(unitSystem,"{0:0.#}");
}
