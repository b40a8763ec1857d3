/*
 * Rectangular form of ICage, bound to rectangular elements, transversal zones and longitudinal
 * bars, with its own results, getter-only properties and bar group positions. It answers geometry
 * queries such as inner sizes, coating, side distances, and the widths and lengths available to
 * group positions. SetBarItemsCount takes a target count and a factory delegate that returns
 * IBarGroupPosition objects.
 */
using System;
using System.Collections.Generic;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;
using UnitsNet.Units;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IRectangularCage : ICage<IRectangularCageElement, IRectangularTransversalZone,
        IRectangularLongitudinalBar>
    {
        IRectangularCageResults CageResults { get; set; }

        ICageProperties CageProperties { get; }


        List<IBarGroupPosition> BarGroupPositionItems { get; }

        Length GetInnerThickness();

        Length GetInnerWidth();

        Length GetCoating();

        Length GetBarMinimalSideDistance(IBar bar);


        void SetBarItemsCount(int length, Func<IBarGroupPosition> getNewBarGroupPosition);


        Length GetAvailableWidthForGroupBarPosition();


        Length GetMaxGroupLength(EnumSide side, int bedNumber);

        int IndexOfGroupPosition(IBarGroupPosition groupPosition);


        /// <summary>
        /// Returns three Length values through out parameters, all derived from a single cotTheta.
        /// </summary>
        void CalculateOffsetLength(double cotTheta, out Length offset, out Length leftDistance, out Length rightDistance);

        int GetMaxNumberOfLongitudinalBars(EnumSide side);


        void CopyFrom(IRectangularCage cage);
    }
}
