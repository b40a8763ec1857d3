/*
 * Models a cross-tie bar in a rectangular cage. Its cut length is the axial height plus the
 * folding's extra length. The axial sizes come from the parent cage's inner thickness, the folding
 * mandrel and the bar diameter. Its group position is held as a reference but read and written as
 * a 1-based index into the parent's BarGroupPositionItems.
 */
using System;
using System.Globalization;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public class CrossTie : SteelBarObject, ICrossTie
{
    public CrossTie(IRectangularCage parentCage, ICrossTieFolding folding, IBarType barType) :
        base(parentCage, barType)
    {
        Folding = folding;
    }
    
    public IRectangularCage ParentRectangularCage => ParentCage as IRectangularCage;

    public ICrossTie GetCopy(IRectangularCage parent)
    {
        // Folding is passed on by reference and BarType is copied. PositionCode is set after
        // construction, so the position is looked up by index in the new parent; that parent must
        // already hold enough group positions, or Position stays null.
        return new CrossTie(parent, Folding, BarType.GetCopy())
        {
            PositionCode = this.PositionCode,
        };
    }

    public ICrossTieFolding Folding { get; set; }

    public override Length GetTotalNeededBarLength()
    {
        // With no parent cage or no folding the cut length is zero, so the bar adds nothing to
        // cage totals.
        if (ParentCage == null || Folding == null)
        {
            return Length.Zero;
        }
        return GetAxialHeight() + Folding.AdditionalLength;
    }

    public IBarGroupPosition Position { get; set; }

    public Length GetAxialHeight()
    {
        if (Folding == null)
        {
            return Length.Zero;
        }

        // Two legs across the inner thickness plus a bend of mandrel times π; e.g. inner thickness
        // 0.30 m and mandrel 0.02 m give 0.60 + 0.0628 = 0.6628 m.
        return ParentRectangularCage.GetInnerThickness() * 2 + Folding.Mandrel * Math.PI;
    }

    public Length GetAxialWidth()
    {
        return (BarType?.OverallDiameter ?? Length.Zero) * 2 + ParentRectangularCage.GetInnerThickness() 
               + GetAdditionnalWidthWhenDoubleGroupBar();
    }
    
    public string PositionCode
    {
        // Yields "0" when Position is null or missing from the list, because IndexOf returns -1.
        get => (ParentRectangularCage.BarGroupPositionItems.IndexOf(Position) + 1).ToString(CultureInfo.InvariantCulture);
        set
        {
            // A non-numeric string throws from int.Parse. An index outside the list leaves
            // Position unchanged.
            var intValue = int.Parse(value, CultureInfo.InvariantCulture) - 1;
            if (intValue < ParentRectangularCage.BarGroupPositionItems.Count && intValue > -1)
            {
                Position = ParentRectangularCage.BarGroupPositionItems[intValue];
            }
        }
    }

    // Solve problems related to the crosstie strips that are located at both a lower position and an upper position, 
    // we increase the Axial width by the mandrel/2
    public Length GetAdditionnalWidthWhenDoubleGroupBar()
    {
        Length getMaxGroupWidthForBothSide = Position?.GetMaxGroupWidthForBothSide() ?? Length.Zero;
        if (getMaxGroupWidthForBothSide.Centimeters != 0)
        {
            // A null folding gives zero extra width.
            return Folding?.Mandrel / 2 ?? Length.Zero;
        }
        else
        {
            return Length.Zero;
        }
    }
}
