/*
 * Holds three length settings for a circular cage together with the cage they belong to; GetCopy
 * duplicates the settings under another parent.
 */
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.CircularCage
{
    /// <summary>
    /// Cage settings default to zero until set (UnitsNet 5 takes no NaN).
    /// </summary>
    public class CircularCageProperties : ICircularCageProperties
    {
        public Length MaxLongitudinalBarLength { get; set; } = Length.Zero;


        public Length MinimalDistanceBetweenTransversalZoneLevels { get; set; } = Length.Zero;


        public Length MinimalDistanceWithWall { get; set; } = Length.Zero;


        public CircularCageProperties(ICircularCage parent)
        {
            ParentCage = parent;
        }

        /// <summary>
        /// The copy is bound to the given parent rather than to this object's ParentCage, which
        /// lets CircularCage.CopyFrom attach the copied settings to itself.
        /// </summary>
        public ICircularCageProperties GetCopy(ICircularCage parent)
        {
            return new CircularCageProperties(parent)
            {
                MaxLongitudinalBarLength = MaxLongitudinalBarLength,
                MinimalDistanceBetweenTransversalZoneLevels = MinimalDistanceBetweenTransversalZoneLevels,
                MinimalDistanceWithWall = MinimalDistanceWithWall
            };
        }

        public ICircularCage ParentCage { get; }

    }
}
