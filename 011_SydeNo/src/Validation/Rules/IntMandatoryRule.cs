/*
 * Fails an integer only when it equals int.MaxValue and the predicate returns true.
 */
using SydeNo.Localisation;
using System;

namespace SydeNo.Validation.Rules
{
    public class IntMandatoryRule : IValidationRule<int>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        /// <summary>
        /// Both arguments are required: the predicate is invoked on every check with no null test.
        /// ValidationMessage is not cleared on a pass.
        /// </summary>
        public IntMandatoryRule(Func<string> errorMessage, Func<bool> predicate)
        {
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        public bool Check(int value)
        {
            // la règle peut ne pas être vérifiée
            if (!_predicate())
                return true;

            // valeur autorisée
            if (value != int.MaxValue)
                return true;

            // retourne le message d'erreur
            ValidationMessage = _errorMessage();
            return false;
        }
    }
}
