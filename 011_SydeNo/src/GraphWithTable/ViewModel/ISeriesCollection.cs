using System.Collections.Generic;

namespace SydeNo.GraphWithTable.ViewModel;

/// <summary>
/// The ordered series of a chart or table.
/// </summary>
public interface ISeriesCollection : IList<ISeries>
{
}
