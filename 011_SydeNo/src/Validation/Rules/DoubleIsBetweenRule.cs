/*
 * Checks that a double lies between two bounds that are read on every check, with each end
 * inclusive or exclusive on its own flag.
 */
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    public class DoubleIsBetweenRule : IValidationRule<double>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<double> _belowValueGetter;
        private readonly Func<double> _aboveValueGetter;
        private readonly bool _allowEqualityBelow;
        private readonly bool _allowEqualityAbove;
        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public DoubleIsBetweenRule(Func<double> belowValueGetter, Func<double> aboveValueGetter, bool allowEqualityBelow, bool allowEqualityAbove, Func<string> errorMessage, Func<bool> predicate = null)
        {
            _belowValueGetter = belowValueGetter;
            _aboveValueGetter = aboveValueGetter;
            _allowEqualityBelow = allowEqualityBelow;
            _allowEqualityAbove = allowEqualityAbove;
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public bool Check(double value)
        {
            ValidationMessage = String.Empty;

            // A null predicate keeps the rule on; a predicate that returns false makes the check
            // pass without reading the bounds.
            if (_predicate != null && !_predicate())
                return true;

            var valueBelow = _belowValueGetter();
            var valueAbove = _aboveValueGetter();

            // Example: bounds 0 and 10, lower end inclusive and upper end exclusive: 0 passes,
            // while 10 and -1 fail. NaN passes because every comparison with it is false, and
            // bounds given in reverse order make every other value fail.
            if (value < valueBelow ||
                (!_allowEqualityBelow && value == valueBelow) ||
                value > valueAbove ||
                (!_allowEqualityAbove && value == valueAbove))
            {
                ValidationMessage = _errorMessage();
                return false;
            }

            return true;
        }
    }
}
