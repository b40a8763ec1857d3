/*
 * Longitudinal bar of a rectangular cage on one Side, holding the bar items it places and
 * answering position and position-code queries about them.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.RectangularCage
{
    public interface IRectangularLongitudinalBar : ILongitudinalBar, IPositionnableObject, ISteelBarObject
    {
        IRectangularCage ParentRectangularCage { get; }

        IRectangularCageElement ParentRectangularCageElement { get; }

        IRectangularLongitudinalBar GetCopy(IRectangularCageElement parent);


        EnumSide Side { get; set; }

        /// <summary>
        /// The new modifier re-declares BarType, GetMass and GetTotalNeededBarLength and hides the
        /// inherited members of the same name. Calls made through a base interface reference reach
        /// the base declarations instead.
        /// </summary>
        new IBarType BarType { get; set; }

        new Mass GetMass();

        new Length GetTotalNeededBarLength();

        List<IBar> BarItems { get; }


        bool IsInGroupPosition(IBarGroupPosition barGroupPosition, EnumInGroupPosition positionInGroup, int bedNumber);


        Length GetPositionFromSide(IBar barItem);

        string GetBarPositionCode(IBar longitudinalBarBarItem);
    }
}
