using System.Globalization;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.DataFormater
{
    /// <summary>
    /// Moments: kilonewton meters in metric, kip feet otherwise.
    /// </summary>
    public class KiloNewtonTorqueDataFormater : IDataFormater<Torque>
    {
        public static string GetUnit(EnumUnitSystem unitSystem)
        {
            return Torque.GetAbbreviation(GetUnitType(unitSystem), CultureInfo.CurrentCulture);
        }

        private static TorqueUnit GetUnitType(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? TorqueUnit.KilonewtonMeter : TorqueUnit.KilopoundForceFoot;
        }

        public Torque Value { get; set; }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return unitSystem == EnumUnitSystem.Metric ? Value.KilonewtonMeters : Value.KilopoundForceFeet;
        }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            if (IsNan) return string.Empty;
            if (string.IsNullOrEmpty(format))
                format = unitSystem == EnumUnitSystem.Metric ? "{0:0.00}" : "{0:0.000}";
            return string.Format(CultureInfo.CurrentCulture, format, Value.As(GetUnitType(unitSystem)), GetUnit(unitSystem));
        }

        public Torque FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // An empty field gives zero (a quantity holds no NaN); text that does not parse keeps
            // the current value.
            if (newValue == string.Empty)
                return Torque.Zero;
            if (!double.TryParse(newValue, NumberStyles.Float, CultureInfo.CurrentCulture, out var result))
                return Value;
            return unitSystem == EnumUnitSystem.Metric ? Torque.FromKilonewtonMeters(result) : Torque.FromKilopoundForceFeet(result);
        }

        public bool IsNan => double.IsNaN(Value.KilonewtonMeters);
    }
}
