using ScageBusinessLibrary.Results;

namespace KernelScage.Rectangular;

/// <summary>
/// Represents a generator of enveloppe item.
/// </summary>
internal interface IEnveloppeGenerator
{
    /// <summary>
    /// Represents the method signature for generating enveloppes.
    /// </summary>
    List<ILoadsSectionResults> GetEnveloppes();
}
