using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SydeNo.Validation
{
    /// <summary>
    /// Model de validation de tous les modèles
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ValidatableModel<T> : IValidatableModel<T> where T : class
    {
        /// <summary>
        /// Optional gate. When it returns false, property validation is skipped, but
        /// AdditionalValidation still runs.
        /// </summary>
        private readonly Func<bool> _isToCheck;

        // Static sur une variable asynchrone
        private static readonly System.Threading.AsyncLocal<Guid?> _currentValidationSession = new System.Threading.AsyncLocal<Guid?>();
        /// <summary>
        /// _currentValidationSession is static per closed type T and flows with the async context.
        /// This field stores the session in which this instance last validated.
        /// </summary>
        private Guid? _lastValidationSessionId = null;

        /// <summary>
        /// Valeurs
        /// </summary>
        private List<string> _errors = new List<string>();


        protected ValidatableModel(T model, Func<bool> isToCheck = null)
        {
            Model = model;
            _isToCheck = isToCheck;
        }

        /// <summary>
        /// _errors starts empty and only Validate replaces it, so reading Errors before any
        /// validation gives no errors.
        /// </summary>
        public List<string> Errors
        {
            get
            {
                if (_errors == null)
                {
                    // Les erreurs ne sont pas prêts
                    Validate();
                }
                return _errors;
            }
            private set
            {
                _errors = value;
            }
        }

        public string AllErrorsInOne
        {
            get
            {
                if (Errors == null)
                {
                    // Les erreurs ne sont pas prêts
                    Validate();
                }
                if (Errors == null)
                {
                    return "";
                }

                return string.Join("\n", Errors);
            }
        }

        public string FirstError
        {
            get
            {
                if (Errors == null)
                {
                    // Les erreurs ne sont pas prêts
                    Validate();
                }
                if (Errors == null)
                {
                    return "";
                }
                return Errors.FirstOrDefault();
            }
        }

        /// <summary>
        /// Reports the result of the last Validate and does not validate again.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (Errors == null)
                {
                    // Les erreurs ne sont pas prêts
                    Validate();
                }
                // Si null alors il n'y a jamais eu de méthode de validation
                if (Errors == null)
                {
                    return true;
                }
                else
                {
                    return !Errors.Any();
                }
            }
        }


        /// <summary>
        /// The outermost call opens a session. A repeated call on the same instance within it
        /// returns the stored result, and only the opening call closes the session.
        /// </summary>
        public bool Validate()
        {
            bool? rootValidation = null;

            if (_currentValidationSession.Value == null)
            {
                _currentValidationSession.Value = Guid.NewGuid();
                rootValidation = true;
            }

            Guid currentValidationId = _currentValidationSession.Value.Value;

            // Skip validation if already done in the current session
            if (_lastValidationSessionId.HasValue && _lastValidationSessionId.Value == currentValidationId)
            {
                return this.IsValid;
            }

            _lastValidationSessionId = currentValidationId;
            // Errors from the properties come first, followed by those from AdditionalValidation.
            List<string> errors;
            try
            {
                errors = ValidateModel();
                errors.AddRange(AdditionalValidation());
            }
            finally
            {
                // Closed even when a rule throws, so later calls do not reuse a dead session.
                if (rootValidation.HasValue)
                {
                    _currentValidationSession.Value = null;
                }
            }
            Errors = errors;

            return IsValid;
        }

        /// <summary>
        /// Défini les validations déclarées dans le code et non déclarée en attribut
        /// </summary>
        /// <returns>liste d'erreurs</returns>
        protected virtual List<string> AdditionalValidation()
        {
            return new List<string>();
        }

        /// <summary>
        /// Model of validation
        /// </summary>
        public T Model { get; set; }

        /// <summary>
        /// Mets à jour les valeurs de validation
        /// </summary>
        /// <returns>liste des messages d'erreurs</returns>
        private List<string> ValidateModel()
        {
            var errors = new List<string>();

            // A null gate means the model is always checked.
            if (_isToCheck?.Invoke() == false)
            {
                return errors;
            }

            // Reflects over every public property of the runtime type. Only values that are
            // IValidatable, or sequences of them, add errors.
            foreach (var prop in this.GetType().GetProperties())
            {
                var value = prop.GetValue(this);

                // A property holding null matches neither pattern and is skipped.
                if (value is IValidatable validatableProp)
                {
                    if (validatableProp is not null)
                    {
                        validatableProp.Validate();
                        errors.AddRange(validatableProp.Errors);
                    }
                }
                else if (value is IEnumerable<IValidatable> validatableElements)
                {
                    if (validatableElements is not null)
                    {
                        foreach (var element in validatableElements)
                        {
                            element.Validate();
                            errors.AddRange(element.Errors);
                        }
                    }
                }
            }

            return errors;
        }
    }
}
