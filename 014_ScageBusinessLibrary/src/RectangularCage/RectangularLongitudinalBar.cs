/*
 * Models one run of longitudinal bars in a rectangular cage: a single bar type spanning Zbottom to
 * Ztop on one side, with BarItems holding each bar's group position, corner in group and bed.
 * PositionCode turns these bars into a compact text code and back, reading and writing group
 * positions by their 1-based index in the parent cage's BarGroupPositionItems. GetBarPositionCode
 * supplies the per-bar part of that code. GetCopy relies on that round trip to rebind bars to
 * another cage element. Mass and needed length scale with the run's height times the number of
 * bars.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.RectangularCage
{
    [Serializable]
    public class RectangularLongitudinalBar : LongitudinalBar, IRectangularLongitudinalBar
    {
        /// <summary>
        /// Backing field for BarType; the constructor writes it directly, so building a bar does
        /// not trigger the parent cage's position recompute that the setter performs.
        /// </summary>
        private IBarType _barType;

        public RectangularLongitudinalBar(IRectangularCageElement parentCageElement, IBarType barObject) : base(parentCageElement)
        {
            BarItems = new List<IBar>();
            _barType = barObject;
        }

        public IBarType BarType
        {
            get { return _barType; }
            set
            {
                _barType = value;
                // Every assignment, even of the same bar type, makes the parent cage recompute bar
                // positions, because GetPositionFromSide offsets start from the bar's overall
                // diameter; ParentCage must already be set here.
                ParentCage.ComputeBarPositions();
            }
        }

        /// <summary>
        /// Both casts yield null when the parent is not rectangular, while PositionCode and
        /// GetBarPositionCode dereference ParentRectangularCage without a check.
        /// </summary>
        public IRectangularCage ParentRectangularCage { get { return ParentCage as IRectangularCage; } }
        public IRectangularCageElement ParentRectangularCageElement { get { return ParentCageElement as IRectangularCageElement; } }

        /// <summary>
        /// The copy gets its own copy of the bar type, and its BarItems are rebuilt by reading this
        /// bar's PositionCode and parsing it against the new parent's group positions. Bars are
        /// therefore matched by index, not by reference, and indexes the new cage lacks are
        /// dropped. PositionCode's first letter sets Side again.
        /// </summary>
        public IRectangularLongitudinalBar GetCopy(IRectangularCageElement parent)
        {
            return new RectangularLongitudinalBar(parent, BarType.GetCopy())
            {
                // parent of bars must be redefined by en explicite constructor invocation because not guaranteed that parent of this object and next copied object will be the same...
                Side = Side,
                Ztop = Ztop,
                Zbottom = Zbottom,
                PositionCode = PositionCode
            };
        }


        public EnumSide Side { get; set; }

        public List<IBar> BarItems { get; }

        /// <summary>
        /// Builds the side letter followed by one code per bar, separated by ';'. Example: Side
        /// Left with bars at group 1 LowerLeft bed 1 and group 3 UpperRight bed 2 gives "L1A;3H".
        /// With no bars the code is just "L" or "R".
        /// </summary>
        public string PositionCode
        {
            get
            {
                string strPositionCode;

                if (Side == EnumSide.Left)
                    strPositionCode = "L";
                else
                    strPositionCode = "R";

                foreach (var barItem in BarItems)
                {
                    // While only the side letter is present the length is 1, so no separator goes
                    // before the first bar.
                    if (strPositionCode.Length > 1)
                        strPositionCode += ";";

                    strPositionCode += GetBarPositionCode(barItem);
                }

                return strPositionCode;
            }
            set
            {
                // Replaces all bars. The first character picks the side, case-insensitively, and
                // anything but L means Right. Because the list is cleared first, a null or empty
                // value throws after BarItems is already empty.
                BarItems.Clear();

                // processing side
                var strSide = value.Substring(0, 1).ToUpperInvariant();
                Side = strSide == "L" ? EnumSide.Left : EnumSide.Right;

                // processing islands
                var islandsSet = value.Substring(1, value.Length - 1).Split(';');
                // The rest of the code is split on ';' into islands such as "3H" or "2-4B"; empty
                // pieces, for example from a trailing ';', are skipped.
                foreach (var strIsland in islandsSet)
                {
                    // create a bar to set it position in group and bed
                    var barItem = new Bar();

                    if (!string.IsNullOrWhiteSpace(strIsland))
                    {
                        #region Set position in group and bed
                        // Only the last character is read. Letters A–D, E–H and I–L give beds 1, 2
                        // and 3. Within each block the four letters name the four corners,
                        // mirrored top to bottom between the left and right tables. A letter
                        // outside A–L matches no case and leaves the corner and bed as created.
                        if (Side == EnumSide.Left)
                        {
                            switch (strIsland.Substring(strIsland.Length - 1).ToUpperInvariant())
                            {
                                // LEFT SIDE, FIRST BED
                                case "A":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerLeft;
                                    barItem.BedNumber = 1;
                                    break;
                                case "E":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerLeft;
                                    barItem.BedNumber = 2;
                                    break;
                                case "I":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerLeft;
                                    barItem.BedNumber = 3;
                                    break;
                                case "B":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerRight;
                                    barItem.BedNumber = 1;
                                    break;
                                case "F":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerRight;
                                    barItem.BedNumber = 2;
                                    break;
                                case "J":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerRight;
                                    barItem.BedNumber = 3;
                                    break;
                                case "C":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperLeft;
                                    barItem.BedNumber = 1;
                                    break;
                                case "G":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperLeft;
                                    barItem.BedNumber = 2;
                                    break;
                                case "K":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperLeft;
                                    barItem.BedNumber = 3;
                                    break;
                                case "D":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperRight;
                                    barItem.BedNumber = 1;
                                    break;
                                case "H":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperRight;
                                    barItem.BedNumber = 2;
                                    break;
                                case "L":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperRight;
                                    barItem.BedNumber = 3;
                                    break;
                            }
                        }
                        else
                        {
                            switch (strIsland.Substring(strIsland.Length - 1).ToUpperInvariant())
                            {
                                // RIGHT SIDE, FIRST BED
                                case "A":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperLeft;
                                    barItem.BedNumber = 1;
                                    break;
                                case "E":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperLeft;
                                    barItem.BedNumber = 2;
                                    break;
                                case "I":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperLeft;
                                    barItem.BedNumber = 3;
                                    break;
                                case "B":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperRight;
                                    barItem.BedNumber = 1;
                                    break;
                                case "F":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperRight;
                                    barItem.BedNumber = 2;
                                    break;
                                case "J":
                                    barItem.PositionInGroup = EnumInGroupPosition.UpperRight;
                                    barItem.BedNumber = 3;
                                    break;
                                case "C":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerLeft;
                                    barItem.BedNumber = 1;
                                    break;
                                case "G":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerLeft;
                                    barItem.BedNumber = 2;
                                    break;
                                case "K":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerLeft;
                                    barItem.BedNumber = 3;
                                    break;
                                case "D":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerRight;
                                    barItem.BedNumber = 1;
                                    break;
                                case "H":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerRight;
                                    barItem.BedNumber = 2;
                                    break;
                                case "L":
                                    barItem.PositionInGroup = EnumInGroupPosition.LowerRight;
                                    barItem.BedNumber = 3;
                                    break;
                            }
                        }
                        #endregion

                        // A range island such as "2-4B" adds one bar per group from the first
                        // index to the last, inclusive. The pattern is not anchored, so it can
                        // match anywhere in the piece.
                        if (Regex.Match(strIsland, @"\d+[-]\d+[a-lA-L]").Success)
                        {
                            // set of islands on the same bed, set position in group
                            var posInGroupIndexes = strIsland.Substring(0, strIsland.Length - 1).Split('-');
                            // Indexes are 1-based in the code and 0-based in the list. Example:
                            // "2-4B" on the left side yields three LowerRight bed-1 bars at list
                            // indexes 1, 2 and 3. A non-numeric part makes int.Parse throw.
                            var idxLow = int.Parse(posInGroupIndexes[0], CultureInfo.InvariantCulture) - 1;
                            var idxTop = int.Parse(posInGroupIndexes[1], CultureInfo.InvariantCulture) - 1;
                            for (var idxGroup = idxLow; idxGroup <= idxTop; idxGroup++)
                            {
                                // Indexes past the end of the group list are skipped, so "2-9B" on
                                // a five-group cage adds only groups 2 to 5. Unlike single
                                // islands, the bed number is not checked here.
                                if (idxGroup < ParentRectangularCage.BarGroupPositionItems.Count)
                                {
                                    // create a new Bar for every position in group
                                    var barItemToAdd = new Bar
                                    {
                                        PositionInGroup = barItem.PositionInGroup,
                                        BedNumber = barItem.BedNumber,
                                        BarGroupPosition = ParentRectangularCage.BarGroupPositionItems[idxGroup]
                                    };

                                    BarItems.Add(barItemToAdd);
                                }
                            }
                        }
                        else
                        {
                            // unique island positionning, set position of bar in group
                            var idxPosInGroup = int.Parse(strIsland.Substring(0, strIsland.Length - 1), CultureInfo.InvariantCulture) - 1;

                            // A single island such as "3H" gives index 2. The bar is kept only
                            // when that index is below the group count and the bed is 1 to 3;
                            // otherwise it is dropped without an error. A non-numeric prefix makes
                            // int.Parse throw.
                            if (idxPosInGroup < ParentRectangularCage.BarGroupPositionItems.Count && barItem.BedNumber > 0 && barItem.BedNumber < 4)
                            {
                                barItem.BarGroupPosition = ParentRectangularCage.BarGroupPositionItems[idxPosInGroup];
                                BarItems.Add(barItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the 1-based index of the bar's group position in the parent cage, followed by
        /// one letter computed as a base code plus 4 for each bed above the first. A group position
        /// missing from the list gives IndexOf −1, so the number is 0.
        /// </summary>
        public string GetBarPositionCode(IBar longitudinalBarBarItem)
        {
            var strPositionCode = (ParentRectangularCage.BarGroupPositionItems.IndexOf(longitudinalBarBarItem.BarGroupPosition) + 1).ToString(CultureInfo.InvariantCulture);

            if (Side == EnumSide.Left)
            {
                switch (longitudinalBarBarItem.PositionInGroup)
                {
                    // LEFT SIDE, FIRST BED
                    case EnumInGroupPosition.UpperLeft:
                        // Codes 65 to 68 are 'A' to 'D', and each further bed shifts by four
                        // letters. Example: UpperLeft bed 3 on the left gives 67 + 8 = 75, 'K',
                        // which the PositionCode setter maps back to UpperLeft bed 3. A bed below
                        // 1 makes Convert.ToChar throw an OverflowException.
                        strPositionCode += Convert.ToChar(67 + Convert.ToChar((longitudinalBarBarItem.BedNumber - 1) * 4));
                        break;
                    case EnumInGroupPosition.UpperRight:
                        strPositionCode += Convert.ToChar(68 + Convert.ToChar((longitudinalBarBarItem.BedNumber - 1) * 4));
                        break;
                    case EnumInGroupPosition.LowerLeft:
                        strPositionCode += Convert.ToChar(65 + Convert.ToChar((longitudinalBarBarItem.BedNumber - 1) * 4));
                        break;
                    case EnumInGroupPosition.LowerRight:
                        strPositionCode += Convert.ToChar(66 + Convert.ToChar((longitudinalBarBarItem.BedNumber - 1) * 4));
                        break;
                }
            }
            else
            {
                switch (longitudinalBarBarItem.PositionInGroup)
                {
                    // RIGHT SIDE, FIRST BED
                    case EnumInGroupPosition.UpperLeft:
                        // This table is the top-to-bottom mirror of the left one and matches the
                        // setter's right-side switch. Example: LowerRight bed 2 gives 68 + 4 = 72,
                        // 'H'.
                        strPositionCode += Convert.ToChar(65 + Convert.ToChar((longitudinalBarBarItem.BedNumber - 1) * 4));
                        break;
                    case EnumInGroupPosition.UpperRight:
                        strPositionCode += Convert.ToChar(66 + Convert.ToChar((longitudinalBarBarItem.BedNumber - 1) * 4));
                        break;
                    case EnumInGroupPosition.LowerLeft:
                        strPositionCode += Convert.ToChar(67 + Convert.ToChar((longitudinalBarBarItem.BedNumber - 1) * 4));
                        break;
                    case EnumInGroupPosition.LowerRight:
                        strPositionCode += Convert.ToChar(68 + Convert.ToChar((longitudinalBarBarItem.BedNumber - 1) * 4));
                        break;
                }
            }

            return strPositionCode;
        }

        /// <summary>
        /// Gives a bar's distance from the cage side. It starts at the bar's overall diameter. For
        /// each bed below the bar's own, it adds the parent's largest group length on this side for
        /// that bed plus the cage's minimum distance between beds. Example: diameter 20 mm, bed 2,
        /// bed-1 group length 50 mm and bed gap 25 mm give 95 mm before any in-group offset. A bed
        /// outside 1 to MaxNumberOfBedPerSize returns only the diameter.
        /// </summary>
        public Length GetPositionFromSide(IBar barItem)
        {
            // position from left or right from center of group
            var positioningOrder = BarGroupPosition.GetPositionningOrder(Side);
            var barPosition = BarType.OverallDiameter;

            if (barItem.BedNumber > 0 && barItem.BedNumber <= RectangularCage.MaxNumberOfBedPerSize)
            {
                for (var i = 1; i < barItem.BedNumber; i++)
                {
                    var segment = ParentRectangularCage.GetMaxGroupLength(Side, i);
                    barPosition += segment;
                    barPosition += ParentRectangularCage.CageProperties.MinimumDistanceBetweenBarBeds;
                }

                // A bar at the third or fourth entry of this side's positioning order is shifted
                // by the largest overall diameter found, in the same group and bed, at the first
                // or second entry respectively; entries 0 to 3 of the order are read.
                if (barItem.PositionInGroup == positioningOrder[2])
                    barPosition += barItem.BarGroupPosition.GetMaxOverallDiameter(positioningOrder[0], Side, barItem.BedNumber);
                else if (barItem.PositionInGroup == positioningOrder[3])
                    barPosition += barItem.BarGroupPosition.GetMaxOverallDiameter(positioningOrder[1], Side, barItem.BedNumber);
            }

            return barPosition;
        }

        /// <summary>
        /// Returns true as soon as one bar matches group position, corner and bed. Group positions
        /// are compared by reference, since == on an interface type does not call Equals.
        /// </summary>
        public bool IsInGroupPosition(IBarGroupPosition barGroupPosition, EnumInGroupPosition positionInGroup, int bedNumber)
        {
            var isInGroup = false;

            foreach (var barItem in BarItems)
            {
                if (barItem.BarGroupPosition == barGroupPosition && barItem.PositionInGroup == positionInGroup && barItem.BedNumber == bedNumber)
                {
                    isInGroup = true;
                    break;
                }
            }

            return isInGroup;
        }

        /// <summary>
        /// The mass is the needed length in metres times the bar type's linear mass. Example: Ztop
        /// 10 m, Zbottom 2 m and 4 bars give 32 m; at 2.47 kg per metre that is 79.04 kg. Without a
        /// bar type the mass is zero.
        /// </summary>
        public override Mass GetMass()
        {
            if (BarType == null)
                return Mass.Zero;

            return Mass.FromKilograms(GetTotalNeededBarLength().Meters * BarType.LinearMass.Kilograms);
        }

        public override Length GetTotalNeededBarLength()
        {
            // Each bar runs the full height, so the length is the absolute height difference times
            // the bar count; the absolute value makes the order of Ztop and Zbottom irrelevant.
            var totalLength = Length.FromMeters(Math.Abs(Ztop.Meters - Zbottom.Meters) * BarItems.Count);

            // NaN heights give zero length instead of propagating into the mass.
            if (double.IsNaN(totalLength.Value))
            {
                return Length.Zero;
            }

            return totalLength;
        }
    }
}
