// Stand-in for the outside package Common (the maker's helper library, not served here): the members part 016 calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Common
{
    public static partial class Utils
    {
        /// <summary>
        /// The larger of two values, ignoring NaN: a NaN on one side gives the other value, NaN on
        /// both sides gives NaN.
        /// </summary>
        public static double NoNaNMax(this double value, double other)
        {
            if (double.IsNaN(value)) return other;
            if (double.IsNaN(other)) return value;
            return Math.Max(value, other);
        }

        /// <summary>
        /// The smaller of two values, ignoring NaN: a NaN on one side gives the other value, NaN on
        /// both sides gives NaN.
        /// </summary>
        public static double NoNaNMin(this double value, double other)
        {
            if (double.IsNaN(value)) return other;
            if (double.IsNaN(other)) return value;
            return Math.Min(value, other);
        }
    }

    public static partial class EnumerableExtension
    {
        /// <summary>
        /// Runs the action on every item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }

    public static partial class StringExtension
    {
        /// <summary>
        /// The text with its first character in upper case (current culture); null or empty text is
        /// returned as it is.
        /// </summary>
        public static string FirstCharToUpper(this string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            return char.ToUpper(text[0]) + text.Substring(1);
        }
    }

    /// <summary>
    /// Observable collection that adds many items with a single Reset notification.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
