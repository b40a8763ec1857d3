/*
 * Wraps a rectangular longitudinal bar for validation: its top and bottom levels get the same
 * ordering, mandatory and maximum-length rules as a cage element, with the bar's own maximum
 * length. Extra validation then compares this bar with the other longitudinal bars on the same
 * side of the parent cage. At its top and bottom levels, it reports bars taking the same slot,
 * group positions holding too many bars, and bars missing their partner in the group. A geometric
 * pass places each bar item within its group and reports overlaps with other longitudinal bars.
 * All messages format the level in the project's unit system.
 */
using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.SharedCage;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.Validation.ModelValidation.Cage
{
    public class ValidatableRectangularLongitudinalBar : ValidatableModel<IRectangularLongitudinalBar>, IValidatableRectangularLongitudinalBar
    {
        /// <summary>
        /// Only used to pick the unit system when formatting levels in error messages.
        /// </summary>
        private readonly IProjectInfos _projectInfos;

        public IValidatableProperty<Length> Ztop { get; }
        public IValidatableProperty<Length> Zbottom { get; }

        public ValidatableRectangularLongitudinalBar(
            IRectangularLongitudinalBar model,
            IProjectInfos infos
        )
            : base(model, null)
        {
            _projectInfos = infos;

            Ztop = new ValidatableProperty<Length>(() => Model.Ztop);
            // Zbottom is read through a lambda because it is assigned only below.
            Ztop.Validations.Add(new IsAboveRule(
                () => Zbottom,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), "z" + LocalizationProvider.Get("Top"), "z" + LocalizationProvider.Get("Bottom"))));
            Ztop.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Top")),
                () => true));

            Zbottom = new ValidatableProperty<Length>(() => Model.Zbottom);
            Zbottom.Validations.Add(new IsBelowRule(
                () => Ztop,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "z" + LocalizationProvider.Get("Bottom"), "z" + LocalizationProvider.Get("Top"))));
            Zbottom.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Bottom")),
                () => true));
            // With Ztop at 8 m and a maximum longitudinal bar length of 6 m, Zbottom must be above
            // 2 m.
            Zbottom.Validations.Add(new LengthIsAboveValueRule(
                () => Model.Ztop - Model.ParentRectangularCage.CageProperties.MaxLongitudinalBarLength,
                true,
                () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), "z" + LocalizationProvider.Get("Bottom"), DataFormatter.Formater(Model.Ztop - Model.ParentRectangularCage.CageProperties.MaxLongitudinalBarLength, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem))));
        }

        /// <summary>
        /// Runs the slot and count checks before the geometric overlap check; both append to the
        /// same error list, so one bar can report the same conflict from both.
        /// </summary>
        protected override List<string> AdditionalValidation()
        {
            var errors = base.AdditionalValidation();

            CheckBarsAtZ(errors);
            CheckGeometricalLongitudinalBarIntersection(errors);

            return errors;
        }

        /// <summary>
        /// Places every bar item of this longitudinal bar within its group, between the element's
        /// upper and lower levels. Any overlap involving this bar and another longitudinal bar is
        /// reported, once per distinct overlap.
        /// </summary>
        private void CheckGeometricalLongitudinalBarIntersection(
            List<string> errors
        )
        {
            // Without a parent element there are no levels to place bars between, so the check is
            // skipped; empty bar lists give nothing to test.
            if (Model?.ParentRectangularCageElement == null || Model.BarItems == null || Model.BarItems.Count == 0)
                return;

            var upperLevel = Model.ParentRectangularCageElement.GetUpperLevel();
            var lowerLevel = Model.ParentRectangularCageElement.GetLowerLevel();
            // The message always quotes this bar's top level, even though the overlap is detected
            // for the whole bed.
            var zText = DataFormatter.Formater(Model.Ztop, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem);

            // Collects keys of overlaps already reported, because several bar items of this bar
            // can share a bed and lead to the same overlap.
            var alreadyReported = new HashSet<string>();

            foreach (var bar in Model.BarItems)
            {
                // Items with no group position or a bed number of zero or less cannot be placed,
                // so they are skipped.
                if (bar?.BarGroupPosition == null || bar.BedNumber <= 0)
                    continue;

                var positionedBars = bar.BarGroupPosition.GetPositionedBars(
                    Model.Side,
                    bar.BedNumber,
                    upperLevel,
                    lowerLevel
                );

                var overlaps = BarOverlapDetector.Detect(
                    positionedBars,
                    CageOverlapChecker.DefaultTolerance
                );

                foreach (var overlap in overlaps)
                {
                    // Overlaps are reported only from the point of view of this longitudinal bar;
                    // pairs of two other bars are left for their own validation.
                    var isFirstCurrentBar = ReferenceEquals(overlap.First.Bar, Model);
                    var isSecondCurrentBar = ReferenceEquals(overlap.Second.Bar, Model);

                    if (!isFirstCurrentBar && !isSecondCurrentBar)
                        continue;

                    var otherPositionedBar = isFirstCurrentBar
                        ? overlap.Second
                        : overlap.First;

                    // Overlaps with anything other than a longitudinal bar are not reported here.
                    if (otherPositionedBar.Bar is not IRectangularLongitudinalBar otherLongitudinalBar)
                        continue;

                    // The key combines side, bed, both in-group positions and the other bar's hash
                    // code; a second overlap with the same key adds no further message.
                    var uniqueKey =
                        $"{Model.Side}|{bar.BedNumber}|{overlap.First.Position}|{overlap.Second.Position}|{otherLongitudinalBar.GetHashCode()}";

                    if (!alreadyReported.Add(uniqueKey))
                        continue;

                    var otherSpecificBar = FindBarItem(
                        otherLongitudinalBar,
                        bar.BarGroupPosition,
                        bar.BedNumber,
                        otherPositionedBar.Position
                    );

                    // The message needs the other bar's own item to build its position code; if
                    // none matches, nothing is reported.
                    if (otherSpecificBar == null)
                        continue;

                    errors.Add(string.Format(
                        LocalizationProvider.Get("LongitudinalBarConflict"),
                        otherLongitudinalBar.GetBarPositionCode(otherSpecificBar),
                        zText
                    ));
                }
            }
        }

        /// <summary>
        /// Returns the first item of the given longitudinal bar in the same group position object,
        /// bed and in-group position, or null when none matches.
        /// </summary>
        private static IBar FindBarItem(
            IRectangularLongitudinalBar longitudinalBar,
            IBarGroupPosition groupPosition,
            int bedNumber,
            EnumInGroupPosition positionInGroup
        )
        {
            foreach (var bar in longitudinalBar.BarItems)
            {
                if (bar.BarGroupPosition == groupPosition
                    && bar.BedNumber == bedNumber
                    && bar.PositionInGroup == positionInGroup)
                {
                    return bar;
                }
            }

            return null;
        }

        /// <summary>
        /// For each item of this bar, gathers the same-side longitudinal bars present at Ztop, then
        /// at Zbottom. Three checks run at each level: slot conflicts, too many bars in the group
        /// and bed, and missing partner bars.
        /// </summary>
        private void CheckBarsAtZ(List<string> errors)
        {
            // The allowed number of bars per group comes from the global option file, resolved
            // through the service locator.
            var optionFile = CommonServiceLocator.ServiceLocator.Current.GetInstance<IOptionFile>();

            var longTopList = Model.ParentRectangularCage.GetLongitudinalBarAt(Model.Ztop);
            // Only bars on this bar's side can collide with it, so the others are dropped from
            // both lists.
            longTopList.RemoveAll(n => Model.Side != n.Side);
            var longBottomList = Model.ParentRectangularCage.GetLongitudinalBarAt(Model.Zbottom);
            longBottomList.RemoveAll(n => Model.Side != n.Side);

            foreach (var bar in Model.BarItems)
            {
                // Reset for every item: when the cage checks only one bar end, a missing partner
                // is reported only if it is missing at both ends. The top check clears the flag
                // instead of reporting, and the bottom check then reports. If the top is fine, the
                // flag stays set and the bottom is not reported.
                bool isCheckBarEnds = Model.ParentRectangularCage.CageProperties.NumberOfBarEndsToBeChecked == 1;

                List<IBar> barsAtPosition = new List<IBar>();
                foreach (var upperBar in longTopList)
                {
                    foreach (var upperBarItem in upperBar.BarItems)
                    {
                        // Another longitudinal bar holding an item in exactly the same group
                        // position, in-group position and bed at Ztop is a conflict.
                        if (upperBar != Model && bar != upperBarItem &&
                            bar.BarGroupPosition == upperBarItem.BarGroupPosition &&
                            bar.PositionInGroup == upperBarItem.PositionInGroup &&
                            bar.BedNumber == upperBarItem.BedNumber)
                        {
                            errors.Add(String.Format(LocalizationProvider.Get("LongitudinalBarConflict"),
                                upperBar.GetBarPositionCode(upperBarItem),
                                DataFormatter.Formater(Model.Ztop, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem)));
                        }

                        // Counts every item in the same group and bed at Ztop, whatever its
                        // in-group position, including items of this bar.
                        if (bar.BarGroupPosition == upperBarItem.BarGroupPosition &&
                            bar.BedNumber == upperBarItem.BedNumber)
                            barsAtPosition.Add(upperBarItem);
                    }
                }
                // Group numbers in messages are the cage's zero-based index plus one.
                if (barsAtPosition.Count > optionFile.NumberOfBarsPerGroup)
                {
                    errors.Add(String.Format(LocalizationProvider.Get("TooMuchBarsAtPosition"),
                        LocalizationProvider.Get(Model.Side.ToString()),
                        Model.ParentRectangularCage.IndexOfGroupPosition(bar.BarGroupPosition) + 1,
                        DataFormatter.Formater(Model.Ztop, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem)));
                }

#pragma warning disable S6671 // Predicates should be used in a safe way from thread-safety perspectives
                // On the left side an upper bar needs the lower bar of the same column in the
                // group at this level. On the right side a lower bar needs the upper one. For
                // example, a left-side UpperRight item with no LowerRight item at Ztop fails here.
                if ((Model.Side == EnumSide.Left
                    && ((bar.PositionInGroup == EnumInGroupPosition.UpperLeft
                        && !barsAtPosition.Exists(x => x.PositionInGroup == EnumInGroupPosition.LowerLeft))
                        || (bar.PositionInGroup == EnumInGroupPosition.UpperRight
                            && !barsAtPosition.Exists(x => x.PositionInGroup == EnumInGroupPosition.LowerRight))))
                    || (Model.Side == EnumSide.Right
                        && ((bar.PositionInGroup == EnumInGroupPosition.LowerLeft
                            && !barsAtPosition.Exists(x => x.PositionInGroup == EnumInGroupPosition.UpperLeft))
                            || (bar.PositionInGroup == EnumInGroupPosition.LowerRight
                                && !barsAtPosition.Exists(x => x.PositionInGroup == EnumInGroupPosition.UpperRight)))))
                {
                    // With one end checked, a top failure does not report yet; clearing the flag
                    // lets the bottom check report it if the bottom also fails.
                    if (isCheckBarEnds == true)
                    {
                        isCheckBarEnds = false;
                    }
                    else
                    {
                        errors.Add(String.Format(LocalizationProvider.Get("BarPositionInError"),
                            LocalizationProvider.Get(Model.Side.ToString()),
                            Model.ParentRectangularCage.IndexOfGroupPosition(bar.BarGroupPosition) + 1,
                            DataFormatter.Formater(Model.Ztop, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem)));
                    }
                }

                // Repeats the conflict, count and partner checks at Zbottom, quoting the bottom
                // level in messages.
                List<IBar> barsAtBottomPosition = new List<IBar>();
                foreach (var lowerBar in longBottomList)
                {
                    foreach (var lowerBarItem in lowerBar.BarItems)
                    {
                        if (lowerBar != Model && bar != lowerBarItem &&
                            bar.BarGroupPosition == lowerBarItem.BarGroupPosition &&
                            bar.PositionInGroup == lowerBarItem.PositionInGroup &&
                            bar.BedNumber == lowerBarItem.BedNumber)
                        {
                            errors.Add(String.Format(LocalizationProvider.Get("LongitudinalBarConflict"),
                                lowerBar.GetBarPositionCode(lowerBarItem),
                                DataFormatter.Formater(Model.Zbottom, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem)));
                        }

                        if (bar.BarGroupPosition == lowerBarItem.BarGroupPosition &&
                            bar.BedNumber == lowerBarItem.BedNumber)
                            barsAtBottomPosition.Add(lowerBarItem);
                    }
                }
                if (barsAtBottomPosition.Count > optionFile.NumberOfBarsPerGroup)
                {
                    errors.Add(String.Format(LocalizationProvider.Get("TooMuchBarsAtPosition"),
                        LocalizationProvider.Get(Model.Side.ToString()),
                        Model.ParentRectangularCage.IndexOfGroupPosition(bar.BarGroupPosition) + 1,
                        DataFormatter.Formater(Model.Zbottom, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem)));
                }

                if ((Model.Side == EnumSide.Left
                    && ((bar.PositionInGroup == EnumInGroupPosition.UpperLeft
                        && !barsAtBottomPosition.Exists(x => x.PositionInGroup == EnumInGroupPosition.LowerLeft))
                        || (bar.PositionInGroup == EnumInGroupPosition.UpperRight
                            && !barsAtBottomPosition.Exists(x => x.PositionInGroup == EnumInGroupPosition.LowerRight))))
                    || (Model.Side == EnumSide.Right
                        && ((bar.PositionInGroup == EnumInGroupPosition.LowerLeft
                            && !barsAtBottomPosition.Exists(x => x.PositionInGroup == EnumInGroupPosition.UpperLeft))
                            || (bar.PositionInGroup == EnumInGroupPosition.LowerRight
                                && !barsAtBottomPosition.Exists(x => x.PositionInGroup == EnumInGroupPosition.UpperRight)))))
                {
                    // Reports when all ends are checked, or when one end is checked and the top
                    // check already failed and cleared the flag.
                    if (isCheckBarEnds == false)
                    {
                        errors.Add(String.Format(LocalizationProvider.Get("BarPositionInError"),
                            LocalizationProvider.Get(Model.Side.ToString()),
                            Model.ParentRectangularCage.IndexOfGroupPosition(bar.BarGroupPosition) + 1,
                            DataFormatter.Formater(Model.Zbottom, EnumDataFormat.MeterLength).Get(_projectInfos.UnitSystem) + " " + MeterLengthDataFormater.GetUnit(_projectInfos.UnitSystem)));
                    }
                }
#pragma warning restore S6671 // Predicates should be used in a safe way from thread-safety perspectives
                barsAtPosition.Clear();
                barsAtBottomPosition.Clear();
            }
        }
    }
}
