using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;

namespace KernelScage.Rectangular;

/// <summary>
/// Represents a service computing the required steel sections.
/// </summary>
internal interface IRequiredSteelSectionService
{
    /// <summary>
    /// Retrieves the results for constant steel positions.
    /// </summary>
    /// <param name="inputModule1">The input module 1.</param>
    /// <param name="shiftedPhasesItems">The shifted phases items.</param>
    /// <returns>The list of phase results.</returns>
    List<IPhaseResult> GetResultsWithConstantSteelPositions(IModule1RectangularInput inputModule1, List<IPhaseResult> shiftedPhasesItems);

    /// <summary>
    /// Gets the results with real steel positions.
    /// </summary>
    /// <param name="inputModule2">The input module 2.</param>
    /// <param name="shiftedPhasesItems">The shifted phases items.</param>
    /// <param name="availableSteelSectionsDiagrams">The available steel sections diagrams.</param>
    /// <returns>The results with real steel positions.</returns>
    public List<IPhaseResult> GetResultsWithRealSteelPositions(IModule2RectangularInput inputModule2, List<IPhaseResult> shiftedPhasesItems, IAvailableSteelSectionsDiagrams availableSteelSectionsDiagrams);
}
