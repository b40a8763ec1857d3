using SydeNo.Localisation;
using System;
using UnitsNet;

namespace SydeNo.Validation.Rules
{
    /// <summary>
    /// A missing length is carried as a NaN value; only that fails, and only while the predicate
    /// holds.
    /// </summary>
    public class LengthMandatoryRule : IValidationRule<Length>
    {
        public string ValidationMessage { get; set; }

        private readonly Func<string> _errorMessage;
        private readonly Func<bool> _predicate;

        public LengthMandatoryRule(Func<string> errorMessage, Func<bool> predicate = null)
        {
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        /// <summary>
        /// A null predicate leaves the rule always on. The message getter is not null-checked, and ValidationMessage is
        /// not reset on a pass.
        /// </summary>
        public bool Check(Length value)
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
