/*
 * Holds one bar type's totals for the listing. The aggregator sets the raw quantities, and each
 * Text property formats them on every read in the unit system captured at construction.
 */
using UnitsNet;
using Providers.DataFormater;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing;

public class BarSynthesis(EnumUnitSystem unitSystem) : IBarSynthesis
{
    public string Name { get; set; }
    public string LinearMassText => DataFormatter.Formater(LinearMass, EnumDataFormat.KilogramMass3Digit).Get(unitSystem);
    public string TotalLengthText => DataFormatter.Formater(TotalLength, EnumDataFormat.MeterLength).Get(unitSystem);
    /// <summary>
    /// Only total mass passes a one-decimal pattern; the other texts use the formatter's default
    /// layout.
    /// </summary>
    public string TotalMassText => DataFormatter.Formater(TotalMass, EnumDataFormat.KilogramMass).Get(unitSystem,"{0:0.#}");
    public Mass LinearMass { get; set; }
    public Length TotalLength { get; set; }
    public Mass TotalMass { get; set; }
}
