// Stand-in for the Common package (not served here): the string parsing that part 004 calls on spreadsheet cells.
using System.Globalization;

namespace Common
{
    public static partial class StringExtension
    {
        /// <summary>
        /// Reads a number written in the current culture or in the invariant one ("1,5" or "1.5"
        /// in French, "1.5" in English); false when the text is no number.
        /// </summary>
        public static bool TryParse(this string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
