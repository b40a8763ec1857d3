/*
 * Wraps a concreting column model in validatable length properties for its X position, Y position
 * and diameter. Each property reads the model through a delegate, so validation sees the model's
 * value at the time it runs. X position and diameter each get a mandatory rule with a localized
 * message and a greater-or-equal-to-zero rule; Y position has no rules attached.
 */
using ScageBusinessLibrary.SharedCage;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Providers.Validation.ModelValidation.Cage
{
    public class ValidatableConcretingColumn : ValidatableModel<IConcretingColumn>, IValidatableConcretingColumn
    {
        public IValidatableProperty<Length> XPosition { get; }
        public IValidatableProperty<Length> YPosition { get; }
        public IValidatableProperty<Length> Diameter { get; }
        public ValidatableConcretingColumn(IConcretingColumn model) : base(model)
        {
            XPosition = new ValidatableProperty<Length>(() => { return Model.XPosition; });
            // The message delegate inserts the localized field label into the localized "is
            // needed" text, and it only runs when the rule invokes it.
            XPosition.Validations.Add(new LengthMandatoryRule(
                    () => { return string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("LeftPosition")); },
                    () => { return true; }));
            XPosition.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());

            YPosition = new ValidatableProperty<Length>(() => { return Model.YPosition; });


            Diameter = new ValidatableProperty<Length>(() => { return Model.Diameter; });
            Diameter.Validations.Add(new LengthMandatoryRule(
                () => { return string.Format(LocalizationProvider.Get("IsNeededErrorMessage"), LocalizationProvider.Get("Diameter")); },
                () => { return true; }));
            Diameter.Validations.Add(new LengthGreaterOrEqualToZeroValidationRule());

        }
    }
}
