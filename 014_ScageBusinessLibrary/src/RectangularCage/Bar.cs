/*
 * Records a bar's group position, its slot in the group and its bed.
 */
namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public class Bar : IBar
{
    public IBarGroupPosition BarGroupPosition { get; set; }
    public EnumInGroupPosition PositionInGroup { get; set; }
    public int BedNumber { get; set; }
}
