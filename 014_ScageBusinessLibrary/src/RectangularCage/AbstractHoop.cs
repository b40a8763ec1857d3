/*
 * Base class for a hoop bar of a rectangular cage, drawn between a start and an end bar group
 * position. Subclasses supply those positions, the position code and GetCopy, and FillCopy carries
 * the code into the copy. The hoop is measured as a rectangle. Its height is the cage's inner
 * thickness plus one bar diameter. Its width is the gap between the two LeftPosition values plus
 * the end position's widest column spacing, the folding mandrel and one diameter.
 */
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public abstract class AbstractHoop : SteelBarObject, IHoop
{
    protected AbstractHoop(IRectangularCage parentCage, IBarType barType, IHoopFolding folding) : base(parentCage,
        barType)
    {
        Folding = folding;
    }

    public IRectangularCage? ParentRectangularCage => ParentCage as IRectangularCage;
    public abstract IHoop GetCopy(IRectangularCage parent);

    protected void FillCopy(IHoop hoop)
    {
        hoop.PositionCode = PositionCode;
    }

    public IHoopFolding Folding { get; set; }

    public override UnitsNet.Length GetTotalNeededBarLength()
    {
        if (Folding is null) return UnitsNet.Length.Zero;
        if (ParentCage is null) return UnitsNet.Length.Zero;

        // Perimeter of that rectangle plus the folding's extra length. Example: height 0.52 m,
        // width 0.30 m and 0.10 m extra give 2×0.52 + 2×0.30 + 0.10 = 1.74 m.
        return ((ParentRectangularCage!.GetInnerThickness() + BarType!.OverallDiameter) * 2) +
               (GetAxialWidth(StartPosition!, EndPosition!)) * 2 + Folding.AdditionalLength;
    }

    private UnitsNet.Length GetAxialWidth(IBarGroupPosition position1, IBarGroupPosition position2)
    {
        if (Folding is null) return UnitsNet.Length.Zero;
        if (position1 is null | position2 is null) return UnitsNet.Length.Zero;

        return UnitsNet.Length.FromMeters(Math.Abs(position1.LeftPosition.Meters - position2.LeftPosition.Meters)) +
               position2.GetMaxGroupWidthForBothSide() + Folding.Mandrel + BarType!.OverallDiameter;
    }

    public UnitsNet.Length GetAxialHeight()
    {
        return ParentRectangularCage!.GetInnerThickness() + BarType!.OverallDiameter;
    }

    public UnitsNet.Length GetAxialWidth()
    {
        return GetAxialWidth(StartPosition!, EndPosition!);
    }

    public abstract IBarGroupPosition? StartPosition { get; set; }
    public abstract IBarGroupPosition? EndPosition { get; set; }

    public abstract string PositionCode { get; set; }
}
