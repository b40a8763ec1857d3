/*
 * A foldable hoop spanning from a StartPosition group to an EndPosition group. GetCopy takes the
 * parent cage because ParentRectangularCage has only a getter.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IHoop : IFoldableSteelBar<IHoopFolding>, IPositionnableObject
    {
        IRectangularCage ParentRectangularCage { get; }

        IHoop GetCopy(IRectangularCage parent);


        IBarGroupPosition StartPosition { get; set; }

        IBarGroupPosition EndPosition { get; set; }

        UnitsNet.Length GetAxialWidth();

        UnitsNet.Length GetAxialHeight();
    }
}
