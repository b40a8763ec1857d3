/*
 * One steel Area value, with a Copy returning ISteelSection.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface ISteelSection
    {
        Area Section { get; set; }

        ISteelSection Copy();
    }
}
