/*
 * Requires a length to be at most, or strictly below, a plain Length returned by a getter,
 * compared in meters, unless a predicate turns the rule off.
 */
using System;

namespace SydeNo.Validation.Rules
{
    public class LengthIsBelowValueRule : IValidationRule<UnitsNet.Length>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<UnitsNet.Length> _otherLengthGetter;
        private readonly bool _allowEquality;
        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public LengthIsBelowValueRule(Func<UnitsNet.Length> otherValue, bool allowEquality, Func<string> errorMessage, Func<bool> predicate = null)
        {
            _otherLengthGetter = otherValue;
            _allowEquality = allowEquality;
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public bool Check(UnitsNet.Length value)
        {
            ValidationMessage = string.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // The getter is read on each check, up to twice, so the bound follows its source.
            // Example: 2 meters against 3 meters passes, 5 against 3 fails, and 3 against 3 passes
            // only with allowEquality.
            if (value.Meters > _otherLengthGetter().Meters || (!_allowEquality && value.Meters == _otherLengthGetter().Meters))
            {
                ValidationMessage = _errorMessage();
                return false;
            }

            return true;
        }
    }
}
