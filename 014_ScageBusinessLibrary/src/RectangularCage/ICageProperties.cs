/*
 * Geometry and limits for one rectangular cage: width, thickness, maximum element and bar lengths,
 * minimum spacings, Offset, Dtop, DBottom, and a count of bar ends to check. ParentCage has no
 * setter, so GetCopy takes the cage the copy belongs to.
 */
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface ICageProperties
    {
        IRectangularCage ParentCage { get; }

        ICageProperties GetCopy(IRectangularCage parent);


        Length Width { get; set; }

        Length Thickness { get; set; }


        Length MaxElementLength { get; set; }

        Length MaxLongitudinalBarLength { get; set; }

        Length MinimalDistanceBetweenTransversalZoneLevels { get; set; }

        Length MinimumDistanceBetweenBarBeds { get; set; }

        Length Offset { get; set; }

        Length Dtop { get; set; }

        Length DBottom { get; set; }


        int NumberOfBarEndsToBeChecked { get; set; }
    }
}
