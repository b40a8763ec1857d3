/*
 * Formats a cage's summary figures for display in the project's unit system: average diameter,
 * total mass, mass percentages, steel-to-concrete ratio and their unit labels. Every property
 * recomputes from the cage and project settings on each read, so nothing is cached between reads.
 */
using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.SharedCage;
using System;
using UnitsNet;
using UnitsNet.Units;

namespace ViewModels.ViewModel.Listing;

public class CageSynthesis(ICage cage, IProjectInfos infos) : ICageSynthesis
{
    public string AverageDiameter => DataFormatter.Formater(cage.GetAverageDiameter(), EnumDataFormat.D2MilimeterLength).Get(infos.UnitSystem);
    public string TotalMass => DataFormatter.Formater(cage.GetMass(), EnumDataFormat.KilogramMass).Get(infos.UnitSystem);
    public string LengthUnit => MeterLengthDataFormater.GetUnit(infos.UnitSystem) ?? "";
    public string MillimeterLengthUnit => MilimeterLengthDataFormater.GetUnit(infos.UnitSystem) ?? "";
    public string MassUnit => KilogramMassDataFormater.GetUnit(infos.UnitSystem) ?? "";
    /// <summary>
    /// Rounded to two decimals, then converted with the current culture's number format.
    /// </summary>
    public string TransversalMassPercentage => Math.Round(cage.GetCageTransversalMassRatio(), 2).ToString();
    public string LongitudinalMassPercentage => Math.Round(cage.GetCageLongitudinalMassRatio(), 2).ToString();

    /// <summary>
    /// Scale factor that turns a kilograms-per-cubic-meter figure into display mass per cubed
    /// display length. It takes how many display mass units one kilogram shows as and how many
    /// display length units one meter shows as, then divides the first by the cube of the second.
    /// Example: 2 and 3 give 2/27.
    /// </summary>
    private double UnitConversionRatio
    {
        get
        {
            var massToKgquantity = Mass.FromKilograms(1);
            var kGToUnitQuantity = DataFormatter.Formater(massToKgquantity, EnumDataFormat.KilogramMass);
            var massUnitRatio = kGToUnitQuantity.GetDouble(infos.UnitSystem);

            var lengthToMeterQuantity = Length.FromMeters(1);
            var meterToUnitQuantity=DataFormatter.Formater(lengthToMeterQuantity, EnumDataFormat.MeterLength);
            var lengthUnitRatio = meterToUnitQuantity.GetDouble(infos.UnitSystem);

            return massUnitRatio / Math.Pow(lengthUnitRatio, 3);
        }
    }
    /// <summary>
    /// A null cage yields 0; otherwise the ratio is scaled to display units, then rounded to one
    /// decimal.
    /// </summary>
    public double SteelConcreteRatioValue => cage==null ? 0 : Math.Round(cage.SteelConcreteRatio * UnitConversionRatio,1);
    public string SteelConcreteRatio => $"{SteelConcreteRatioValue}";
    /// <summary>
    /// Unit parts that come back empty still leave the slash and the cube sign in the label.
    /// </summary>
    public string SteelConcreteRatioUnit => MassUnit + "/" + LengthUnit + "³";
}
