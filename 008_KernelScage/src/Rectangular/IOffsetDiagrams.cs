using ScageBusinessLibrary.Results;
using UnitsNet;

namespace KernelScage.Rectangular;

/// <summary>
/// Represents a set of offset diagrams.
/// </summary>
internal interface IOffsetDiagrams
{
    /// <summary>
    /// Gets the list of up diagram items.
    /// </summary>
    /// <value>
    /// The up diagram items.
    /// </value>
    List<ILoadsSectionResults> UpDiagram { get; }

    /// <summary>
    /// Gets the list of reference diagram items.
    /// </summary>
    /// <value>
    /// The list of reference diagram items.
    /// </value>
    List<ILoadsSectionResults> RefDiagram { get; }

    /// <summary>
    /// Gets the list of down diagram items.
    /// </summary>
    /// <value>
    /// The list of down diagram items.
    /// </value>
    List<ILoadsSectionResults> DownDiagram { get; }

    /// <summary>
    /// Gets the offset value.
    /// </summary>
    /// <value>
    /// The offset value.
    /// </value>
    Length Offset { get; }
}
