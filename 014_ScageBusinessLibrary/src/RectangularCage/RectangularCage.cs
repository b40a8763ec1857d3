/*
 * Holds the rectangular cage's ordered group positions. It derives inner width, inner thickness
 * and coating from the cage properties, the wall geometry and the largest overlapping diameter and
 * mandrel of its elements. It spreads the group positions evenly across the width that remains.
 * Every change in the number of positions goes through SetBarItemsCount, which drops bars tied to
 * removed positions and recomputes positions. CopyFrom relies on that to create positions before
 * copied elements look them up by index. The cage also gives an average bar section, a steel mass
 * per wall volume and a lever-arm offset from area-weighted bar depths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public class RectangularCage : Cage<IRectangularCageElement, IRectangularTransversalZone,IRectangularLongitudinalBar>, IRectangularCage
{
    /// <summary>
    /// Upper bed number accepted when element code stacks beds on one side; beds above it get no
    /// stacking space.
    /// </summary>
    public static int MaxNumberOfBedPerSize = 3;
    
    /// <summary>
    /// Wall dimensions used for coating, the steel ratio and the lever arm, as opposed to the
    /// cage's own CageProperties.
    /// </summary>
    private readonly IRectangularSectionGeometry _wallGeom;
        
    public IRectangularCageResults CageResults
    {
        get;
        set; 
    }

    public RectangularCage(IRectangularSectionGeometry geom)
    {
        _wallGeom = geom;

        // Starts with no group positions, so position computing is a no-op until SetBarItemsCount
        // adds some.
        BarGroupPositionItems = new List<IBarGroupPosition>();
        CageProperties = new CageProperties(this);
    }
    
    public void CopyFrom(IRectangularCage cage)
    {
        HasChanged = cage.HasChanged;
        // Properties are copied first because inner width and thickness, which position computing
        // uses, read them.
        CageProperties = cage.CageProperties.GetCopy(this);

        // Group positions must exist before elements are copied, because copied cross-ties and
        // hoops resolve their PositionCode by index into this list. Equal counts keep the existing
        // position objects.
        SetBarItemsCount(cage.BarGroupPositionItems.Count, () => new BarGroupPosition(this));

        ConcretingColumnItems.Clear();
        foreach (var item in cage.ConcretingColumnItems)
        {
            AddConcretingColumn(item.GetCopy(this));
        }
        
        PersonnalizedLevels.Clear();
        foreach (var item in cage.PersonnalizedLevels)
        {
            // Levels are added as the same objects, not copied.
            PersonnalizedLevels.Add(item);
        }

        CageElementItems.Clear();
        foreach (var item in cage.CageElementItems)
        {
            // The copied elements replace any existing ones.
            CageElementItems.Add(item.GetCopy(this));
        }
        
        // Recomputed again here because SetBarItemsCount computed positions while the old elements
        // were still present.
        ComputeBarPositions();
    }

    public ICageProperties CageProperties { get; set; }

    // method to determine the average section of the longitudinal and transversal bar from the IRectangularCageElement
    protected override Area GetAverageSection()
    {
        double length = 0;
        foreach (IRectangularCageElement cageElement in CageElementItems)
        {
            foreach (IRectangularLongitudinalBar longitudinalBar in cageElement.GetLongitudinalBarItems())
            {
                // Longitudinal bars count once; transversal bars below count once per level of
                // their zone.
                length = length + longitudinalBar.GetTotalNeededBarLength().Meters;
            }

            foreach (IRectangularTransversalZone transversalZone in cageElement.GetTransversalZoneItems())
            {
                int numberOfLevel = transversalZone.GetTransversalLevels().Count;
                foreach (ICrossTie crossTie in transversalZone.CrossTieItems)
                {
                    // e.g. a cross-tie of 1.2 m in a zone with 10 levels adds 12 m.
                    length = length + crossTie.GetTotalNeededBarLength().Meters * numberOfLevel;
                }

                foreach (IHoop hoop in transversalZone.HoopItems)
                {
                    length = length + hoop.GetTotalNeededBarLength().Meters * numberOfLevel;
                }

                foreach (IStirrup stirrup in transversalZone.StirrupItems)
                {
                    length = length + stirrup.GetTotalNeededBarLength().Meters * numberOfLevel;
                }

                foreach (IHoop overLapping in transversalZone.OverlappingHoopItems)
                {
                    length = length + overLapping.GetTotalNeededBarLength().Meters * numberOfLevel;
                }
            }
        }

        // Section = mass / (steel density 7850 kg/m³ × total length); e.g. 78.5 kg over 100 m
        // gives 1e-4 m². A total length of zero gives zero (UnitsNet 5 takes no NaN).
        return length == 0 ? Area.Zero : Area.FromSquareMeters(GetMass().Kilograms / (Constants.Density.KilogramsPerCubicMeter * length));
    }

    /// <summary>
    /// Ordered left to right: LeftPosition is assigned by index. Index + 1 is the code that
    /// cross-ties and hoops store.
    /// </summary>
    public List<IBarGroupPosition> BarGroupPositionItems { get; }

    public override void ComputeBarPositions()
    {
        CalculateGroupBarPosition();
    }
    
    private void CalculateGroupBarPosition()
    {
        // Needed because GetAvailableWidthForGroupBarPosition reads the last item and would throw
        // on an empty list.
        if (BarGroupPositionItems.Count == 0)
        {
            return;
        }
        
        Length availableWidth = GetAvailableWidthForGroupBarPosition();
    
        double maxMandrel = 0.0;
        double maxOverallDiameter = 0.0;
        foreach (var ce in CageElementItems)
        {
            maxOverallDiameter = Math.Max(maxOverallDiameter, ce.GetMaxOverlappingOverallDiameter().Meters);
            maxMandrel = Math.Max(maxMandrel, ce.GetMaxOverlappingMandrel().Meters);
        }
    
        // The first centre clears the largest overlapping diameter and half the largest mandrel.
        var firstBarCenter = maxOverallDiameter + maxMandrel / 2;
        // With exactly one group position the step is zero, so that group sits at the first centre.
        var step = BarGroupPositionItems.Count > 1 ? availableWidth.Meters / (BarGroupPositionItems.Count - 1) : 0.0;
        for (int i = 0; i < BarGroupPositionItems.Count; i++)
        {
            // e.g. 4 positions, available width 0.9 m, diameter 0.012 m and mandrel 0.04 m give a
            // first centre of 0.032 m and a step of 0.3 m. That yields 0.032, 0.332, 0.632 and
            // 0.932 m.
            BarGroupPositionItems[i].LeftPosition = Length.FromMeters(firstBarCenter + i * step);
        }
    }
    
    public Length GetAvailableWidthForGroupBarPosition()
    {
        // Needs at least one group position; the last group's width on both sides is kept free at
        // the right end.
        return GetInnerWidth() - BarGroupPositionItems[^1].GetMaxGroupWidthForBothSide();
    }

    public Length GetInnerWidth()
    {
        double maxOverallDiameter = 0.0;
        double maxMandrel = 0.0;
        foreach (var ce in CageElementItems)
        {
            maxOverallDiameter = Math.Max(maxOverallDiameter, ce.GetMaxOverlappingOverallDiameter().Meters);
            maxMandrel = Math.Max(maxMandrel, ce.GetMaxOverlappingMandrel().Meters);
        }
        // Removes two diameters and one mandrel; e.g. width 1.0 m, diameter 0.012 m and mandrel
        // 0.04 m give 0.936 m. With no elements it equals Width.
        return CageProperties.Width - Length.FromMeters(maxOverallDiameter * 2.0) - Length.FromMeters(maxMandrel);
    }

    public Length GetInnerThickness()
    {
        double maxOverallDiameter = 0.0;
        foreach (var ce in CageElementItems)
        {
            maxOverallDiameter = Math.Max(maxOverallDiameter, ce.GetMaxOverlappingOverallDiameter().Meters);
        }
        // Removes one diameter per face; with no elements it equals Thickness.
        return CageProperties.Thickness - 2 * Length.FromMeters(maxOverallDiameter);
    }

    public Length GetBarMinimalSideDistance(IBar bar)
    {
        if (bar.BarGroupPosition == null)
        {
            // Zero (UnitsNet 5 takes no NaN) marks a bar that belongs to no group, so it is never compared as a real
            // distance.
            return Length.Zero;
        }
        // The result is the clear gap to the nearer neighbouring group. An end group has one side
        // left at double.MaxValue, and a lone group returns double.MaxValue metres.
        var index = BarGroupPositionItems.IndexOf(bar.BarGroupPosition);
        
        double spaceLeft = double.MaxValue;
        double spaceRight = double.MaxValue;

        if (index > 0)
        {
            var neighborLeft = BarGroupPositionItems[index - 1];
            var gapLeft = bar.BarGroupPosition.LeftPosition.Meters - neighborLeft.LeftPosition.Meters;
            var currentRadius = (Math.Max(bar.BarGroupPosition.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.LowerLeft).Meters, bar.BarGroupPosition.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.UpperLeft).Meters))/2.0;
            // The left neighbour takes half its left-side diameter plus its full right-side
            // diameter, while this group takes half of its left side.
            var neighborRadius = (Math.Max(neighborLeft.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.LowerLeft).Meters, neighborLeft.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.UpperLeft).Meters))/2.0
                                 + Math.Max(neighborLeft.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.LowerRight).Meters, neighborLeft.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.UpperRight).Meters);
            // e.g. centres 0.3 m apart, this group's half-width 0.01 m and the neighbour's 0.01 +
            // 0.016 m leave 0.264 m.
            spaceLeft = gapLeft - currentRadius - neighborRadius;
        }

        if (index < BarGroupPositionItems.Count - 1)
        {
            var neighborRight = BarGroupPositionItems[index + 1];
            var gapRight = neighborRight.LeftPosition.Meters - bar.BarGroupPosition.LeftPosition.Meters;
            // Toward the right, this group takes half its left side plus its full right side, and
            // the neighbour only half its left side.
            var currentRadius = (Math.Max(bar.BarGroupPosition.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.LowerLeft).Meters, bar.BarGroupPosition.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.UpperLeft).Meters))/2.0
                                 + Math.Max(bar.BarGroupPosition.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.LowerRight).Meters, bar.BarGroupPosition.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.UpperRight).Meters);
            var neighborRadius = (Math.Max(neighborRight.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.LowerLeft).Meters, neighborRight.GetMaxOverallDiameterForBothSide(EnumInGroupPosition.UpperLeft).Meters))/2.0;

            spaceRight = gapRight - currentRadius - neighborRadius;
        }

        return Length.FromMeters(Math.Min(spaceLeft, spaceRight));
    }
    
    public Length GetCoating()
    {
        // e.g. wall 0.40 m, cage thickness 0.36 m and diameter 0.012 m give an inner thickness of
        // 0.336 m and a coating of 0.032 m.
        return (_wallGeom.Thickness - GetInnerThickness()) / 2.0;
    }

    public int GetMaxNumberOfLongitudinalBars(EnumSide side)
    {
        // Counts bars on the given side per element and keeps the largest count; with no elements
        // Enumerable.Max throws.
        return CageElementItems.Max(x => 
            x.GetLongitudinalBarItems().Where(y => y.Side== side).Count());
    }

    public Length GetMaxGroupLength(EnumSide side, int bedNumber)
    {
        // Zero when there are no group positions.
        double max = 0.0;
        foreach (var item in BarGroupPositionItems)
        {
            max = Math.Max(item.GetGroupLength(side, bedNumber).Meters, max);
        }

        return Length.FromMeters(max);
    }

    public void SetBarItemsCount(int length, Func<IBarGroupPosition> getNewBarGroupPosition)
    {
        // Equal counts leave the list and the bars untouched, and no recompute happens.
        if (length == BarGroupPositionItems.Count)
        {
            return;
        }
        if (getNewBarGroupPosition == null)
        {
            return;
        }
        if (length < 0)
        {
            // Negative counts are treated as zero.
            length = 0;
        }
        if (BarGroupPositionItems.Count < length)
        {
            while (BarGroupPositionItems.Count < length)
            {
                BarGroupPositionItems.Add(getNewBarGroupPosition());
            }
        }
        else
        {
            while (length < BarGroupPositionItems.Count)
            {
                // Positions are removed from the end, so the leftmost ones keep their indices and
                // codes.
                BarGroupPositionItems.RemoveAt(BarGroupPositionItems.Count - 1);
            }
        }

        foreach (var ce in CageElementItems)
        {
            foreach (var lb in ce.GetLongitudinalBarItems())
            {
                for (int i = 0; i < lb.BarItems.Count; )
                {
                    // Bars whose group position was removed are dropped. The index only advances
                    // when nothing is removed, so no bar is skipped.
                    if (BarGroupPositionItems.IndexOf(lb.BarItems[i].BarGroupPosition) == -1)
                    {
                        lb.BarItems.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        ComputeBarPositions();
    }

    public override double SteelConcreteRatio
    {
        get
        {
            // Steel mass per wall volume in kg/m³; e.g. 150 kg over 1.0 × 0.4 × 3.0 m gives 125
            // kg/m³.
            return GetMass().Kilograms / (_wallGeom.Width.Meters * _wallGeom.Thickness.Meters * GetHeight().Meters);
        }
    }

    public int IndexOfGroupPosition(IBarGroupPosition groupPosition)
    {
        // -1 when the position is not in this cage.
        return BarGroupPositionItems.IndexOf(groupPosition);
    }

  
    /// <summary>
    /// The outputs come from area-weighted bar-centre depths measured from the face, coating plus
    /// half the diameter. offset is cotθ times half the lever arm, and the side distances are the
    /// smallest weighted depths found for each side.
    /// </summary>
    public void CalculateOffsetLength(double cotTheta, out Length offset, out Length leftDistance, out Length rightDistance)
    {
        Length coating = GetCoating();
        double left = 0.0;
        double leftSection = 0.0;
        double right = 0.0;
        double rightSection = 0.0;

        // These stay at double.MaxValue when no bars are found, and then come out as that many
        // metres.
        double minDistanceToBarCenter = double.MaxValue, cumulLeftDistanceToBarCenter = double.MaxValue, cumulRightDistanceToBarCenter = double.MaxValue, 
            leftDistToBarCenter = double.MaxValue, rightDistToBarCenter = double.MaxValue;
        foreach (var ce in CageElementItems)
        {
            foreach (var longitudinalBar in ce.GetLongitudinalBarItems())
            {
                // The bars found at each bar's top level and then those at its bottom level are
                // gathered, each pass adding their weight into the running sums.
                IEnumerable<IRectangularLongitudinalBar>? barAtTopPos = GetLongitudinalBarAt(longitudinalBar.Ztop);
                foreach (var bar in barAtTopPos)
                {
                    // Section × depth, so sum/section below gives the area-weighted mean depth.
                    double weightedDistance = bar.BarType.NominalSection.SquareMeters * (coating.Meters + bar.BarType.OverallDiameter.Meters / 2.0);
                    double barSection = bar.BarType.NominalSection.SquareMeters;
                    
                    if (bar.Side == EnumSide.Left)
                    {
                        left += weightedDistance;
                        leftSection += barSection;
                    }
                    else
                    {
                        right += weightedDistance;
                        rightSection += barSection;
                    }
                }
                // The sums are never reset, so each ratio covers every bar gathered so far across
                // all elements and levels.
                leftDistToBarCenter = leftSection > 0 ? left / leftSection : double.MaxValue;
                rightDistToBarCenter = rightSection > 0 ? right / rightSection : double.MaxValue;
                
                // Only the smallest mean depth seen over all passes is kept.
                minDistanceToBarCenter = Math.Min(minDistanceToBarCenter, Math.Min(leftDistToBarCenter, rightDistToBarCenter));
                cumulLeftDistanceToBarCenter = Math.Min(cumulLeftDistanceToBarCenter, leftDistToBarCenter);
                cumulRightDistanceToBarCenter = Math.Min(cumulRightDistanceToBarCenter, rightDistToBarCenter);

                
                foreach (var bar in GetLongitudinalBarAt(longitudinalBar.Zbottom))
                {
                    double weightedDistance = bar.BarType.NominalSection.SquareMeters * (coating.Meters + bar.BarType.OverallDiameter.Meters / 2.0);
                    double barSection = bar.BarType.NominalSection.SquareMeters;
                    
                    if (bar.Side == EnumSide.Left)
                    {
                        left += weightedDistance;
                        leftSection += barSection;
                    }
                    else
                    {
                        right += weightedDistance;
                        rightSection += barSection;
                    }
                }
                leftDistToBarCenter = leftSection > 0 ? left / leftSection : double.MaxValue;
                rightDistToBarCenter = rightSection > 0 ? right / rightSection : double.MaxValue;
                
                minDistanceToBarCenter = Math.Min(minDistanceToBarCenter, Math.Min(leftDistToBarCenter, rightDistToBarCenter));
                cumulLeftDistanceToBarCenter = Math.Min(cumulLeftDistanceToBarCenter, leftDistToBarCenter);
                cumulRightDistanceToBarCenter = Math.Min(cumulRightDistanceToBarCenter, rightDistToBarCenter);
            }
        }

        // Lever arm is 0.9 of the effective depth; e.g. wall 0.40 m and depth 0.04 m give 0.324 m,
        // and with cotθ = 1 an offset of 0.162 m.
        double lr = 0.9 * (_wallGeom.Thickness.Meters - minDistanceToBarCenter);
        offset = Length.FromMeters(cotTheta * lr / 2);
        leftDistance = Length.FromMeters(cumulLeftDistanceToBarCenter);
        rightDistance = Length.FromMeters(cumulRightDistanceToBarCenter);
    }
}
