/*
 * A rectangular cage element owns longitudinal bars and transversal zones between its top and
 * bottom levels. It sums their masses and takes maxima of overlapping diameter and mandrel from
 * its zones, which the parent cage uses for inner sizes. It finds the thickest bar at a group
 * position, slot, side and bed. It places bar centres from the steel edge by stacking earlier beds
 * and the bars in earlier slots.
 */
using System;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public class RectangularCageElement : CageElement<IRectangularTransversalZone, IRectangularLongitudinalBar>, IRectangularCageElement
{
    public RectangularCageElement(IRectangularCage parentCage)
        : base(parentCage)
    {
    }

    public IRectangularCage ParentRectangularCage => ParentCage as IRectangularCage;

    public IRectangularCageElement GetCopy(IRectangularCage parent)
    {
        RectangularCageElement copy = new RectangularCageElement(parent);
        copy.Number = Number;
        copy.Ztop = Ztop;
        copy.Zbottom = Zbottom;
        // Longitudinal bars are copied before transversal zones, each bound to the new element.
        foreach (var longitudinalBar in _longitudinalBarItems)
        {
            copy.AddLongitudinalBar(longitudinalBar.GetCopy(copy), false);
        }

        foreach (var transversalZone in _transversalZoneItems)
        {
            copy.AddTransversalZone(transversalZone.GetCopy(copy));
        }
        return copy;
    }

    public override Mass GetMass()
    {
        Mass mass = Mass.Zero;
        foreach (var tz in _transversalZoneItems)
        {
            mass = mass + tz.GetMass();
        }

        foreach(var lb in _longitudinalBarItems)
        {
            mass = mass + lb.GetMass();
        }

        return mass;
    }

    /// <summary>
    /// Zero when no bar on that side matches the group, slot and bed.
    /// </summary>
    public Length GetMaxOverallDiameter(
        IBarGroupPosition barGroupPosition,
        EnumInGroupPosition positionInGroup,
        EnumSide side,
        int bedNumber)
    {
        double max = 0.0;
        foreach (var bar in _longitudinalBarItems)
        {
            if (bar.Side == side && bar.IsInGroupPosition(barGroupPosition, positionInGroup, bedNumber))
            {
                max = Math.Max(max, bar.BarType.OverallDiameter.Meters);
            }
        }
        return Length.FromMeters(max);
    }

    public Length GetDistanceFromSteelEdgeToCenterOfBar(IBarGroupPosition barGroupPosition,
        EnumInGroupPosition positionInGroup, EnumSide onSide, int bedNumber, Length zLevel)
    {
        double spaceLength = 0;
        double distanceFromSteelEdgeToCenterOfBar = 0.0;

        // Beds outside 1 to MaxNumberOfBedPerSize get no stacking space.
        if (bedNumber > 0 && bedNumber <= RectangularCage.MaxNumberOfBedPerSize)
        {
            for (int i = 1; i < bedNumber; i++)
            {
                var length = ParentRectangularCage.GetMaxGroupLength(onSide, i).Centimeters;
                // Each earlier bed adds its widest group length plus the minimum bed gap. e.g. bed
                // 3 with lengths 2.0 and 1.6 cm and a gap of 2.5 cm gives 8.6 cm. Sums are kept in
                // centimetres.
                spaceLength += length + ParentRectangularCage.CageProperties.MinimumDistanceBetweenBarBeds.Centimeters;
            }
        }
        // The order must have at least four entries. Slots 0 and 2 start a stack from the edge,
        // and slots 1 and 3 sit after the full diameter of slot 0 or 2.
        var positionOrder = BarGroupPosition.GetPositionningOrder(onSide);
        if (positionInGroup == positionOrder[0])
        {
            IRectangularLongitudinalBar barMaxdlb0 = barGroupPosition.GetLongitudinalBarWithMaxOverallDiameter(
                positionOrder[0], onSide,
                bedNumber, zLevel, zLevel);
            if (barMaxdlb0 != null)
            {
                distanceFromSteelEdgeToCenterOfBar = spaceLength + barMaxdlb0.BarType.OverallDiameter.Centimeters / 2;
            }
        }
        if (positionInGroup == positionOrder[1])
        {
            // A missing bar at the first slot counts as zero width.
            double barMaxdlb0 = barGroupPosition
                .GetLongitudinalBarWithMaxOverallDiameter(positionOrder[0], onSide, bedNumber, zLevel, zLevel)
                ?.BarType
                .OverallDiameter.Centimeters ?? 0;
            IRectangularLongitudinalBar barMaxdlb1 = barGroupPosition.
                GetLongitudinalBarWithMaxOverallDiameter(positionOrder[1], onSide, bedNumber, zLevel, zLevel);
            if (barMaxdlb1 != null)
            {
                // e.g. no bed offset, a slot-0 bar of 2.0 cm and a slot-1 bar of 1.6 cm give 2.0 +
                // 0.8 = 2.8 cm.
                distanceFromSteelEdgeToCenterOfBar = spaceLength + barMaxdlb0 + barMaxdlb1.BarType.OverallDiameter.Centimeters/2;
            }
        }

        #region case only on side
        if (positionInGroup == positionOrder[2])
        {
            IRectangularLongitudinalBar barMaxdlb2 = barGroupPosition.
                GetLongitudinalBarWithMaxOverallDiameter(positionOrder[2], onSide, bedNumber, zLevel, zLevel);
            if (barMaxdlb2 != null)
            {
                distanceFromSteelEdgeToCenterOfBar = spaceLength + barMaxdlb2.BarType.OverallDiameter.Centimeters/2;
            }
        }
        if (positionInGroup == positionOrder[3])
        {
            IRectangularLongitudinalBar barMaxdlb3 = barGroupPosition.
                GetLongitudinalBarWithMaxOverallDiameter(positionOrder[3], onSide, bedNumber, zLevel, zLevel);
            // Same for the third slot when measuring the fourth.
            double barMaxdlb2 = barGroupPosition
                .GetLongitudinalBarWithMaxOverallDiameter(positionOrder[2], onSide, bedNumber, zLevel, zLevel)
                ?.BarType
                .OverallDiameter.Centimeters ?? 0;
            if (barMaxdlb3 != null)
            {
                distanceFromSteelEdgeToCenterOfBar = spaceLength + barMaxdlb2 + barMaxdlb3.BarType.OverallDiameter.Centimeters/2;
            }
        }
        #endregion
        // Zero when the slot holds no bar or matches none of the four ordered slots.
        return Length.FromCentimeters(distanceFromSteelEdgeToCenterOfBar);
    }
    
    public Length GetMaxOverlappingMandrel()
    {
        double max = 0.0;
        foreach (var transversalZone in _transversalZoneItems)
        {
            max = Math.Max(max, transversalZone.GetMaxOverlappingMandrel().Meters);
        }
        return Length.FromMeters(max);
    }

    public IRectangularLongitudinalBar GetLongitudinalBarWithMaxOverallDiameter(
        IBarGroupPosition barGroupPosition,
        EnumInGroupPosition positionInGroup,
        EnumSide onSide,
        int bedNumber,
        Length fromTop,
        Length toBottom)
    {
        double max = 0;
        IRectangularLongitudinalBar? result = null;
        foreach (var bar in _longitudinalBarItems)
        {
            // Keeps bars whose range reaches the span between toBottom and fromTop, bounds
            // included. e.g. a bar from 1 to 3 matches a query of 2 to 2.
            if (bar.Ztop >= toBottom && bar.Zbottom <= fromTop && bar.Side == onSide &&
                bar.IsInGroupPosition(barGroupPosition, positionInGroup, bedNumber))
            {
                // The strict comparison keeps the first bar on ties and never picks a
                // zero-diameter bar, so the result is null when nothing matches.
                if (max < bar.BarType.OverallDiameter.Meters)
                {
                    max = Math.Max(max, bar.BarType.OverallDiameter.Meters);
                    result = bar;
                }
            }
        }
        return result;
    }

    public Length GetMaxOverlappingOverallDiameter()
    {
        double max = 0.0;
        foreach (var transversalZone in _transversalZoneItems)
        {
            max = Math.Max(max, transversalZone.GetMaxOverlappingOverallDiameter().Meters);
        }
        return Length.FromMeters(max);
    }

    public EnumSectionZone SelectedSectionZoneDisplayed { get; set; }
}
