using System;
using System.Windows;
using SydeNo.Threading;
using SydeNo.Validation;

namespace SydeNo.Validation.Rules
{
    public class DoubleIsBelowRule : IValidationRule<double>
    {
        /// <summary>
        /// Valeur qui sera testé
        /// </summary>
        private readonly Func<double> _otherLengthGetter;

        /// <summary>
        /// Autorise l'égalité dans la validation
        /// </summary>
        private readonly bool _allowEquality;

        /// <summary>
        /// Message d'erreur retourné si le critère n'est pas respecté
        /// </summary>
        private readonly Func<string> _errorMessage;

        /// <summary>
        /// Predicate that must return true for the rule to be applied
        /// </summary>
        private readonly Func<bool> _predicate;

        public DoubleIsBelowRule(Func<double> otherValue, bool allowEquality, Func<string> errorMessage, Func<bool>? predicate = null)
        {
            _otherLengthGetter = otherValue;
            _allowEquality = allowEquality;
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public string ValidationMessage { get; set; }

        public bool Check(double value)
        {
            // Cleared before the predicate, so a rule that is switched off reports an empty
            // message.
            ValidationMessage = string.Empty;

            // Look if need to be validate
            if (_predicate is not null && _predicate() == false)
                return true;

            // Example with other = 10: 10 passes only with allowEquality, 10.1 fails and 9.9
            // passes. NaN on either side passes.
            if (value > _otherLengthGetter() || (_allowEquality == false && value == _otherLengthGetter()))
            {
                ValidationMessage = _errorMessage();
                return false;
            }
            return true;
        }
    }
}
