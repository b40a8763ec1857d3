/*
 * A foldable stirrup with a position code at one bar group position. Like ICrossTie, it declares
 * axial height, axial width and double-group width queries, and GetCopy takes the parent cage.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IStirrup : IFoldableSteelBar<IStirrupFolding>, IPositionnableObject
    {
        public IRectangularCage ParentRectangularCage { get; }

        IStirrup GetCopy(IRectangularCage parent);


        IBarGroupPosition Position { get; set; }

        UnitsNet.Length GetAxialHeight();

        UnitsNet.Length GetAxialWidth();

        UnitsNet.Length GetAdditionnalWidthWhenDoubleGroupBar();
    }
}
