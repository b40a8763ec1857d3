/*
 * Validates one element of a circular cage: its two levels, and through AdditionalValidation the
 * presence of at least one ring zone. LongitudinalBars and TransversalBars build new wrappers for
 * the element's bars and zones on each read. The bars receive the project information, calculation
 * parameters and cover-to-wall getter given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// A circular cage element needs both levels, its top above its bottom, and at least one ring
    /// zone; its bars and zones are validated with it.
    /// </summary>
    public class ValidatableCircularCageElement : ValidatableModel<ICircularCageElement>, IValidatableCircularCageElement
    {
        private readonly IProjectInfos _projectInfos;
        private readonly ICalculationParameters _calculationParameters;
        /// <summary>
        /// Kept as a getter, so each bar reads the cover to the wall that is current when it
        /// validates.
        /// </summary>
        private readonly Func<Length> _minimalDistanceWithWall;

        public IValidatableProperty<Length> Ztop { get; }
        public IValidatableProperty<Length> Zbottom { get; }

        public List<IValidatableCircularLongitudinalBar> LongitudinalBars => Model.GetLongitudinalBarItems().Select(bar => (IValidatableCircularLongitudinalBar)new ValidatableCircularLongitudinalBar(bar, _projectInfos, _calculationParameters, _minimalDistanceWithWall, () => true)).ToList();

        /// <summary>
        /// Each zone gets the same () =&gt; true argument as each bar above.
        /// </summary>
        public List<IValidatableCircularTransversalZone> TransversalBars => Model.GetTransversalZoneItems().Select(zone => (IValidatableCircularTransversalZone)new ValidatableCircularTransversalZone(zone, () => true)).ToList();

        public ValidatableCircularCageElement(ICircularCageElement model, IProjectInfos infos, ICalculationParameters calculationParameters, Func<Length> minimalDistanceWithWall) : base(model)
        {
            _projectInfos = infos;
            _calculationParameters = calculationParameters;
            _minimalDistanceWithWall = minimalDistanceWithWall;

            Ztop = new ValidatableProperty<Length>(() => Model.Ztop);
            // The lambda returns Zbottom, which is still null when this line runs; the lambda is
            // only called during validation, after the constructor has set Zbottom.
            Ztop.Validations.Add(new IsAboveRule(
                () => Zbottom,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), "z" + LocalizationProvider.Get("Top"), "z" + LocalizationProvider.Get("Bottom"))));
            Ztop.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Top")),
                () => true));

            Zbottom = new ValidatableProperty<Length>(() => Model.Zbottom);
            // Mirrors the Ztop rule from the other side, with its own message.
            Zbottom.Validations.Add(new IsBelowRule(
                () => Ztop,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "z" + LocalizationProvider.Get("Bottom"), "z" + LocalizationProvider.Get("Top"))));
            Zbottom.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Bottom")),
                () => true));
        }

        /// <summary>
        /// Adds to the errors from the base class rather than replacing them.
        /// </summary>
        protected override List<string> AdditionalValidation()
        {
            var errors = base.AdditionalValidation();

            // Only transversal zones are required here; an element with no longitudinal bar gets
            // no error from this method.
            if (Model.GetTransversalZoneItems().Count < 1)
            {
                errors.Add(LocalizationProvider.Get("OneTransversalZoneErrorMessage"));
            }

            return errors;
        }
    }
}
