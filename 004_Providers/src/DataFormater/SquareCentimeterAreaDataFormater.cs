/*
 * Converts a UnitsNet Area to and from text in square centimetres for Metric and square inches
 * otherwise. GetUnitType picks the unit for GetUnit and Get, and GetDouble and FromString use the
 * matching properties and factories directly. Both paths must agree on the unit, or values would
 * be scaled wrongly on the way back in.
 */
using System;
using System.Globalization;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.DataFormater
{
    public class SquareCentimeterAreaDataFormater : IDataFormater<Area>
    {
        public static string GetUnit(EnumUnitSystem unitSystem)
        {
            return Area.GetAbbreviation(GetUnitType(unitSystem), CultureInfo.CurrentCulture);
        }

        private static AreaUnit GetUnitType(EnumUnitSystem unitSystem)
        {
            // Any unit system that is not Metric is treated as imperial and uses square inches.
            return unitSystem == EnumUnitSystem.Metric ? AreaUnit.SquareCentimeter : AreaUnit.SquareInch;
        }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? Value.SquareCentimeters : Value.SquareInches;
        }

        public Area Value { get; set; }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            if (IsNan) return String.Empty;
            if (string.IsNullOrEmpty(format))
                format = unitSystem == EnumUnitSystem.Metric ? "{0:0.00}" : "{0:0.000}";
            return string.Format(CultureInfo.CurrentCulture, format, Value.As(GetUnitType(unitSystem)), GetUnit(unitSystem));
        }

        public Area FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // Empty text stores zero, the "not set" value (a quantity holds no NaN); unparsable
            // text returns the current Value unchanged.
            if (newValue == string.Empty)
                return Area.Zero;
            // The number is taken as being in the active unit: "5" in Metric becomes 5 cm²,
            // otherwise 5 in².
            if (!double.TryParse(newValue, out var result))
                return Value;
            return unitSystem == EnumUnitSystem.Metric
                ? Area.FromSquareCentimeters(result)
                : Area.FromSquareInches(result);
        }

        /// <summary>
        /// A NaN in the quantity stays NaN in every unit, so checking square centimetres covers
        /// both systems.
        /// </summary>
        public bool IsNan => double.IsNaN(Value.SquareCentimeters);
    }
}
