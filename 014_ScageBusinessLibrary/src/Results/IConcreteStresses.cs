/*
 * Concrete form of IMaterialStress, adding only a Copy that returns this type.
 */
namespace ScageBusinessLibrary.Results
{
    public interface IConcreteStresses : IMaterialStress
    {
        IConcreteStresses Copy();
    }
}
