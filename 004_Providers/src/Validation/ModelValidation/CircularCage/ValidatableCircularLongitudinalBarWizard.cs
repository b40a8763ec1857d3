/*
 * Checks the inputs used to place longitudinal bars around a circle: a bar count above zero, a
 * starting angle, and a position from the edge that lies between the cover to the wall and half of
 * the section diameter. Both bounds are read through lambdas, so the cover and the diameter
 * current at validation time are used.
 */
using System;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage
{
    /// <summary>
    /// The wizard needs a positive bar count, its first angle, and a distance to the edge that is
    /// at least the cover to the wall and leaves the bars inside the section.
    /// </summary>
    public class ValidatableCircularLongitudinalBarWizard : ValidatableModel<ICircularLongitudinalBarWizard>, IValidatableCircularLongitudinalBarWizard
    {
        private readonly ICalculationParameters _calculationParameters;
        /// <summary>
        /// The caller supplies this getter, so the lower bound on Position is whatever cover the
        /// caller returns when the rule runs.
        /// </summary>
        private readonly Func<Length> _minimalDistanceWithWall;

        public IValidatableProperty<int> N { get; }
        public IValidatableProperty<Length> Position { get; }
        public IValidatableProperty<Angle> AlphaZero { get; }

        public ValidatableCircularLongitudinalBarWizard(ICircularLongitudinalBarWizard model, ICalculationParameters calculationParameters, Func<Length> minimalDistanceWithWall, IProjectInfos infos) : base(model)
        {
            _calculationParameters = calculationParameters;
            _minimalDistanceWithWall = minimalDistanceWithWall;

            // N is an int and carries no mandatory rule; only a greater-than-zero rule is
            // attached.
            N = new ValidatableProperty<int>(() => Model.N);
            N.Validations.Add(new IntGreaterToZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), "N")));

            Position = new ValidatableProperty<Length>(() => Model.Position);
            Position.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall")),
                () => true));
            // Example for the two bounds: with a 0.07 m cover and a 1.00 m diameter, a Position of
            // 0.10 m passes both rules, while 0.60 m fails the upper bound. The messages for
            // Position use the MinimalDistanceWithWall label.
            Position.Validations.Add(new LengthIsAboveValueRule(
                () => _minimalDistanceWithWall(),
                true,
                () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall"), LocalizationProvider.Get("MinimalDistanceWithWall"))));
            Position.Validations.Add(new LengthIsBelowValueRule(
                () => _calculationParameters.CircularSectionGeometry.Diameter / 2,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall"), LocalizationProvider.Get("Diameter") + " / 2")));

            AlphaZero = new ValidatableProperty<Angle>(() => Model.AlphaZero);
            AlphaZero.Validations.Add(new AngleMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "α0"),
                () => true));
        }
    }
}
