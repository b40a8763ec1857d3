// Stand-in for the Common package (not served here): the DoubleExtension members part 014 calls.
using System;

namespace Common
{
    public static partial class DoubleExtension
    {
        /// <summary>
        /// Degrees to radians: 180 gives π.
        /// </summary>
        public static double ToRadians(this double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
