/*
 * Accepts only integers above zero; zero and negative values fail.
 */
using SydeNo.Localisation;
using System;

namespace SydeNo.Validation.Rules
{
    public class IntGreaterToZeroValidationRule : IValidationRule<int>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<string> _errorMessage;

        public IntGreaterToZeroValidationRule(Func<string> errorMessage = null)
        {
            _errorMessage = errorMessage;
        }

        public bool Check(int value)
        {
            ValidationMessage = String.Empty;

            if (value > 0)
                return true;

            // Without a message getter, the localized "GreaterToZeroErrorMessage" text is used.
            // The message is cleared at the start, so a pass leaves it empty.
            if (_errorMessage == null)
                ValidationMessage = LocalizationProvider.Get("GreaterToZeroErrorMessage");
            else
                ValidationMessage = _errorMessage();

            return false;
        }
    }
}
