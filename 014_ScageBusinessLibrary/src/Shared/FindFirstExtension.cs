/*
 * Extension method that scans a sequence in order and stops at the first element the predicate
 * accepts.
 */
using System;
using System.Collections.Generic;

namespace ScageBusinessLibrary.Shared
{
    public static class FindFirstExtension
    {
        public static T FindFirst<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
        {
            foreach (var current in enumerable)
            {
                if (predicate(current))
                {
                    return current;
                }
            }

            // Reached when the sequence is empty or nothing matched, so callers get null for
            // reference types and zero-like values for value types.
            return default;

        }
    }
}
