/*
 * Requires a pressure to lie between two bounds read on each check, with each end inclusive or
 * exclusive on its own flag, unless a predicate turns the rule off.
 */
using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    public class PressureIsBetweenRule : IValidationRule<Pressure>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<Pressure> _belowValueGetter;
        private readonly Func<Pressure> _aboveValueGetter;
        private readonly bool _allowEqualityBelow;
        private readonly bool _allowEqualityAbove;
        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public PressureIsBetweenRule(Func<Pressure> belowValueGetter, Func<Pressure> aboveValueGetter, bool allowEqualityBelow, bool allowEqualityAbove, Func<string> errorMessage, Func<bool> predicate = null)
        {
            _belowValueGetter = belowValueGetter;
            _aboveValueGetter = aboveValueGetter;
            _allowEqualityBelow = allowEqualityBelow;
            _allowEqualityAbove = allowEqualityAbove;
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public bool Check(Pressure value)
        {
            ValidationMessage = String.Empty;

            if (_predicate != null && !_predicate())
                return true;

            // Each bound is read once and only after the predicate, so when the rule is off the
            // getters are never called.
            var valueBelow = _belowValueGetter();
            var valueAbove = _aboveValueGetter();

            // Ordering uses the Pressure comparison operators, while equality at each end is
            // tested on kilopascal values. Example: bounds 100 kPa and 1 MPa with an exclusive
            // upper end: 1000 kPa fails, 500 kPa passes and 50 kPa fails.
            if (value < valueBelow ||
                (!_allowEqualityBelow && value.Kilopascals == valueBelow.Kilopascals) ||
                value > valueAbove ||
                (!_allowEqualityAbove && value.Kilopascals == valueAbove.Kilopascals))
            {
                ValidationMessage = _errorMessage();
                return false;
            }

            return true;
        }
    }
}
