/*
 * Concrete variant of the shared positive and negative stress pair; Copy duplicates both pressures
 * into a new instance.
 */
namespace ScageBusinessLibrary.Results;

public class ConcreteStresses : MaterialStress, IConcreteStresses
{
    public IConcreteStresses Copy()
    {
        return new ConcreteStresses()
        {
            NegativeStress = NegativeStress,
            PositiveStress = PositiveStress
        };
    }
}
