using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    /// <summary>
    /// A missing force is carried as a NaN magnitude; this rule fails only on that, and only while
    /// the predicate holds.
    /// </summary>
    public class ForceMandatoryRule : IValidationRule<Force>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public ForceMandatoryRule(Func<string> errorMessage, Func<bool> predicate = null)
        {
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        /// <summary>
        /// A null predicate leaves the rule always on.
        /// </summary>
        public bool Check(Force value)
        {
            // la règle peut ne pas être vérifiée
            if (_predicate != null && !_predicate())
                return true;

            // valeur autorisée
            if (!double.IsNaN(value.Value))
                return true;

            // retourne le message d'erreur
            ValidationMessage = _errorMessage();
            return false;
        }
    }
}
