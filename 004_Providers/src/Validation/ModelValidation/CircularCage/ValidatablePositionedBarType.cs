/*
 * Checks one bar placed on the circle by its polar angle and its distance from the edge. That
 * distance must be given, is bounded below by the cover returned by the supplied getter, and is
 * bounded above by half the section diameter from the calculation parameters. Both bounds are read
 * when the rules run.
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
    /// A positioned bar needs its angle and its distance to the edge; that distance is at least
    /// the cover to the wall and leaves the bar inside the section.
    /// </summary>
    public class ValidatablePositionedBarType : ValidatableModel<IPositionedBarType>, IValidatablePositionedBarType
    {
        private readonly ICalculationParameters _calculationParameters;
        /// <summary>
        /// The owning longitudinal bar wrapper passes the same getter to every positioned bar it
        /// builds, so all bars in a group share one cover.
        /// </summary>
        private readonly Func<Length> _minimalDistanceWithWall;

        public IValidatableProperty<Length> EdgeDistance { get; }
        public IValidatableProperty<Angle> Alpha { get; }

        public ValidatablePositionedBarType(IPositionedBarType model, IProjectInfos infos, ICalculationParameters calculationParameters, Func<Length> minimalDistanceWithWall) : base(model)
        {
            _calculationParameters = calculationParameters;
            _minimalDistanceWithWall = minimalDistanceWithWall;

            EdgeDistance = new ValidatableProperty<Length>(() => Model.EdgeDistance);
            EdgeDistance.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall")),
                () => true));
            EdgeDistance.Validations.Add(new LengthIsAboveValueRule(
                () => _minimalDistanceWithWall(),
                true,
                () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall"), LocalizationProvider.Get("MinimalDistanceWithWall"))));
            // Example: with a 0.80 m diameter the bound is 0.40 m, so an edge distance of 0.05 m
            // passes and 0.45 m fails.
            EdgeDistance.Validations.Add(new LengthIsBelowValueRule(
                () => _calculationParameters.CircularSectionGeometry.Diameter / 2,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeLesserErrorMessage"), LocalizationProvider.Get("MinimalDistanceWithWall"), LocalizationProvider.Get("Diameter") + " / 2")));

            // The property is exposed as Alpha but reads the model's PolarAngle. Only a mandatory
            // rule is attached, with no range rule.
            Alpha = new ValidatableProperty<Angle>(() => Model.PolarAngle);
            Alpha.Validations.Add(new AngleMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "α"),
                () => true));
        }
    }
}
