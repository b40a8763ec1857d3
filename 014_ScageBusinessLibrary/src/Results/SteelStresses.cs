/*
 * Steel variant of the shared stress pair; Copy duplicates both pressures into a new instance.
 */
namespace ScageBusinessLibrary.Results;

public class SteelStresses : MaterialStress, ISteelStresses
{
    public ISteelStresses Copy()
    {
        return new SteelStresses()
        {
            NegativeStress = NegativeStress,
            PositiveStress = PositiveStress
        };
    }
}
