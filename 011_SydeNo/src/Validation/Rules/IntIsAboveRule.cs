/*
 * Requires an integer to be at least, or strictly above, a value read from a getter on each check,
 * unless a predicate turns the rule off.
 */
using SydeNo.Localisation;
using System;

namespace SydeNo.Validation.Rules
{
    public class IntIsAboveRule : IValidationRule<int>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<int> _otherValueGetter;
        private readonly bool _allowEquality;
        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public IntIsAboveRule(Func<int> otherValueGetter, bool allowEquality, Func<string> errorMessage, Func<bool> predicate = null)
        {
            _otherValueGetter = otherValueGetter;
            _allowEquality = allowEquality;
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public bool Check(int value)
        {
            ValidationMessage = string.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // Example with the other value 3: 3 passes only when allowEquality is true, 4 always
            // passes and 2 always fails. The getter may be called twice in one check.
            if (value < _otherValueGetter() || (!_allowEquality && value == _otherValueGetter()))
            {
                ValidationMessage = _errorMessage();
                return false;
            }

            return true;
        }
    }
}
