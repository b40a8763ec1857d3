/*
 * Models a hoop that always spans the whole row of group positions of its parent cage. Start and
 * end are read live from the first and last entries of BarGroupPositionItems. So the hoop follows
 * any change in the number of positions, and it ignores every attempt to set its positions or its
 * code.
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
public class OverlappingHoop : AbstractHoop
{
    public OverlappingHoop(IRectangularCage parentCage, IHoopFolding folding,
        IBarType barType) : base(parentCage, barType, folding)
    {
    }

    public override IHoop GetCopy(IRectangularCage parent)
    {
        // Only folding and bar type are carried over, since the span comes from the new parent's
        // list.
        var copy = new OverlappingHoop(parent, Folding, BarType.GetCopy());
        FillCopy(copy);
        return copy;
    }

    public override IBarGroupPosition StartPosition
    {
        get
        {
            // An empty list gives null, which the base must tolerate.
            if (ParentRectangularCage.BarGroupPositionItems.Count > 0)
            {
                return ParentRectangularCage.BarGroupPositionItems[0];
            }
            else
            {
                return null;
            }
        }
        // Assignments are discarded; the span is always derived from the list.
        set { }
    }

    public override IBarGroupPosition EndPosition 
    {
        get
        {
            if (ParentRectangularCage.BarGroupPositionItems.Count > 0)
            {
                return ParentRectangularCage.BarGroupPositionItems[^1];
            }
            else
            {
                return null;
            }
        }
        set { }
    }

    public override string PositionCode
    {
        // With four positions this reads "1;4"; with an empty list both IndexOf calls give -1, so
        // it reads "0;0".
        get => (ParentRectangularCage.BarGroupPositionItems.IndexOf(StartPosition)+1).ToString(CultureInfo.InvariantCulture) + ";" + 
               (ParentRectangularCage.BarGroupPositionItems.IndexOf(EndPosition)+1).ToString(CultureInfo.InvariantCulture);
        // Ignored, so copying by PositionCode never moves this hoop.
        set { }
    }
}
