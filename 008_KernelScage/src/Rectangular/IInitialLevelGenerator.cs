using UnitsNet;

namespace KernelScage.Rectangular;

/// <summary>
/// Represents a generator for initial levels with various offset diagrams.
/// </summary>
internal interface IInitialLevelGenerator
{
    /// <summary>
    /// Generates offset diagrams with the specified offset.
    /// </summary>
    /// <param name="offset">The offset length.</param>
    /// <returns>The offset diagrams.</returns>
    IOffsetDiagrams GenerateOffsetDiagrams(Length offset);
}
