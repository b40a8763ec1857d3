using System.Collections.Generic;

namespace SydeNo.GraphWithTable.ViewModel;

/// <summary>
/// The annotations drawn over a chart.
/// </summary>
public interface IAnnotationsCollection : IList<IAnnotation>
{
}
