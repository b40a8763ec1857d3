/*
 * Base part of a loads-section result: the loads, plus nullable ULS and SLS required steel sets.
 */
using ScageBusinessLibrary.Loads;

namespace ScageBusinessLibrary.Results;

public class LoadsSectionResultsModule1 : ILoadsSectionResultsModule1
{
    public ILoadsSection Loads { get; set; }

    public ISteelSectionsSet? RequiredSteelSectionsUls { get; set; }

    public ISteelSectionsSet? RequiredSteelSectionsSls { get; set; }
}
