/*
 * Models a stirrup of a rectangular cage bound to one bar group position. Its needed length is the
 * axial height, which is the cage's inner thickness plus π times the folding mandrel, plus the
 * folding's additional length. PositionCode stores the group as its 1-based index in the parent
 * cage. GetCopy uses that index to rebind the copy in another cage, while sharing the same Folding
 * object.
 */
using System;
using System.Globalization;
using System.Linq;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage
{
    [Serializable]
    public class Stirrup : SteelBarObject, IStirrup
    {
        public Stirrup(IRectangularCage parentCage, IStirrupFolding folding, IBarType barType) : base(parentCage, barType)
        {
            Folding = folding;
        }

        public IStirrup GetCopy(IRectangularCage parent)
        {
            return new Stirrup(parent, Folding, BarType.GetCopy())
            {
                PositionCode = PositionCode
            };
        }

        public IRectangularCage ParentRectangularCage { get { return ParentCage as IRectangularCage; } }

        public IStirrupFolding Folding { get; set; }

        public override Length GetTotalNeededBarLength()
        {
            if (ParentCage == null || Folding == null)
                return Length.Zero;

            return GetAxialHeight() + Folding.AdditionalLength;
        }

        public IBarGroupPosition Position { get; set; }

        public Length GetAxialHeight()
        {
            if (Folding == null)
                return Length.Zero;

            // Example: an inner thickness of 0.40 m and a mandrel of 0.04 m give 0.40 + 0.126 =
            // 0.526 m.
            return ParentRectangularCage.GetInnerThickness() + Folding.Mandrel * Math.PI;
        }

        public Length GetAxialWidth()
        {
            return BarType.OverallDiameter * 2 + ParentRectangularCage.GetInnerThickness() + GetAdditionnalWidthWhenDoubleGroupBar();
        }

        /// <summary>
        /// Adds half the mandrel when the group has a nonzero width for both sides; with no
        /// position or no folding the result is zero.
        /// </summary>
        public Length GetAdditionnalWidthWhenDoubleGroupBar()
        {
            var hasBothBars = Position?.GetMaxGroupWidthForBothSide() ?? Length.Zero;
            if (hasBothBars.Centimeters != 0.0)
                return (Folding?.Mandrel ?? Length.Zero) / 2;

            return Length.Zero;
        }

        public string PositionCode {
            get
            {
                // A null or unlisted Position gives IndexOf −1, so the code is "0".
                return (ParentRectangularCage.BarGroupPositionItems.IndexOf(Position) + 1).ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // Any value of 0 or less clears Position, matching the getter's "0". An index past
                // the list leaves Position unchanged, and a non-numeric value makes int.Parse
                // throw.
                var idxGroup = int.Parse(value, CultureInfo.InvariantCulture) - 1;
                if (idxGroup < ParentRectangularCage.BarGroupPositionItems.Count)
                {
                    if (idxGroup >= 0)
                        Position = ParentRectangularCage.BarGroupPositionItems[idxGroup]; 
                    else
                        Position = null;
                }
            }
        }
    }
}
