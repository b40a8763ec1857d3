/*
 * Extracts phases from a phasage and fetches rectangular or circular load sections for each phase.
 * Errors and the limit state come back through out parameters rather than exceptions or return
 * values.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;

namespace ScageBusinessLibrary.GenericProviders;

public interface IPhasagesInfosProvider
{
    IList<IPhase> ExtractPhases(IPhasage phasage, out bool isDepth);
    IList<ILoadsSection> GetResults(IPhase phase, Length multiplicator, out string error, out EnumLimitState limitState);
    IList<ICircularLoadsSection> GetCircularResults(IPhase phase, Length multiplicator, Length maxStep, out string error, out EnumLimitState limitState);
    bool IsDoubleWall { get; }
    IPhaseSource PhaseSource { get; }
}
