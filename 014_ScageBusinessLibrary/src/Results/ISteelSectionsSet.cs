/*
 * Sections set that adds a Copy returning ISteelSectionsSet.
 */
namespace ScageBusinessLibrary.Results
{
    public interface ISteelSectionsSet : ISectionsSet
    {
        ISteelSectionsSet Copy();
    }
}
