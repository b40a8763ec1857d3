/*
 * Wraps IProjectInfos so that its WkMaxCoefficient, read from the model through a lambda, must be
 * present and not negative: zero passes, while any negative coefficient fails.
 */
using ScageBusinessLibrary.Options;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation
{
    public class ValidatableProjectInfos : ValidatableModel<IProjectInfos>, IValidatableProjectInfos
    {
        public IValidatableProperty<double> WkMaxCoefficient { get; }

        public ValidatableProjectInfos(IProjectInfos model) : base(model)
        {
            WkMaxCoefficient = new ValidatableProperty<double>(() => Model.WkMaxCoefficient);
            WkMaxCoefficient.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "WkMaxCoefficient")));
            WkMaxCoefficient.Validations.Add(new DoubleGreaterOrEqualToZeroValidationRule());
        }
    }
}
