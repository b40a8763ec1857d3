using System.Globalization;
using UnitsNet;

namespace Providers.Foxta.OutputResult
{
    /// <summary>
    /// Base of the foundation program's text result files: each kind has its own file extension,
    /// and its rows are fields separated by tabs or spaces, read with the patterns below.
    /// </summary>
    public abstract class ExchangeFile
    {
        /// <summary>
        /// One or more separators between two fields.
        /// </summary>
        public const string TAB = @"[ \t]+";

        /// <summary>
        /// Separators that may stand at the start or end of a row.
        /// </summary>
        public const string OPTIONAL_TAB = @"[ \t]*";

        /// <summary>
        /// One field: a number or a word.
        /// </summary>
        public const string MIXED = @"[^ \t]+";

        protected ExchangeFile(string extension)
        {
            Extension = extension;
        }

        /// <summary>
        /// Extension of the result file, without the dot.
        /// </summary>
        public string Extension { get; }
    }

    /// <summary>
    /// Fields of the result files are written with the invariant culture, in meters and
    /// kilonewtons.
    /// </summary>
    public static class ExchangeFileFieldExtensions
    {
        public static Length ParseMeterLength(this string field)
        {
            return Length.FromMeters(double.Parse(field, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        public static Force ParseKilonewtonForce(this string field)
        {
            return Force.FromKilonewtons(double.Parse(field, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        public static Torque ParseKilonewtonMetersTorque(this string field)
        {
            return Torque.FromKilonewtonMeters(double.Parse(field, NumberStyles.Float, CultureInfo.InvariantCulture));
        }
    }
}
