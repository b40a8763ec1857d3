using System;
using System.Windows;
using SydeNo.Threading;
using SydeNo.Validation;

namespace SydeNo.Validation.Rules
{
    public class DoubleIsAboveRule : IValidationRule<double>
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

        public DoubleIsAboveRule(Func<double> otherLengthGetter, bool allowEquality, Func<string> errorMessage, Func<bool>? predicate = null)
        {
            _otherLengthGetter = otherLengthGetter;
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

            // Prend un snapshot de la valeur pour la vérification
            var otherLength = _otherLengthGetter();



            // Example with other = 5: 5 passes only with allowEquality, 4.9 fails and 5.1 passes.
            // NaN on either side passes.
            if (value < otherLength || (_allowEquality == false && value == otherLength))
            {
                ValidationMessage = _errorMessage();
                return false;
            }
            return true;
        }
    }
}
