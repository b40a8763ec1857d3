/*
 * Requires a length to be at most, or strictly below, the current value of another validatable
 * length property, with both compared in meters.
 */
using System;

namespace SydeNo.Validation.Rules
{
    public class IsBelowRule : IValidationRule<UnitsNet.Length>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<IValidatableProperty<UnitsNet.Length>> _otherLengthGetter;
        private readonly bool _allowEquality;
        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public IsBelowRule(Func<IValidatableProperty<UnitsNet.Length>> otherLengthGetter, bool allowEquality, Func<string> errorMessage, Func<bool> predicate = null)
        {
            _otherLengthGetter = otherLengthGetter;
            _allowEquality = allowEquality;
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public bool Check(UnitsNet.Length value)
        {
            ValidationMessage = string.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // The other property is fetched once per check and only after the predicate, so its
            // latest value is used.
            var otherPropertyValue = _otherLengthGetter();

            // Converting to meters makes mixed units comparable: 999 meters against 1 kilometer
            // passes, 1 kilometer against 999 meters fails, and 2 meters against 2 meters passes
            // only with allowEquality.
            if (value.Meters > otherPropertyValue.Value.Meters || (!_allowEquality && value.Meters == otherPropertyValue.Value.Meters))
            {
                ValidationMessage = _errorMessage();
                return false;
            }

            return true;
        }
    }
}
