using System;
using ScageBusinessLibrary.CircularCage;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage
{
    /// <summary>
    /// A ring zone needs a positive spacing; its top level is checked only when checkLevel says so
    /// (a cage zone has a level, a calculator zone has none).
    /// </summary>
    public class ValidatableCircularTransversalZone : ValidatableModel<ICircularTransversalZone>, IValidatableCircularTransversalZone
    {
        public IValidatableProperty<Length> Ztop { get; }
        public IValidatableProperty<Length> Spacing { get; }

        public ValidatableCircularTransversalZone(ICircularTransversalZone model, Func<bool> checkLevel) : base(model)
        {
            Ztop = new ValidatableProperty<Length>(() => Model.Ztop, checkLevel);
            Ztop.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "z" + LocalizationProvider.Get("Top")),
                () => true));

            Spacing = new ValidatableProperty<Length>(() => Model.Spacing);
            Spacing.Validations.Add(new LengthMandatoryRule(
                () => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("Spacing")),
                () => true));
            Spacing.Validations.Add(new LengthGreaterThanZeroValidationRule(
                () => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get("Spacing"))));
        }
    }
}
