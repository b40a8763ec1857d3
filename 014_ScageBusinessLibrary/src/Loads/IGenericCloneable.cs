/*
 * Typed cloning: GetClone returns a T, whereas ICloneable.Clone returns object.
 */
namespace ScageBusinessLibrary.Loads;

public interface IGenericCloneable<T>
{
    T GetClone();
}
