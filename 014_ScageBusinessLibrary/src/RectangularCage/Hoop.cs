/*
 * Models a closed hoop that spans from a chosen start group position to a chosen end group
 * position of the parent rectangular cage. Both ends are exchanged as a "start;end" string of
 * 1-based indices into BarGroupPositionItems. This lets copies rebind them to another cage's
 * positions.
 */
using System;
using System.Globalization;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage;

[Serializable]
public class Hoop : AbstractHoop
{
    public override IBarGroupPosition? StartPosition { get;  set; }
    public override IBarGroupPosition? EndPosition { get; set; }

    public Hoop(IRectangularCage parentCage, IHoopFolding folding, IBarType barType)
        : base(parentCage, barType, folding)
    {
    }

    public override IHoop GetCopy(IRectangularCage parent)
    {
        // Folding is passed by reference and the bar type is copied; FillCopy from the base then
        // fills the rest of the new hoop.
        var copy = new Hoop(parent, Folding, BarType.GetCopy());
        FillCopy(copy);
        return copy;
    }
    
    public override string PositionCode
    {
        // Each side reads "0" when its position is null or absent; e.g. the first and third
        // positions give "1;3".
        get => (ParentRectangularCage.BarGroupPositionItems.IndexOf(StartPosition)+1).ToString(CultureInfo.InvariantCulture) + ";" + 
               (ParentRectangularCage.BarGroupPositionItems.IndexOf(EndPosition)+1).ToString(CultureInfo.InvariantCulture);
        set
        {
            // Expects two parts; a value without ';' throws when the second part is read, after
            // the start may already have changed.
            var values = value.Split(';');
            var intValue = int.Parse(values[0], CultureInfo.InvariantCulture) - 1;
            // Out-of-range or zero indices leave the existing position untouched.
            if (intValue < ParentRectangularCage.BarGroupPositionItems.Count && intValue > -1)
            {
                StartPosition= ParentRectangularCage.BarGroupPositionItems[intValue];
            }

            intValue = int.Parse(values[1], CultureInfo.InvariantCulture) - 1;
            if (intValue < ParentRectangularCage.BarGroupPositionItems.Count && intValue > -1)
            {
                EndPosition = ParentRectangularCage.BarGroupPositionItems[intValue];
            }
        }
    }
}
