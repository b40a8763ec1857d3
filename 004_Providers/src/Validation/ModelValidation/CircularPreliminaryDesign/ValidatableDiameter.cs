/*
 * Wraps one trial pile diameter. Its value is read from the model when validation runs and is
 * checked first by the mandatory rule and then by the greater-than-zero rule, both labelled with
 * the localised diameter text.
 */
using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign
{
    /// <summary>
    /// A diameter must be given and positive.
    /// </summary>
    public class ValidatableDiameter : ValidatableModel<IDiameter>, IValidatableDiameter
    {
        public IValidatableProperty<Length> Value { get; }

        /// <summary>
        /// Both search-parameter wrappers build one of these for each entry of their diameter
        /// lists.
        /// </summary>
        public ValidatableDiameter(IDiameter model) : base(model)
        {
            Value = new ValidatableProperty<Length>(() => Model.Value);
            Value.Validations.Add(new LengthMandatoryRule(() => string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("Diameter")), () => true));
            Value.Validations.Add(new LengthGreaterThanZeroValidationRule(() => string.Format(LocalizationProvider.Get("IsGreaterThanZeroErrorMessage"), LocalizationProvider.Get("Diameter"))));
        }
    }
}
