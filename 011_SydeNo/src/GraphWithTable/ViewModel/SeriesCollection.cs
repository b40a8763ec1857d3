/*
 * Implements ISeriesCollection by forwarding every member to a private List of ISeries, so
 * ordering, indexing and exceptions are those of List. Null items are accepted, and
 * GraphWithTableViewModel skips them when building the chart and the table.
 */
using System.Collections;
using System.Collections.Generic;

namespace SydeNo.GraphWithTable.ViewModel;

public class SeriesCollection : ISeriesCollection
{
    private readonly List<ISeries> _series;

    public SeriesCollection()
    {
        _series = new List<ISeries>();
    }

    public ISeries this[int index]
    {
        get
        {
            // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the list.
            return _series[index];
        }
        set
        {
            _series[index] = value;
        }
    }

    public int Count
    {
        get
        {
            return _series.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            // Always false: items can be added, replaced, inserted and removed.
            return false;
        }
    }

    public void Add(ISeries item)
    {
        _series.Add(item);
    }

    public void Clear()
    {
        _series.Clear();
    }

    public bool Contains(ISeries item)
    {
        return _series.Contains(item);
    }

    public void CopyTo(ISeries[] array, int arrayIndex)
    {
        _series.CopyTo(array, arrayIndex);
    }

    public IEnumerator<ISeries> GetEnumerator()
    {
        return _series.GetEnumerator();
    }

    public int IndexOf(ISeries item)
    {
        return _series.IndexOf(item);
    }

    public void Insert(int index, ISeries item)
    {
        _series.Insert(index, item);
    }

    public bool Remove(ISeries item)
    {
        return _series.Remove(item);
    }

    public void RemoveAt(int index)
    {
        _series.RemoveAt(index);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return _series.GetEnumerator();
    }
}
