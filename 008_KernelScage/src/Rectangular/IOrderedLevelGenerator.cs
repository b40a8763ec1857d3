using ScageBusinessLibrary.Results;

namespace KernelScage.Rectangular;

/// <summary>
/// Represents a generator of levels values.
/// </summary>
internal interface IOrderedLevelGenerator
{
    /// <summary>
    /// Gets the ordered levels.
    /// </summary>
    /// <returns>The ordered levels.</returns>
    List<ILoadsSectionResults> GetOrderedLevels();
}
