/*
 * Circular cage element linked to its parent circular cage; GetCopy takes the cage the copy will
 * belong to.
 */
using ScageBusinessLibrary.SharedCage;
namespace ScageBusinessLibrary.CircularCage;

public interface ICircularCageElement : ICageElement<ICircularTransversalZone, ICircularLongitudinalBar>, ICageChild
{
    ICircularCage ParentCircularCage { get; }
    ICircularCageElement GetCopy(ICircularCage parent);
}
