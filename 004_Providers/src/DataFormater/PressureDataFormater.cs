/*
 * Converts a UnitsNet Pressure to and from text in either megapascals or kilopounds-force per
 * square foot, depending on the unit system. GetUnitType is the single place that chooses the
 * unit, and GetUnit, Get and GetDouble all depend on it, while FromString picks the matching
 * factory method itself.
 */
using System.Globalization;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.DataFormater
{
    public class PressureDataFormater : IDataFormater<Pressure>
    {
        public static string GetUnit(EnumUnitSystem unitSystem)
        {
            return Pressure.GetAbbreviation(GetUnitType(unitSystem), CultureInfo.CurrentCulture);
        }

        private static PressureUnit GetUnitType(EnumUnitSystem unitSystem)
        {
            // Every unit system other than Metric falls to kilopounds-force per square foot.
            return unitSystem == EnumUnitSystem.Metric ? PressureUnit.Megapascal : PressureUnit.KilopoundForcePerSquareFoot;
        }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? Value.Megapascals : Value.KilopoundsForcePerSquareFoot;
        }

        public Pressure Value { get; set; }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            if (IsNan) return string.Empty;
            if (string.IsNullOrEmpty(format))
                format = unitSystem == EnumUnitSystem.Metric ? "{0:0.0}" : "{0:0}";
            return string.Format(CultureInfo.CurrentCulture, format, Value.As(GetUnitType(unitSystem)), GetUnit(unitSystem));
        }

        public Pressure FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // Empty text gives a zero pressure (a quantity holds no NaN); parse failure keeps the
            // previous Value.
            if (newValue == string.Empty)
                return Pressure.Zero;
            // The parsed number is read in the unit of the chosen system: in Metric, "30" becomes
            // 30 MPa.
            if (!double.TryParse(newValue, out var result))
                return Value;
            return unitSystem == EnumUnitSystem.Metric
                ? Pressure.FromMegapascals(result)
                : Pressure.FromKilopoundsForcePerSquareFoot(result);
        }

        /// <summary>
        /// NaN is checked in megapascals, but since NaN stays NaN in any unit, the result does not
        /// depend on that choice.
        /// </summary>
        public bool IsNan => double.IsNaN(Value.Megapascals);
    }
}
