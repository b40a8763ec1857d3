/*
 * Rejects a negative length, tested on the raw Value in the length's own unit, unless a predicate
 * turns the rule off.
 */
using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    public class LengthGreaterOrEqualToZeroValidationRule : IValidationRule<Length>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<bool> _predicate;

        public LengthGreaterOrEqualToZeroValidationRule(Func<bool> predicate = null)
        {
            _predicate = predicate;
        }

        public bool Check(Length value)
        {
            ValidationMessage = String.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // Zero and NaN pass. The message always comes from the
            // "GreaterOrEqualToZeroErrorMessage" localization key, and no other text can be
            // supplied.
            if (value.Value < 0)
            {
                ValidationMessage = LocalizationProvider.Get("GreaterOrEqualToZeroErrorMessage");
                return false;
            }

            return true;
        }
    }
}
