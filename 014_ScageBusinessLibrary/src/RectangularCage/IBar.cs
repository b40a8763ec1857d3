/*
 * A single bar placed by its group position, its slot within that group and a bed number.
 */
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IBar
    {
        IBarGroupPosition BarGroupPosition { get; set; }

        EnumInGroupPosition PositionInGroup { get; set; }

        int BedNumber { get; set; }
    }
}
