/*
 * Scans a whole rectangular cage for overlapping bars. For each cage element it takes that
 * element's upper and lower levels. It then positions the bars for each group position, each bed
 * from 1 to the maximum and both sides, and passes them to BarOverlapDetector. The same bars can
 * be reported once per element whose level range selects them. HasOverlap reruns the full scan on
 * each call.
 */
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.RectangularCage;

public class CageOverlapChecker
{
    /// <summary>
    /// Penetrations up to 0.1 mm go unreported.
    /// </summary>
    public static readonly UnitsNet.Length DefaultTolerance = UnitsNet.Length.FromMillimeters(0.1);

    private readonly IRectangularCage _cage;
    private readonly UnitsNet.Length _tolerance;

    public CageOverlapChecker(IRectangularCage cage) : this(cage, DefaultTolerance)
    {
    }

    public CageOverlapChecker(IRectangularCage cage, UnitsNet.Length tolerance)
    {
        _cage = cage;
        _tolerance = tolerance;
    }

    public IReadOnlyList<BarOverlap> FindOverlaps()
    {
        List<BarOverlap> overlaps = new();
        if (_cage is null)
        {
            return overlaps;
        }

        foreach (IRectangularCageElement element in _cage.CageElementItems)
        {
            UnitsNet.Length fromTop = element.GetUpperLevel();
            UnitsNet.Length toBottom = element.GetLowerLevel();

            foreach (IBarGroupPosition groupPosition in _cage.BarGroupPositionItems)
            {
                for (int bed = 1; bed <= RectangularCage.MaxNumberOfBedPerSize; bed++)
                {
                    overlaps.AddRange(BarOverlapDetector.Detect(
                        groupPosition.GetPositionedBars(EnumSide.Left, bed, fromTop, toBottom), _tolerance));
                    overlaps.AddRange(BarOverlapDetector.Detect(
                        groupPosition.GetPositionedBars(EnumSide.Right, bed, fromTop, toBottom), _tolerance));
                }
            }
        }

        return overlaps;
    }

    public bool HasOverlap() => FindOverlaps().Count > 0;
}
