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

    /// <summary>
    /// Observable collection that adds many items with a single Reset notification.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public RangeObservableCollection()
        {
        }

        public RangeObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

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
