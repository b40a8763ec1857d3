// Stand-in for the Common package (the maker's helper library, not served here): members part 011 calls.
using System.Globalization;

namespace Common
{
    public static partial class DoubleExtension
    {
        /// <summary>The number written with the invariant culture (a '.' decimal separator), as WPF path data needs.</summary>
        public static string ToStrInvariant(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
