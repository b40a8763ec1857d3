using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;

using ScageBusinessLibrary.Shared;


namespace KernelScage.Rectangular;

/// <summary>
/// Represents a calculator for module 2 service.
/// </summary>
internal interface IModule2ServiceCalculator
{
    /// <summary>
    /// Gets the rectangular cage results based on the input module 2.
    /// </summary>
    /// <param name="input">The input module 2.</param>
    /// <returns>The rectangular cage results.</returns>
    IRectangularCageResults GetResults(IModule2RectangularInput input);
}
