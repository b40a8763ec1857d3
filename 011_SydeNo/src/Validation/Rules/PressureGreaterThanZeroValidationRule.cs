/*
 * Accepts only a pressure whose raw Value is above zero, unless a predicate turns the rule off.
 */
using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    public class PressureGreaterThanZeroValidationRule : IValidationRule<Pressure>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<bool> _predicate;

        public PressureGreaterThanZeroValidationRule(Func<bool> predicate = null)
        {
            _predicate = predicate;
        }

        public bool Check(Pressure value)
        {
            ValidationMessage = String.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // Zero fails and NaN passes. There is no custom message; the failure text always comes
            // from the "GreaterToZeroErrorMessage" localization key.
            if (value.Value <= 0)
            {
                ValidationMessage = LocalizationProvider.Get("GreaterToZeroErrorMessage");
                return false;
            }

            return true;
        }
    }
}
