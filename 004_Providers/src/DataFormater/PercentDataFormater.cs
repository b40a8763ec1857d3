/*
 * Formats and parses percentages held as plain doubles with NaN meaning not set. The number is
 * shown as stored, with no scaling, so 12.5 appears as "12.50".
 */
using System.Globalization;
using SydeNo.ModelUtils;

namespace Providers.DataFormater
{
    public class PercentDataFormater : IDataFormater<double>
    {
        public static string GetUnit()
        {
            return "%";
        }

        public double Value { get; set; }

        public double GetDouble(EnumUnitSystem unitSystem)
        {
            return Value;
        }

        public string Get(EnumUnitSystem unitSystem, string format = "")
        {
            if (IsNan) return string.Empty;
            if (string.IsNullOrEmpty(format))
                format = "0.00";
            return Value.ToString(format, CultureInfo.CurrentCulture);
        }

        public double FromString(string newValue, EnumUnitSystem unitSystem)
        {
            // Empty text gives NaN, which IsNan reads as not set; unparsable text keeps the
            // current Value. Parsing uses the current culture, as formatting does.
            if (newValue == string.Empty) return double.NaN;
            if (double.TryParse(newValue, out var result)) return result;
            return Value;
        }

        public bool IsNan => double.IsNaN(Value);
    }
}
