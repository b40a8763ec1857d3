/*
 * One element of a rectangular cage, binding ICageElement to rectangular zones and bars.
 * GetMaxOverallDiameter and GetLongitudinalBarWithMaxOverallDiameter match the IBarGroupPosition
 * queries of the same name but take the group position as their first argument. It adds overlap
 * maxima and the distance from the steel edge to a bar centre at a given zLevel.
 * SelectedSectionZoneDisplayed holds the chosen EnumSectionZone.
 */
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IRectangularCageElement : ICageElement<IRectangularTransversalZone,
        IRectangularLongitudinalBar>
    {
        IRectangularCage ParentRectangularCage { get; }

        IRectangularCageElement GetCopy(IRectangularCage parent);


        EnumSectionZone SelectedSectionZoneDisplayed { get; set; }

        Length GetMaxOverallDiameter(IBarGroupPosition barGroupPosition, EnumInGroupPosition positionInGroup, EnumSide onSide,
            int bedNumber);

        Length GetMaxOverlappingOverallDiameter();

        Length GetMaxOverlappingMandrel();

        IRectangularLongitudinalBar GetLongitudinalBarWithMaxOverallDiameter(
            IBarGroupPosition barGroupPosition, EnumInGroupPosition positionInGroup, EnumSide onSide, int bedNumber,
            Length fromTop, Length toBottom);

        Length GetDistanceFromSteelEdgeToCenterOfBar(IBarGroupPosition barGroupPosition, EnumInGroupPosition positionInGroup, EnumSide onSide, int bedNumber, Length zLevel);
    }
}
