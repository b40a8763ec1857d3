/*
 * Validates a partial factor set. Each of γs, γc and αe must be present and strictly greater than
 * zero. The mandatory messages insert the Greek symbol directly instead of a localized label.
 */
using ScageBusinessLibrary.CalcParameters;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation;

public class ValidatablePartialFactorSet : ValidatableModel<IPartialFactorSet>, IValidatablePartialFactorSet
{
    

    public IValidatableProperty<double> GammaS { get; }
    public IValidatableProperty<double> AlphaE { get; }
    public IValidatableProperty<double> GammaC { get; }

    public ValidatablePartialFactorSet(IPartialFactorSet model) : base(model)
    {
        GammaS = new ValidatableProperty<double>(() => { return Model.GammaS; });
        // The mandatory rule is registered before the positivity rule, and its condition lambda
        // always returns true, so presence is always required.
        GammaS.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "γs"), () => true));
        GammaS.Validations.Add(new DoubleGreaterThanZeroValidationRule());
        GammaC = new ValidatableProperty<double>(() => { return Model.GammaC; });
        GammaC.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "γc"), () => true));
        GammaC.Validations.Add(new DoubleGreaterThanZeroValidationRule());
        AlphaE = new ValidatableProperty<double>(() => { return Model.AlphaE; });
        AlphaE.Validations.Add(new DoubleMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), "αe"), () => true));
        AlphaE.Validations.Add(new DoubleGreaterThanZeroValidationRule());
    }

}
