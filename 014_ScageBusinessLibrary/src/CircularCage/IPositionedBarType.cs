/*
 * Steel bar placed in polar form: the edge distance and polar angle are settable, while the radial
 * coordinate, X and Y are read-only.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.CircularCage;

public interface IPositionedBarType : ISteelBarObject
{
    int Number { get; set; }
    Length EdgeDistance { get; set; }
    Length RadialCoordinate { get; }
    Angle PolarAngle { get; set; }
    Length X { get; }
    Length Y { get; }
    IPositionedBarType GetCopy(ICircularCage parent, ICircularLongitudinalBar longitudinalBarParent);
}
