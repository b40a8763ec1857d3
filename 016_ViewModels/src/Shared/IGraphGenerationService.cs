namespace ViewModels.Shared;

using System.Collections.Generic;

using ScageBusinessLibrary.Phasage;

using ViewModels.ViewModel.Shared.PhaseEnvelope;

/// <summary>
/// Interface du graph generation service.
/// </summary>
public interface IGraphGenerationService
{
    /// <summary>
    /// Get the graph results.
    /// </summary>
    /// <param name="graphAsked">The graph asked.</param>
    /// <param name="showPhases">Have to display phases.</param>
    /// <param name="showPhasesGraph">Have to display phases graph.</param>
    /// <param name="displayAllPhases">Have to display all phases.</param>
    /// <returns>Result</returns>
    EnvelopeGraphResult GetGraphResults(List<EnumGraph> graphAsked, bool showPhases, bool showPhasesGraph, bool displayAllPhases);
}
