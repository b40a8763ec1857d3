/*
 * Fails a double only when it is NaN, unless a predicate turns the rule off; the error text is
 * built only on failure.
 */
using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    public class DoubleMandatoryRule : IValidationRule<double>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public DoubleMandatoryRule(Func<string> errorMessage, Func<bool> predicate = null)
        {
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        /// <summary>
        /// Infinities and all other numbers pass. A pass leaves ValidationMessage as it was,
        /// including text from an earlier failure.
        /// </summary>
        public bool Check(double value)
        {
            // la règle peut ne pas être vérifiée
            if (_predicate != null && !_predicate())
                return true;

            // valeur autorisée
            if (!double.IsNaN(value))
                return true;

            // retourne le message d'erreur
            ValidationMessage = _errorMessage();
            return false;
        }
    }
}
