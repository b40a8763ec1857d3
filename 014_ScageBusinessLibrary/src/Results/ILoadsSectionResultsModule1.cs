/*
 * Loads of one section with the required Uls and Sls steel section sets.
 */
using ScageBusinessLibrary.Loads;

namespace ScageBusinessLibrary.Results
{
    public interface ILoadsSectionResultsModule1
    {
        ILoadsSection Loads { get; set; }

        ISteelSectionsSet RequiredSteelSectionsUls { get; set; }

        ISteelSectionsSet RequiredSteelSectionsSls { get; set; }

    }
}
