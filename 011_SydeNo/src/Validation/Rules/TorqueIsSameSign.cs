/*
 * Fails a torque whose sign is opposite to that of another validatable torque property, unless a
 * predicate turns the rule off.
 */
using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    public class TorqueIsSameSign : IValidationRule<Torque>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<ValidatableProperty<Torque>> _otherLengthGetter;
        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public TorqueIsSameSign(Func<ValidatableProperty<Torque>> otherLengthGetter, Func<string> errorMessage, Func<bool> predicate = null)
        {
            _otherLengthGetter = otherLengthGetter;
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public bool Check(Torque value)
        {
            ValidationMessage = string.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // The other property is fetched once per check and only after the predicate.
            var otherPropertyValue = _otherLengthGetter();

            // Only a negative product of the raw values fails: 5 and -2 give -10 and fail, while
            // zero with any value passes, and so do two negatives.
            if (value.Value * otherPropertyValue.Value.Value < 0)
            {
                ValidationMessage = _errorMessage();
                return false;
            }

            return true;
        }
    }
}
