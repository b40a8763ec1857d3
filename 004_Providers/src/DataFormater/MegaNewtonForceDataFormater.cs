/*
 * Converts large forces between display text and a number: meganewtons for metric,
 * kilopounds-force otherwise. Get and GetDouble read the Value set beforehand, and FromString
 * returns a new Force read in the unit of the chosen system.
 */
using System.Globalization;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.DataFormater
{
    /// <summary>
    /// Large forces: meganewtons in metric, kips otherwise.
    /// </summary>
    public class MegaNewtonForceDataFormater : IDataFormater<Force>
    {
        public static string GetUnit(EnumUnitSystem unitSystem)
        {
            return Force.GetAbbreviation(GetUnitType(unitSystem), CultureInfo.CurrentCulture);
        }

        private static ForceUnit GetUnitType(EnumUnitSystem unitSystem)
        {
            // Imperial uses kip here as KiloNewtonForceDataFormater does, so the two formaters
            // differ only in their metric unit and precision.
            return unitSystem == EnumUnitSystem.Metric ? ForceUnit.Meganewton : ForceUnit.KilopoundForce;
        }

        public Force Value { get; set; }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? Value.Meganewtons : Value.KilopoundsForce;
        }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            if (IsNan) return string.Empty;
            // Three decimals in MN and one in kip, since 1 MN is about 224.8 kip: 1 MN shows as
            // 1.000 in metric and 224.8 otherwise.
            if (string.IsNullOrEmpty(format))
                format = unitSystem == EnumUnitSystem.Metric ? "{0:0.000}" : "{0:0.0}";
            return string.Format(CultureInfo.CurrentCulture, format, Value.As(GetUnitType(unitSystem)), GetUnit(unitSystem));
        }

        public Force FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // An empty field gives zero (a quantity holds no NaN); text that does not parse keeps
            // the current value.
            if (newValue == string.Empty)
                return Force.Zero;
            if (!double.TryParse(newValue, NumberStyles.Float, CultureInfo.CurrentCulture, out var result))
                return Value;
            // The typed number is read in the unit of the current system, so 2.5 means 2.5 MN in
            // metric but 2.5 kip otherwise.
            return unitSystem == EnumUnitSystem.Metric ? Force.FromMeganewtons(result) : Force.FromKilopoundsForce(result);
        }

        /// <summary>
        /// Any NaN force reads NaN in meganewtons, so Get gives empty text in both systems.
        /// </summary>
        public bool IsNan => double.IsNaN(Value.Meganewtons);
    }
}
