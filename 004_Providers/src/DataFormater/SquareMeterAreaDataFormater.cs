/*
 * Converts a UnitsNet Area to and from text in square metres for Metric and square feet otherwise.
 * This is the same pattern as the square-centimetre formatter, only at a larger unit scale, and
 * GetUnitType is the one place that chooses the displayed unit.
 */
using System;
using System.Globalization;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.DataFormater
{
    public class SquareMeterAreaDataFormater : IDataFormater<Area>
    {
        public static string GetUnit(EnumUnitSystem unitSystem)
        {
            return Area.GetAbbreviation(GetUnitType(unitSystem), CultureInfo.CurrentCulture);
        }

        private static AreaUnit GetUnitType(EnumUnitSystem unitSystem)
        {
            // Any unit system other than Metric gets square feet.
            return unitSystem == EnumUnitSystem.Metric ? AreaUnit.SquareMeter : AreaUnit.SquareFoot;
        }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? Value.SquareMeters : Value.SquareFeet;
        }

        public Area Value { get; set; }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            if (IsNan) return String.Empty;
            if (string.IsNullOrEmpty(format))
                format = unitSystem == EnumUnitSystem.Metric ? "{0:0.00}" : "{0:0.0}";
            return string.Format(CultureInfo.CurrentCulture, format, Value.As(GetUnitType(unitSystem)), GetUnit(unitSystem));
        }

        public Area FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // Empty text means no value and is stored as zero (a quantity holds no NaN); text that fails to parse keeps the
            // existing Value.
            if (newValue == string.Empty)
                return Area.Zero;
            if (!double.TryParse(newValue, out var result))
                return Value;
            // The parsed number is taken in the active unit, so "10" gives 10 m² in Metric and 10
            // ft² otherwise.
            return unitSystem == EnumUnitSystem.Metric ? Area.FromSquareMeters(result) : Area.FromSquareFeet(result);
        }

        /// <summary>
        /// NaN carries through unit conversion, so testing square metres decides missingness for
        /// either system.
        /// </summary>
        public bool IsNan => double.IsNaN(Value.SquareMeters);
    }
}
