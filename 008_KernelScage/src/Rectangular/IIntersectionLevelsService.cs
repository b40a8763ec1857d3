using ScageBusinessLibrary.Results;

namespace KernelScage.Rectangular;

/// <summary>
/// Represents a generator for intersection points (points of intersection) for a diagram.
/// </summary>
internal interface IIntersectionLevelsService
{
    /// <summary>
    /// Gets the intersection levels.
    /// </summary>
    /// <returns>The intersection levels.</returns>
    List<ILoadsSectionResults> GetIntersectionLevels();
}
