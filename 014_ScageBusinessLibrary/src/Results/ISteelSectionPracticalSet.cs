/*
 * A sections set placed at a length level that can copy itself.
 */
using ScageBusinessLibrary.Results;
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface ISteelSectionPracticalSet : ISectionsSet
    {
        Length Level { get; set; }

        ISteelSectionPracticalSet Copy();
    }
}
