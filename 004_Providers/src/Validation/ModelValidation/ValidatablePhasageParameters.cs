/*
 * Validates phasage parameters by requiring that the maximum calculation step be present and not
 * negative, so zero passes. Unlike the symbol labels elsewhere, its mandatory message uses a
 * localized label.
 */
using ScageBusinessLibrary.Phasage;
using UnitsNet;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation;

public class ValidatablePhasageParameters : ValidatableModel<IPhasageParameters>, IValidatablePhasageParameters
{
    public IValidatableProperty<Length> MaxCalculationStep { get; private set; }

    public ValidatablePhasageParameters(IPhasageParameters model) : base(model)
    {
        MaxCalculationStep = new ValidatableProperty<Length>(() => { return Model.MaxCalculationStep; });
        MaxCalculationStep.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());
        MaxCalculationStep.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("MaxCalculationStep")), () => true));
    }

}
