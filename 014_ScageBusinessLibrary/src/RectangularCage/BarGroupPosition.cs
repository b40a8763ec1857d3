/*
 * Describes one bar group position across a rectangular cage and computes where its bars sit. A
 * group has two columns of up to two bars each, on the left or right side, stacked in numbered
 * beds. Each slot's size is the largest bar diameter that any cage element puts there.
 * GetGroupWidth spaces the columns so no pair touches, and GetGroupLength gives the column height.
 * GetPositionedBars turns both into bar centres, stepping inward bed by bed.
 */
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public class BarGroupPosition : IBarGroupPosition
{
    /// <summary>
    /// The runtime serializer skips this reference. Every diameter and bar lookup goes through its
    /// CageElementItems, and GetPositionedBars also reads its thickness and bed spacing.
    /// </summary>
    [NonSerialized]
    private readonly IRectangularCage _parentCage;

    public BarGroupPosition(IRectangularCage parentCage)
    {
        _parentCage = parentCage;
    }

    public UnitsNet.Length LeftPosition { get; set; }

    public UnitsNet.Length DistanceFromSide { get; set; }

    /// <summary>
    /// Callers treat indexes 0 and 2 as the slots at the side and 1 and 3 as the slots stacked on
    /// them. The Lower slots come first on the left side and the Upper slots on the right.
    /// </summary>
    public static EnumInGroupPosition[] GetPositionningOrder(EnumSide side)
    {
        return side == EnumSide.Left
            ? new[] { EnumInGroupPosition.LowerLeft, EnumInGroupPosition.UpperLeft, EnumInGroupPosition.LowerRight, EnumInGroupPosition.UpperRight }
            : new[] { EnumInGroupPosition.UpperLeft, EnumInGroupPosition.LowerLeft, EnumInGroupPosition.UpperRight, EnumInGroupPosition.LowerRight };
    }

    /// <summary>
    /// Each column's height is its side diameter plus its stacked diameter, and the taller column
    /// wins; an empty slot counts as 0. Example: 20 mm and 16 mm against 25 mm alone gives 36 mm.
    /// </summary>
    public UnitsNet.Length GetGroupLength(EnumSide onSide, int bedNumber)
    {
        EnumInGroupPosition[] order = GetPositionningOrder(onSide);
        double diamLowerInSideFirst = GetMaxOverallDiameter(order[0], onSide, bedNumber).Meters;
        double diamLowerInSideSecond = GetMaxOverallDiameter(order[2], onSide, bedNumber).Meters;
        double diamUpperInSideFirst = GetMaxOverallDiameter(order[1], onSide, bedNumber).Meters;
        double diamUpperInSideSecond = GetMaxOverallDiameter(order[3], onSide, bedNumber).Meters;

        double length1 = diamLowerInSideFirst + diamUpperInSideFirst;
        double length2 = diamLowerInSideSecond + diamUpperInSideSecond;
        return UnitsNet.Length.FromMeters(Math.Max(length1, length2));
    }

    /// <summary>
    /// Returns the centre-to-centre distance between the two columns that keeps each bar of one
    /// column clear of each bar of the other. Example: 20 mm bars in all four slots give 20 mm from
    /// the same-level pairs. The diagonals are 20 mm apart vertically, equal to their radius sum,
    /// so they add nothing.
    /// </summary>
    public UnitsNet.Length GetGroupWidth(EnumSide onSide, int bedNumber)
    {
        EnumInGroupPosition[] positioning = GetPositionningOrder(onSide);

        double diamLowerInSideFirst = GetMaxOverallDiameter(positioning[0], onSide, bedNumber).Meters;
        double diamLowerInSideSecond = GetMaxOverallDiameter(positioning[2], onSide, bedNumber).Meters;
        double diamUpperInSideFirst = GetMaxOverallDiameter(positioning[1], onSide, bedNumber).Meters;
        double diamUpperInSideSecond = GetMaxOverallDiameter(positioning[3], onSide, bedNumber).Meters;

        // If either column has no bar there is nothing to space, so the width is 0 even when the
        // other column is full.
        if (Math.Max(diamLowerInSideFirst, diamUpperInSideFirst) == 0 ||
            Math.Max(diamLowerInSideSecond, diamUpperInSideSecond) == 0)
        {
            return UnitsNet.Length.FromMeters(0);
        }

        // Centre heights measured from the side. The side bar's centre is half its diameter up.
        // The stacked bar sits on top of it, or half its own diameter up when the side slot is
        // empty. NaN marks an absent bar and is never used, because each pair below needs both
        // diameters positive.
        double yLowerFirst = diamLowerInSideFirst > 0 ? diamLowerInSideFirst / 2 : double.NaN;
        double yUpperFirst =
            diamUpperInSideFirst > 0 ? diamLowerInSideFirst > 0 ? diamLowerInSideFirst + diamUpperInSideFirst / 2 : diamUpperInSideFirst / 2 : double.NaN;
        double yLowerSecond = diamLowerInSideSecond > 0 ? diamLowerInSideSecond / 2 : double.NaN;
        double yUpperSecond =
            diamUpperInSideSecond > 0 ? diamLowerInSideSecond > 0 ? diamLowerInSideSecond + diamUpperInSideSecond / 2 : diamUpperInSideSecond / 2 : double.NaN;

        // Every pair present in both columns is checked: lower–lower, upper–upper and the two
        // diagonals. The largest tangent distance sets the width, so no pair overlaps.
        double width = 0;
        if (diamLowerInSideFirst > 0 && diamLowerInSideSecond > 0)
        {
            width = Math.Max(width, TangentDx(diamLowerInSideFirst, yLowerFirst, diamLowerInSideSecond,
                yLowerSecond));
        }

        if (diamUpperInSideFirst > 0 && diamUpperInSideSecond > 0)
        {
            width = Math.Max(width, TangentDx(diamUpperInSideFirst, yUpperFirst, diamUpperInSideSecond,
                yUpperSecond));
        }

        if (diamLowerInSideFirst > 0 && diamUpperInSideSecond > 0)
        {
            width = Math.Max(width, TangentDx(diamLowerInSideFirst, yLowerFirst, diamUpperInSideSecond, yUpperSecond));
        }

        if (diamUpperInSideFirst > 0 && diamLowerInSideSecond > 0)
        {
            width = Math.Max(width, TangentDx(diamUpperInSideFirst, yUpperFirst, diamLowerInSideSecond,
                yLowerSecond));
        }

        return UnitsNet.Length.FromMeters(width);
    }

    /// <summary>
    /// Horizontal centre distance at which two circles just touch, found by Pythagoras on the
    /// radius sum. A vertical offset at or beyond that sum needs no gap and yields 0. Example:
    /// radii 10 mm and 8 mm, offset 10 mm give sqrt(18² − 10²) ≈ 15 mm.
    /// </summary>
    private static double TangentDx(double diam1, double y1, double diam2, double y2)
    {
        double sumR = (diam1 / 2) + (diam2 / 2);
        double absDy = Math.Abs(y1 - y2);
        return absDy < sumR ? Math.Sqrt(sumR * sumR - absDy * absDy) : 0;
    }

    /// <summary>
    /// Works in centimetres. The starting ordinate is the cage's inner thickness on the left side
    /// and 0 on the right. offset moves it inward, by subtraction on the left and addition on the
    /// right. Only slots holding a bar within the fromTop to toBottom range appear in the result.
    /// </summary>
    public IReadOnlyDictionary<EnumInGroupPosition, PositionedBar> GetPositionedBars(EnumSide side, int bedNumber, UnitsNet.Length fromTop,
        UnitsNet.Length toBottom)
    {
        Dictionary<EnumInGroupPosition, PositionedBar> result = new();

        double cy0 = side == EnumSide.Left ? _parentCage.GetInnerThickness().Centimeters : 0.0;
        Func<double, double, double> offset = side == EnumSide.Left ? (a, b) => a - b : (a, b) => a + b;

        // Each earlier bed pushes the start past the cage's largest group length for that bed plus
        // the minimum bed spacing, and a bed outside 1 to the maximum keeps the side's start.
        // Example: left, thickness 50 cm, bed 2, bed 1 length 3.6 cm, spacing 10 cm gives 36.4 cm.
        if (bedNumber > 0 && bedNumber <= RectangularCage.MaxNumberOfBedPerSize)
        {
            for (int bed = 1; bed < bedNumber; bed++)
            {
                cy0 = offset(cy0, _parentCage.GetMaxGroupLength(side, bed).Centimeters);
                cy0 = offset(cy0, _parentCage.CageProperties.MinimumDistanceBetweenBarBeds.Centimeters);
            }
        }

        EnumInGroupPosition[] positioningOrder = GetPositionningOrder(side);
        double leftCenterX = LeftPosition.Centimeters;
        // GetGroupWidth ignores fromTop and toBottom and uses every element's largest diameter per
        // slot.
        double rightCenterX = LeftPosition.Centimeters + GetGroupWidth(side, bedNumber).Centimeters;

        AddColumnBars(result, positioningOrder[0], positioningOrder[1], leftCenterX, cy0, offset, side, bedNumber, fromTop, toBottom);
        AddColumnBars(result, positioningOrder[2], positioningOrder[3], rightCenterX, cy0, offset, side, bedNumber, fromTop, toBottom);

        return result;
    }

    // Écrit dans `result` l'index "lower" et (s'il y en a un) l'index "upper" d'une colonne de la
    // cage.
    //   firstPosition  = index de la barre la plus basse de la colonne (côté du bord, startY).
    //   secondPosition = index de la barre au-dessus.
    //   offset(startY, demi) doit faire remonter le bord vers l'intérieur de la cage (côté Left :
    //   startY − demi, côté Right : startY + demi), de sorte que le bord intérieur de la barre
    //   "lower" soit à startY.
    private void AddColumnBars(IDictionary<EnumInGroupPosition, PositionedBar> result, EnumInGroupPosition firstPosition,
        EnumInGroupPosition secondPosition, double centerX, double startY, Func<double, double, double> offset, EnumSide side, int bedNumber,
        UnitsNet.Length fromTop, UnitsNet.Length toBottom)
    {
        // Stays 0 when the side slot is empty, so a stacked bar then sits directly at startY.
        double heightUsedFromBottomCm = 0.0;

        IRectangularLongitudinalBar? firstBar = GetLongitudinalBarWithMaxOverallDiameter(firstPosition, side, bedNumber, fromTop, toBottom);
        if (firstBar is not null)
        {
            double firstDiameterCm = firstBar.BarType.OverallDiameter.Centimeters;
            double firstCenterY = offset(startY, firstDiameterCm / 2.0);
            result[firstPosition] = new PositionedBar(firstPosition, firstBar,
                UnitsNet.Length.FromCentimeters(centerX), UnitsNet.Length.FromCentimeters(firstCenterY),
                UnitsNet.Length.FromCentimeters(firstDiameterCm / 2.0));
            heightUsedFromBottomCm = firstDiameterCm;
        }

        IRectangularLongitudinalBar? secondBar = GetLongitudinalBarWithMaxOverallDiameter(secondPosition, side, bedNumber, fromTop, toBottom);
        if (secondBar is not null)
        {
            double secondDiameterCm = secondBar.BarType.OverallDiameter.Centimeters;
            double secondCenterY = offset(startY, heightUsedFromBottomCm + secondDiameterCm / 2.0);
            result[secondPosition] = new PositionedBar(secondPosition, secondBar,
                UnitsNet.Length.FromCentimeters(centerX), UnitsNet.Length.FromCentimeters(secondCenterY),
                UnitsNet.Length.FromCentimeters(secondDiameterCm / 2.0));
        }
    }

    /// <summary>
    /// Returns 0 when no element has a bar in this slot, and the width and length calculations read
    /// that as an empty slot.
    /// </summary>
    public UnitsNet.Length GetMaxOverallDiameter(EnumInGroupPosition positionInGroup, EnumSide onSide, int bedNumber)
    {
        double max = 0.0;
        foreach (IRectangularCageElement item in _parentCage.CageElementItems)
        {
            max = Math.Max(max, item.GetMaxOverallDiameter(this, positionInGroup, onSide, bedNumber).Meters);
        }

        return UnitsNet.Length.FromMeters(max);
    }

    /// <summary>
    /// Outer width of the widest group over all elements, beds 1 to the maximum and both sides.
    /// </summary>
    public UnitsNet.Length GetMaxGroupOverallWidthForBothSide(UnitsNet.Length fromTop, UnitsNet.Length toBottom)
    {
        double max = 0.0;
        foreach (IRectangularCageElement cageElement in _parentCage.CageElementItems)
        {
            double leftMax = 0.0;
            double rightMax = 0.0;

            for (int i = 1; i <= RectangularCage.MaxNumberOfBedPerSize; i++)
            {
                leftMax = Math.Max(leftMax, GetMaxGroupOverallWidth(cageElement, EnumSide.Left, i, fromTop, toBottom).Meters);
            }

            for (int i = 1; i <= RectangularCage.MaxNumberOfBedPerSize; i++)
            {
                rightMax = Math.Max(rightMax, GetMaxGroupOverallWidth(cageElement, EnumSide.Right, i, fromTop, toBottom).Meters);
            }

            max = Math.Max(max, Math.Max(leftMax, rightMax));
        }

        return UnitsNet.Length.FromMeters(max);
    }

    /// <summary>
    /// Adds to the centre spacing the largest radius in each column of this element's bars. The
    /// slots are read as LowerLeft/UpperLeft and LowerRight/UpperRight whatever the side. Example:
    /// spacing 20 mm with 10 mm radii in both columns gives 40 mm.
    /// </summary>
    private UnitsNet.Length GetMaxGroupOverallWidth(IRectangularCageElement cageElement, EnumSide onSide, int bedNumber,
        UnitsNet.Length fromTop, UnitsNet.Length toBottom)
    {
        UnitsNet.Length groupWidth = GetGroupWidth(onSide, bedNumber);
        IRectangularLongitudinalBar? lower1 =
            cageElement.GetLongitudinalBarWithMaxOverallDiameter(this, EnumInGroupPosition.LowerLeft, onSide, bedNumber, fromTop, toBottom);
        IRectangularLongitudinalBar? lower2 =
            cageElement.GetLongitudinalBarWithMaxOverallDiameter(this, EnumInGroupPosition.LowerRight, onSide, bedNumber, fromTop, toBottom);
        IRectangularLongitudinalBar? upper1 =
            cageElement.GetLongitudinalBarWithMaxOverallDiameter(this, EnumInGroupPosition.UpperLeft, onSide, bedNumber, fromTop, toBottom);
        IRectangularLongitudinalBar? upper2 =
            cageElement.GetLongitudinalBarWithMaxOverallDiameter(this, EnumInGroupPosition.UpperRight, onSide, bedNumber, fromTop, toBottom);

        double r1 = (lower1?.BarType?.OverallDiameter.Meters / 2 ?? 0);
        double r2 = (upper1?.BarType?.OverallDiameter.Meters / 2 ?? 0);
        UnitsNet.Length sum1 = UnitsNet.Length.FromMeters(Math.Max(r1, r2));

        double r3 = (lower2?.BarType?.OverallDiameter.Meters / 2 ?? 0);
        double r4 = (upper2?.BarType?.OverallDiameter.Meters / 2 ?? 0);
        UnitsNet.Length sum2 = UnitsNet.Length.FromMeters(Math.Max(r3, r4));


        return sum1 + sum2 + groupWidth;
    }


    /// <summary>
    /// Only a strictly larger diameter replaces the current pick, so ties go to the earliest
    /// element. Null is returned when no element gives a bar with a positive diameter.
    /// </summary>
    public IRectangularLongitudinalBar? GetLongitudinalBarWithMaxOverallDiameter(EnumInGroupPosition positionInGroup, EnumSide onSide,
        int bedNumber, UnitsNet.Length fromTop, UnitsNet.Length toBottom)
    {
        double max = 0.0;
        IRectangularLongitudinalBar? result = null;
        foreach (IRectangularCageElement item in _parentCage.CageElementItems)
        {
            IRectangularLongitudinalBar? longitudinalBar =
                item.GetLongitudinalBarWithMaxOverallDiameter(this, positionInGroup, onSide, bedNumber, fromTop, toBottom);

            if (longitudinalBar is null)
            {
                continue;
            }

            if (max < longitudinalBar.BarType.OverallDiameter.Meters)
            {
                max = longitudinalBar.BarType.OverallDiameter.Meters;
                result = longitudinalBar;
            }
        }

        return result;
    }

    /// <summary>
    /// Widest column spacing over every bed on both sides, which AbstractHoop adds at its end
    /// position to the hoop's width.
    /// </summary>
    public UnitsNet.Length GetMaxGroupWidthForBothSide()
    {
        double max = 0.0;

        for (int i = 1; i <= RectangularCage.MaxNumberOfBedPerSize; i++)
        {
            max = Math.Max(
                Math.Max(GetGroupWidth(EnumSide.Left, i).Meters, GetGroupWidth(EnumSide.Right, i).Meters), max);
        }

        return UnitsNet.Length.FromMeters(max);
    }

    public UnitsNet.Length GetMaxOverallDiameterForBothSide(EnumInGroupPosition inGroupPosition)
    {
        double max = 0.0;

        for (int i = 1; i <= RectangularCage.MaxNumberOfBedPerSize; i++)
        {
            max = Math.Max(
                Math.Max(GetMaxOverallDiameter(inGroupPosition, EnumSide.Left, i).Meters, GetMaxOverallDiameter(inGroupPosition, EnumSide.Right, i).Meters), max);
        }
        
        return UnitsNet.Length.FromMeters(max);
    }
}
