/*
 * Formats and parses plain integers with no unit, and uses int.MaxValue as the marker for a
 * missing value. The unit system is accepted but ignored.
 */
using System.Globalization;
using SydeNo.ModelUtils;

namespace Providers.DataFormater
{
    class NoUnitDataFormater : IDataFormater<int>
    {
        public static string GetUnit()
        {
            return "";
        }

        public int Value { get; set; }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return Value;
        }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            // A missing value, stored as int.MaxValue, is shown as empty text.
            if (IsNan) return string.Empty;
            if (string.IsNullOrEmpty(format))
                format = "0";
            return Value.ToString(format, CultureInfo.CurrentCulture);
        }

        public int FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // Empty text stores int.MaxValue, so IsNan then reports true; text that fails to
            // parse, such as "abc", returns the current Value unchanged.
            if (newValue == string.Empty) return int.MaxValue;
            if (int.TryParse(newValue, out var result)) return result;
            return Value;
        }

        public bool IsNan => int.MaxValue == Value;
    }
}
