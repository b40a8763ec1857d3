/*
 * Accepts only a length whose raw Value is above zero, unless a predicate turns the rule off.
 */
using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    public class LengthGreaterThanZeroValidationRule : IValidationRule<Length>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<bool> _predicate;
        private readonly Func<string> _errorMessage;

        /// <summary>
        /// Both arguments are optional, and the message getter comes first. With no getter, the
        /// localized "GreaterToZeroErrorMessage" text is used.
        /// </summary>
        public LengthGreaterThanZeroValidationRule(Func<string> errorMessage = null, Func<bool> predicate = null)
        {
            _predicate = predicate;
            _errorMessage = errorMessage;
        }

        public bool Check(Length value)
        {
            ValidationMessage = String.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // Zero fails, and NaN passes because NaN <= 0 is false.
            if (value.Value <= 0)
            {
                if (_errorMessage == null)
                    ValidationMessage = LocalizationProvider.Get("GreaterToZeroErrorMessage");
                else
                    ValidationMessage = _errorMessage();

                return false;
            }

            return true;
        }
    }
}
