// Stand-in for the Common package (not served here): the members the kernel parts 003 and 008 call.
using System;
using System.Collections.Generic;

namespace Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Value at x on the straight line through (x1, y1) and (x2, y2): 100 at 0 and 200 at −10
        /// give 150 at −5. Equal abscissas give y1.
        /// </summary>
        public static double LinearInterpolation(double y1, double y2, double x1, double x2, double x)
        {
            if (x1 == x2)
                return y1;
            return y1 + (y2 - y1) * (x - x1) / (x2 - x1);
        }
    }

    public static partial class DoubleExtension
    {
        public static bool IsNan(this double value)
        {
            return double.IsNaN(value);
        }
    }

    public static partial class ListExtension
    {
        /// <summary>
        /// Index of the first item that matches, −1 when none does.
        /// </summary>
        public static int FindFirstIndexOf<T>(this List<T> items, Predicate<T> match)
        {
            return items.FindIndex(match);
        }
    }
}
