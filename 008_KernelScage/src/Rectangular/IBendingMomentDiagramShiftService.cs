using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;

using UnitsNet;

namespace KernelScage.Rectangular;

/// <summary>
/// Represents a service for shifting bending moment diagrams over length (apply on the x axis).
/// </summary>
internal interface IBendingMomentDiagramShiftService
{
    /// <summary>
    /// Applies shift to the bending moment diagrams for each phase for longitudinal distribution.
    /// </summary>
    /// <param name="recalculateShiftedDiagrams">A flag indicating whether to recalculate the shifted diagrams.</param>
    /// <param name="phasesItems">The list of phases for which to calculate the shifted diagrams.</param>
    /// <param name="offsetLength">The offset length to be applied.</param>
    /// <returns>A list of shifted phase results.</returns>
    List<IPhaseResult> GetShiftedPhasesItems(bool recalculateShiftedDiagrams, List<IPhase> phasesItems, Length offsetLength);
}
