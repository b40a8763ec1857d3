/*
 * Wraps the circular cage settings so that each limit is checked against the model as it stands
 * when validation runs. Every property reads its value through a lambda over Model. The distance
 * to the wall is also compared with half of the project's circular section diameter, which is read
 * through the stored project.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage
{
    /// <summary>
    /// Each limit must be given and positive; the cover to the wall must leave room inside the
    /// section radius.
    /// </summary>
    public class ValidatableCircularCageProperties : ValidatableModel<ICircularCageProperties>, IValidatableCircularCageProperties
    {
        /// <summary>
        /// The project is kept so that the upper bound on the distance to the wall follows the
        /// project's current section geometry instead of a value copied at construction.
        /// </summary>
        private readonly IScageProject _project;

        public IValidatableProperty<Length> MaxLongitudinalBarLength { get; }
        public IValidatableProperty<Length> MinimalDistanceBetweenTransversalZoneLevels { get; }
        public IValidatableProperty<Length> MinimalDistanceWithWall { get; }

        public ValidatableCircularCageProperties(ICircularCageProperties model, IScageProject project, IProjectInfos projectInfos) : base(model)
        {
            _project = project;

            // The string is the localisation key for the label in both messages, and it need not
            // match the property name, as the next line shows.
            MaxLongitudinalBarLength = PositiveLength(() => Model.MaxLongitudinalBarLength, "MaxLongitudinalBarLength");
            MinimalDistanceBetweenTransversalZoneLevels = PositiveLength(() => Model.MinimalDistanceBetweenTransversalZoneLevels, "MinimalDistanceBetweenZone");
            MinimalDistanceWithWall = PositiveLength(() => Model.MinimalDistanceWithWall, "MinimalDistanceWithWall");
            // This rule is added after the two rules from PositiveLength. Example: a 1.20 m
            // diameter gives a bound of 0.60 m, so 0.05 m passes and 0.70 m fails.
            MinimalDistanceWithWall.Validations.Add(new LengthIsBelowValueRule(
                () => _project.CalculationParameters.CircularSectionGeometry.Diameter / 2,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall"), LocalizationProvider.Get("Diameter") + " / 2")));
        }

        /// <summary>
        /// Builds one length property with the mandatory rule first and the greater-than-zero rule
        /// second. Both messages are produced by lambdas from the localised label for name.
        /// </summary>
        private static IValidatableProperty<Length> PositiveLength(System.Func<Length> getter, string name)
        {
            var property = new ValidatableProperty<Length>(getter);
            property.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get(name)), () => true));
            property.Validations.Add(new LengthGreaterThanZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get(name))));
            return property;
        }
    }
}
