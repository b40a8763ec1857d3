/*
 * Rejects a negative torque, tested on the raw Value in the torque's own unit, unless a predicate
 * turns the rule off.
 */
using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    public class TorqueGreaterOrEqualToZeroValidationRule : IValidationRule<Torque>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<bool> _predicate;

        public TorqueGreaterOrEqualToZeroValidationRule(Func<bool> predicate = null)
        {
            _predicate = predicate;
        }

        public bool Check(Torque value)
        {
            ValidationMessage = String.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // Zero and NaN pass. The failure text always comes from the
            // "GreaterOrEqualToZeroErrorMessage" localization key.
            if (value.Value < 0)
            {
                ValidationMessage = LocalizationProvider.Get("GreaterOrEqualToZeroErrorMessage");
                return false;
            }

            return true;
        }
    }
}
