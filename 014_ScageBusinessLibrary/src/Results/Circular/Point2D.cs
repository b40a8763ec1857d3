/*
 * Mutable point whose x and y are lengths with units.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results.Circular;

public class Point2D
{
    public Point2D(Length x, Length y)
    {
        X = x;
        Y = y;
    }

    public Length X { get; set; }
    public Length Y { get; set; }
}
