/*
 * Wraps a single steel area; Copy returns a new instance with the same area.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class SteelSection : ISteelSection
{
    public Area Section { get; set; }

    public ISteelSection Copy()
    {
        return new SteelSection()
        {
            Section = Section
        };
    }
}
