/*
 * Checks one circular longitudinal bar group: its top and bottom levels must be given and ordered,
 * and it must hold at least one positioned bar. Positioned bars are exposed as new wrappers that
 * share this group's calculation parameters and cover-to-wall getter, so every bar's distance to
 * the edge is bounded by the same values.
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
    /// A circular longitudinal bar needs at least one positioned bar, each valid. Its levels are
    /// checked only when checkLevels says so (a cage bar has levels, a calculator bar has none).
    /// </summary>
    public class ValidatableCircularLongitudinalBar : ValidatableModel<ICircularLongitudinalBar>, IValidatableCircularLongitudinalBar
    {
        private readonly IProjectInfos _projectInfos;
        private readonly ICalculationParameters _calculationParameters;
        /// <summary>
        /// This is kept as a getter, so the cover is read when a positioned bar is checked rather
        /// than being fixed when this wrapper is built.
        /// </summary>
        private readonly Func<Length> _minimalDistanceWithWall;

        public IValidatableProperty<Length> Ztop { get; }
        public IValidatableProperty<Length> Zbottom { get; }

        /// <summary>
        /// Builds a new list of new wrappers on every read, so nothing set on a returned wrapper
        /// survives to the next read.
        /// </summary>
        public List<IValidatablePositionedBarType> BarItems => Model.BarItems.Select(bar => (IValidatablePositionedBarType)new ValidatablePositionedBarType(bar, _projectInfos, _calculationParameters, _minimalDistanceWithWall)).ToList();

        public ValidatableCircularLongitudinalBar(ICircularLongitudinalBar model, IProjectInfos infos, ICalculationParameters calculationParameters, Func<Length> minimalDistanceWithWall, Func<bool> checkLevels) : base(model)
        {
            _projectInfos = infos;
            _calculationParameters = calculationParameters;
            _minimalDistanceWithWall = minimalDistanceWithWall;

            Ztop = new ValidatableProperty<Length>(() => Model.Ztop, checkLevels);
            // Zbottom is still unassigned at this point. The lambda defers reading it until the
            // rule runs, which is why the rule takes a getter for the property and not the
            // property itself.
            Ztop.Validations.Add(new IsAboveRule(
                () => Zbottom,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeAboveErrorMessage"), "z" + LocalizationProvider.Get("Top"), "z" + LocalizationProvider.Get("Bottom"))));
            Ztop.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Top")),
                () => true));

            Zbottom = new ValidatableProperty<Length>(() => Model.Zbottom, checkLevels);
            Zbottom.Validations.Add(new IsBelowRule(
                () => Ztop,
                false,
                () => string.Format(LocalizationProvider.Get("ShouldBeBelowErrorMessage"), "z" + LocalizationProvider.Get("Bottom"), "z" + LocalizationProvider.Get("Top"))));
            Zbottom.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Bottom")),
                () => true));
        }

        /// <summary>
        /// Adds the list-level check that no property rule can express, after the base errors.
        /// Example: an empty BarItems list yields one extra message naming the longitudinal bars.
        /// </summary>
        protected override List<string> AdditionalValidation()
        {
            var errors = base.AdditionalValidation();

            if (Model.BarItems.Count < 1)
            {
                errors.Add(string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("LongitudinalBars")));
            }

            return errors;
        }
    }
}
