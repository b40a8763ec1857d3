using System;
using UnitsNet;
using SydeNo.Localisation;

namespace SydeNo.Validation.Rules
{
    /// <summary>
    /// Fails when the area's value is NaN, which here means no value was entered. The predicate can
    /// turn the rule off.
    /// </summary>
    public class AreaMandatoryRule : IValidationRule<Area>
    {
        /// <summary>
        /// Predicate that need to be true for the rule to be applied/checked
        /// </summary>
        private readonly Func<bool> _predicate;

        /// <summary>
        /// Message d'erreur retourné si le critère n'est pas respecté
        /// </summary>
        private readonly Func<string> _errorMessage;

        /// <summary>
        /// Mandatory rule for area
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="predicate"></param>
        public AreaMandatoryRule(Func<string> errorMessage, Func<bool> predicate = null)
        {
            _errorMessage = errorMessage;
            _predicate = predicate;
        }

        /// <summary>
        /// Retourne le message d'erreur en cas d'échec du critère
        /// </summary>
        public string ValidationMessage { get; set; }

        /// <summary>
        /// ValidationMessage is set only on failure. ValidatableProperty reads it only for rules
        /// that failed.
        /// </summary>
        public bool Check(Area value)
        {
            // S'il ne vaut pas la peine de regarder la validation alors c'ets valider !
            if (_predicate != null && _predicate() == false)
                return true;

            // Vérifie que le double n'est pas égal à NaN (i.e. Null)
            if (double.IsNaN(value.Value))
            {
                // The message function is called at each failure, so the text reflects the state
                // when the check fails.
                ValidationMessage = _errorMessage();
                return false;
            }

            return true;
        }
    }
}
