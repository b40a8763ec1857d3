/*
 * A foldable cross-tie with a position code at one bar group position. GetCopy takes the parent
 * cage because ParentRectangularCage has only a getter.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface ICrossTie : IFoldableSteelBar<ICrossTieFolding>, IPositionnableObject
    {
        IRectangularCage ParentRectangularCage { get; }

        ICrossTie GetCopy(IRectangularCage parent);


        IBarGroupPosition Position { get; set; }

        UnitsNet.Length GetAxialHeight();

        UnitsNet.Length GetAxialWidth();

        UnitsNet.Length GetAdditionnalWidthWhenDoubleGroupBar();
    }
}
