/*
 * Foldable steel ring belonging to a circular cage, which can be copied onto another parent cage.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.CircularCage;

public interface IRing : IFoldableSteelBar<IRingFolding>, ICageChild
{
    ICircularCage ParentCircularCage { get; }
    IRing GetCopy(ICircularCage parent);
}
