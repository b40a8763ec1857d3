/*
 * Cage-level settings: maximum longitudinal bar length, minimum spacing between transversal zone
 * levels and minimum distance to the wall, copyable onto another parent cage.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.CircularCage;

public interface ICircularCageProperties
{
    ICircularCage ParentCage { get; }
    ICircularCageProperties GetCopy(ICircularCage parent);
    Length MaxLongitudinalBarLength { get; set; }
    Length MinimalDistanceBetweenTransversalZoneLevels { get; set; }
    Length MinimalDistanceWithWall { get; set; }
}
