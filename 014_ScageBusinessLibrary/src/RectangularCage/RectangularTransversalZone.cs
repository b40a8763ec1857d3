/*
 * Models one transversal zone of a rectangular cage: a single level made of overlapping hoops,
 * hoops, stirrups and cross ties, repeated along the zone at Spacing. GetCopy deep-copies every
 * item into another cage element. GetMass multiplies the mass of one level by the level count from
 * GetTransversalLevels. GetTranversalAvailableSection gives the transverse steel area per metre of
 * height. The mandrel and diameter helpers report maxima over the overlapping hoops only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage
{
    [Serializable]
    public class RectangularTransversalZone : TransversalZone, IRectangularTransversalZone
    {
        public RectangularTransversalZone(IRectangularCageElement parentCageElement): base(parentCageElement)
        { 
            OverlappingHoopItems = new List<IHoop>();
            HoopItems = new List<IHoop>();
            StirrupItems = new List<IStirrup>();
            CrossTieItems = new List<ICrossTie>();
        }

        public IRectangularCage ParentRectangularCage { get { return ParentCage as IRectangularCage; } }
        public IRectangularCageElement ParentRectangularCageElement { get { return ParentCageElement as IRectangularCageElement; } }

        /// <summary>
        /// Ztop and Spacing are set first. Each item is then copied against the new zone's
        /// ParentCage, the cage of the given parent element, so the copies point at that cage
        /// rather than at this zone's cage.
        /// </summary>
        public IRectangularTransversalZone GetCopy(IRectangularCageElement parent)
        {
            var transversalZone = new RectangularTransversalZone(parent)
            {
                // parent of bars must be redefined by en explicite constructor invocation because not guaranteed that parent of this object and next copied object will be the same...
                Ztop = Ztop,
                Spacing = Spacing
            };

            foreach (var hoopItem in OverlappingHoopItems)
            {
                transversalZone.OverlappingHoopItems.Add(hoopItem.GetCopy(transversalZone.ParentCage as IRectangularCage));
            }
            foreach (var hoopItem in HoopItems)
            {
                transversalZone.HoopItems.Add(hoopItem.GetCopy(transversalZone.ParentCage as IRectangularCage));
            }
            foreach (var strirrupItem in StirrupItems)
            {
                transversalZone.StirrupItems.Add(strirrupItem.GetCopy(transversalZone.ParentCage as IRectangularCage));
            }
            foreach (var crossTieItem in CrossTieItems)
            {
                transversalZone.CrossTieItems.Add(crossTieItem.GetCopy(transversalZone.ParentCage as IRectangularCage));
            }

            return transversalZone;
        }

        /// <summary>
        /// Example: 12 levels of 3.2 kg give 38.4 kg; an empty zone weighs zero whatever the level
        /// count.
        /// </summary>
        public override Mass GetMass()
        {
            // number of transversal levels
            var n = GetTransversalLevels().Count;

            // mass of one level
            var oneLevelMass = Mass.Zero;

            foreach (var hoopItem in OverlappingHoopItems)
                oneLevelMass += hoopItem.GetMass(); 

            foreach (var hoopItem in HoopItems)
                oneLevelMass += hoopItem.GetMass();  

            foreach (var stirrupItem in StirrupItems)
                oneLevelMass += stirrupItem.GetMass();

            foreach (var crossTieItem in CrossTieItems)
                oneLevelMass += crossTieItem.GetMass();

            return oneLevelMass * n;
        }

        public List<IHoop> OverlappingHoopItems { get; }

        public List<IHoop> HoopItems { get; }

        public List<IStirrup> StirrupItems { get; }

        public List<ICrossTie> CrossTieItems { get; }

        /// <summary>
        /// Returns zero when there are no overlapping hoops or none of them has a folding.
        /// </summary>
        public Length GetMaxOverlappingMandrel()
        {
            var maxMandrel = 0d;

            foreach (var hoopItem in OverlappingHoopItems)
            {
                if (hoopItem.Folding != null)
                    maxMandrel = Math.Max(maxMandrel, hoopItem.Folding.Mandrel.Meters);
            }

            return Length.FromMeters(maxMandrel);
        }

        /// <summary>
        /// Returns zero for an empty list.
        /// </summary>
        public Length GetMaxOverlappingOverallDiameter()
        {
            var maxOverallDiam = 0d;

            foreach (var hoopItem in OverlappingHoopItems)
            {
                maxOverallDiam = Math.Max(maxOverallDiam, hoopItem.BarType.OverallDiameter.Meters);
            }

            return Length.FromMeters(maxOverallDiam);
        }

        /// <summary>
        /// Each hoop and overlapping hoop counts twice, and each cross tie and stirrup once. The
        /// sum in cm² is divided by Spacing in metres, so the value is in effect cm² per metre.
        /// Example: two Ø10 hoops of 0.785 cm² and one Ø10 cross tie at 0.15 m spacing give 3.925 /
        /// 0.15 ≈ 26.2. A zero Spacing gives infinity or NaN rather than an exception.
        /// </summary>
        public override Area GetTranversalAvailableSection()
        {
            var areaValue = 0.0;

            foreach (var hoopItem in OverlappingHoopItems)
            {
                areaValue += 2d * hoopItem.BarType.NominalSection.SquareCentimeters;
            }

            foreach (var hoopItem in HoopItems)
            {
                areaValue += 2d * hoopItem.BarType.NominalSection.SquareCentimeters;
            }

            foreach (var crossTieItem in CrossTieItems)
            {
                areaValue += crossTieItem.BarType.NominalSection.SquareCentimeters;
            }

            foreach (var stirrupItem in StirrupItems)
            {
                areaValue += stirrupItem.BarType.NominalSection.SquareCentimeters;
            }

            areaValue /= Spacing.Meters;

            return Area.FromSquareCentimeters(areaValue);
        }
    }
}
