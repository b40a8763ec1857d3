/*
 * Requires a pressure to be at most, or strictly below, a pressure returned by a getter, compared
 * in megapascals, unless a predicate turns the rule off.
 */
using System;

namespace SydeNo.Validation.Rules
{
    public class PressureIsBelowValueRule : IValidationRule<UnitsNet.Pressure>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<UnitsNet.Pressure> _otherPressureGetter;
        private readonly bool _allowEquality;
        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public PressureIsBelowValueRule(Func<UnitsNet.Pressure> otherValue, bool allowEquality, Func<string> errorMessage, Func<bool> predicate = null)
        {
            _otherPressureGetter = otherValue;
            _allowEquality = allowEquality;
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public bool Check(UnitsNet.Pressure value)
        {
            ValidationMessage = string.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // Example with a bound of 10 MPa: 9.5 MPa passes, 10.5 MPa fails, and exactly 10 MPa
            // passes only with allowEquality. The getter is read up to twice per check.
            if (value.Megapascals > _otherPressureGetter().Megapascals || (!_allowEquality && value.Megapascals == _otherPressureGetter().Megapascals))
            {
                ValidationMessage = _errorMessage();
                return false;
            }

            return true;
        }
    }
}
