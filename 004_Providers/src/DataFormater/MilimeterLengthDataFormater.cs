/*
 * Converts a small length between its stored quantity and the text or number shown to the user. It
 * uses millimeters for the metric system and inches for any other system, and Get, GetDouble and
 * FromString all pick the unit through GetUnitType.
 */
using System.Globalization;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.DataFormater
{
    /// <summary>
    /// Bar diameters and small lengths: millimeters in metric, inches otherwise.
    /// </summary>
    public class MilimeterLengthDataFormater : IDataFormater<Length>
    {
        public static string GetUnit(EnumUnitSystem unitSystem)
        {
            return Length.GetAbbreviation(GetUnitType(unitSystem), CultureInfo.CurrentCulture);
        }

        private static LengthUnit GetUnitType(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? LengthUnit.Millimeter : LengthUnit.Inch;
        }

        public Length Value { get; set; }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? Value.Millimeters : Value.Inches;
        }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            if (IsNan) return string.Empty;
            if (string.IsNullOrEmpty(format))
                format = unitSystem == EnumUnitSystem.Metric ? "{0:0}" : "{0:0.00}";
            // The unit abbreviation is passed as {1}, which only a caller's format shows.
            return string.Format(CultureInfo.CurrentCulture, format, Value.As(GetUnitType(unitSystem)), GetUnit(unitSystem));
        }

        public Length FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // An empty field gives zero (a quantity holds no NaN); text that does not parse keeps
            // the current value.
            if (newValue == string.Empty)
                return Length.Zero;
            // A null string also fails TryParse and so keeps the current value.
            if (!double.TryParse(newValue, NumberStyles.Float, CultureInfo.CurrentCulture, out var result))
                return Value;
            return unitSystem == EnumUnitSystem.Metric ? Length.FromMillimeters(result) : Length.FromInches(result);
        }

        public bool IsNan => double.IsNaN(Value.Millimeters);
    }
}
