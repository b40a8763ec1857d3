/*
 * A longitudinal bar with no bars, zero length, zero levels and a zero-sized bar type. It answers
 * every group and position query with fixed values. Because its diameter is zero, it never raises
 * the maximum in the element's diameter searches, even though IsInGroupPosition always returns
 * true. Those searches start at zero and compare strictly.
 */
using System;
using System.Collections.Generic;
using UnitsNet;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public class EmptyRectangularLongitudinalBar : SteelBarObject, IRectangularLongitudinalBar
{
    /// <summary>
    /// The base gets a bar type whose dimensions, section and mass are all zero.
    /// </summary>
    public EmptyRectangularLongitudinalBar(ICageElement parentCageElement) : base(parentCageElement.ParentCage, new BarType("","", Length.Zero, Length.Zero, Length.Zero, Area.Zero, Mass.Zero))
    {
        ParentCageElement = parentCageElement;
        BarItems = new List<IBar>();
        Ztop = Length.Zero;
        Zbottom = Length.Zero;
    }

    public IRectangularCage ParentRectangularCage => ParentCage as IRectangularCage;

    public IRectangularCageElement ParentRectangularCageElement => ParentCageElement as IRectangularCageElement;
    public override Length GetTotalNeededBarLength()
    {
        return Length.Zero;
    }

    public string? PositionCode
    {
        get; set;
    }

    public EnumSide Side { get; set; }

    public List<IBar> BarItems { get; }
    
    public Length Ztop { get; set; }
    public Length Zbottom { get; set; }
    
    public bool IsInGroupPosition(IBarGroupPosition barGroupPosition, EnumInGroupPosition positionInGroup,
        int bedNumber)
    {
        // Matches any group, slot and bed; the zero diameter keeps this from affecting maxima.
        return true;
    }

    public string GetBarPositionCode(IBar longitudinalBarBarItem)
    {
        return "0";
    }

    public Length GetHeight()
    {
        return Length.Zero;
    }

    /// <summary>
    /// Builds a fresh instance under the new element, so it starts with no bars and zero levels.
    /// </summary>
    public IRectangularLongitudinalBar GetCopy(IRectangularCageElement parent)
    {
        return new EmptyRectangularLongitudinalBar(parent);
    }
  
    public Length GetPositionFromSide(IBar barItem)
    {
        return Length.Zero;
    }

    public ICageElement ParentCageElement { get; }
}
