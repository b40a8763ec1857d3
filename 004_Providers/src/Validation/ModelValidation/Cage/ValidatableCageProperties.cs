/*
 * Wraps a rectangular cage's properties in validatable properties, each carrying its own rules.
 * Lengths go through PositiveLength, which requires a value that is present and above zero.
 * Thickness and width must also stay below the matching dimension of the project's rectangular
 * section geometry, and the group count and the number of bar ends to check must be above zero.
 * Every limit and message is a lambda, so values are read when validation runs, not when the
 * wrapper is built.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.Cage
{
    /// <summary>
    /// The cage dimensions must be given and positive, and the cage must fit in the wall section;
    /// the lengths, distances and counts that limit the cage must be given and positive.
    /// </summary>
    public class ValidatableCageProperties : ValidatableModel<ICageProperties>, IValidatableCageProperties
    {
        private readonly IScageProject _project;

        public IValidatableProperty<Length> Thickness { get; }
        public IValidatableProperty<Length> Width { get; }
        public IValidatableProperty<Length> MaxElementLength { get; }
        public IValidatableProperty<Length> MaxLongitudinalBarLength { get; }
        public IValidatableProperty<int> GroupsCount { get; }
        public IValidatableProperty<Length> MinimalZoneDistance { get; }
        public IValidatableProperty<Length> MinimumDistanceBetweenBarBeds { get; }
        public IValidatableProperty<int> NumberOfBarEndsToBeChecked { get; }

        public ValidatableCageProperties(ICageProperties model, IScageProject project, IProjectInfos projectInfos) : base(model)
        {
            _project = project;

            Thickness = PositiveLength(() => Model.Thickness, "Thickness");
            // The limit is read from _project on each validation, so a changed section geometry is
            // seen without rebuilding this wrapper; the thickness and width rules both use the
            // CheckCageWidth message.
            Thickness.Validations.Add(new LengthIsBelowValueRule(
                () => _project.CalculationParameters.RectangularSectionGeometry.Thickness,
                true,
                () => LocalizationProvider.Get("CheckCageWidth")));

            Width = PositiveLength(() => Model.Width, "Width");
            Width.Validations.Add(new LengthIsBelowValueRule(
                () => _project.CalculationParameters.RectangularSectionGeometry.Width,
                true,
                () => LocalizationProvider.Get("CheckCageWidth")));

            MaxElementLength = PositiveLength(() => Model.MaxElementLength, "MaxElementLength");
            MaxLongitudinalBarLength = PositiveLength(() => Model.MaxLongitudinalBarLength, "MaxLongitudinalBarLength");
            // The model property and the localisation key differ here: the label shown in the
            // messages is MinimalDistanceBetweenZone.
            MinimalZoneDistance = PositiveLength(() => Model.MinimalDistanceBetweenTransversalZoneLevels, "MinimalDistanceBetweenZone");
            MinimumDistanceBetweenBarBeds = PositiveLength(() => Model.MinimumDistanceBetweenBarBeds, "MinimumDistanceBetweenBarBeds");

            // Counts the bar group positions of the parent cage, so a cage with no group fails the
            // greater-than-zero rule.
            GroupsCount = new ValidatableProperty<int>(() => Model.ParentCage.BarGroupPositionItems.Count);
            GroupsCount.Validations.Add(new IntGreaterToZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get("GroupsCount"))));

            NumberOfBarEndsToBeChecked = new ValidatableProperty<int>(() => Model.NumberOfBarEndsToBeChecked);
            NumberOfBarEndsToBeChecked.Validations.Add(new IntGreaterToZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get("NumberOfBarEndsToBeChecked"))));
        }

        private static IValidatableProperty<Length> PositiveLength(System.Func<Length> getter, string name)
        {
            var property = new ValidatableProperty<Length>(getter);
            // name serves as the localisation key of the label in both messages; the mandatory
            // rule is added before the greater-than-zero rule, and its condition always returns
            // true.
            property.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get(name)), () => true));
            property.Validations.Add(new LengthGreaterThanZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get(name))));
            return property;
        }
    }
}
