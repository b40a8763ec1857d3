/*
 * Position of one bar group in a rectangular cage, set by LeftPosition and DistanceFromSide. Its
 * queries look up bars at that position by side, bed number and in-group slot, returning
 * diameters, group widths and lengths, or positioned bars. Several take a fromTop and toBottom
 * Length pair as a range. The ForBothSide variants take no side argument and cover both sides.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IBarGroupPosition
    {
        Length LeftPosition { get; set; }

        Length DistanceFromSide { get; set; }


        Length GetMaxOverallDiameter(EnumInGroupPosition positionInGroup, EnumSide onSide, int bedNumber);

        IReadOnlyDictionary<EnumInGroupPosition, PositionedBar> GetPositionedBars(EnumSide side, int bedNumber, Length fromTop, Length toBottom);

        IRectangularLongitudinalBar GetLongitudinalBarWithMaxOverallDiameter(EnumInGroupPosition positionInGroup, EnumSide onSide, int bedNumber, Length fromTop, Length toBottom);

        Length GetGroupWidth(EnumSide onSide, int bedNumber);

        Length GetGroupLength(EnumSide onSide, int bedNumber);

        Length GetMaxGroupWidthForBothSide();


        Length GetMaxOverallDiameterForBothSide(EnumInGroupPosition inGroupPosition);

        Length GetMaxGroupOverallWidthForBothSide(Length fromTop, Length toBottom);
    }
}
