/*
 * Converts a Mass between display text and a number in the project's unit system: kilograms for
 * metric, pounds otherwise. Get and GetDouble read the Value set beforehand. FromString parses
 * text in the same unit and returns the result without storing it.
 */
using System.Globalization;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.DataFormater
{
    /// <summary>
    /// Masses: kilograms in metric, pounds otherwise.
    /// </summary>
    public class KilogramMassDataFormater : IDataFormater<Mass>
    {
        public static string GetUnit(EnumUnitSystem unitSystem)
        {
            return Mass.GetAbbreviation(GetUnitType(unitSystem), CultureInfo.CurrentCulture);
        }

        private static MassUnit GetUnitType(EnumUnitSystem unitSystem)
        {
            // This one choice of unit feeds the abbreviation, the displayed number and parsing
            // alike.
            return unitSystem == EnumUnitSystem.Metric ? MassUnit.Kilogram : MassUnit.Pound;
        }

        public Mass Value { get; set; }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? Value.Kilograms : Value.Pounds;
        }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            if (IsNan) return string.Empty;
            // One decimal in either system: 12.34 kg shows as 12.3 and 27.21 lb as 27.2. The unit
            // text appears only when a custom format uses {1}.
            if (string.IsNullOrEmpty(format))
                format = unitSystem == EnumUnitSystem.Metric ? "{0:0.0}" : "{0:0.0}";
            return string.Format(CultureInfo.CurrentCulture, format, Value.As(GetUnitType(unitSystem)), GetUnit(unitSystem));
        }

        public Mass FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // An empty field gives zero (a quantity holds no NaN); text that does not parse keeps
            // the current value.
            if (newValue == string.Empty)
                return Mass.Zero;
            // Parsing follows the current culture, so a decimal comma is needed where that culture
            // uses one; 2,5 then reads as 2.5 kg in metric.
            if (!double.TryParse(newValue, NumberStyles.Float, CultureInfo.CurrentCulture, out var result))
                return Value;
            return unitSystem == EnumUnitSystem.Metric ? Mass.FromKilograms(result) : Mass.FromPounds(result);
        }

        /// <summary>
        /// A NaN mass is NaN in every unit, so Get returns empty text in both systems.
        /// </summary>
        public bool IsNan => double.IsNaN(Value.Kilograms);
    }
}
