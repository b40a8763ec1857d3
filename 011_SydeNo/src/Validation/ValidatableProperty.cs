using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SydeNo.Localisation;
using SydeNo.Threading;
using SydeNo.Validation.Rules;

namespace SydeNo.Validation
{
    /// <summary>
    /// Holds a value getter and its rules. Errors keeps the messages of the rules that failed on
    /// the last Validate.
    /// </summary>
    public class ValidatableProperty<T> : IValidatableProperty<T> where T : IComparable
    {
        /// <summary>
        /// Getter to the value to validate
        /// </summary>
        protected Func<T> _getter;
        /// <summary>
        /// Predicate to know if needed for running validation
        /// </summary>
        protected Func<bool> _predicate;

        /// <summary>
        /// Validation Rules of this property
        /// </summary>
        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        /// <summary>
        /// Errors messages
        /// </summary>
        public List<string> Errors { get; set; } = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="getter">Getter to the value to validate</param>
        /// <param name="predicate">Predicate to know if needed for running validation</param>
        public ValidatableProperty(Func<T> getter, Func<bool> predicate = null)
        {
            _getter = getter;
            _predicate = predicate;
        }

        /// <summary>
        /// All errors in all in same string separated by \n
        /// </summary>
        public string AllErrorsInOne
        {
            get
            {
                // When a WPF application exists, Errors is read through the dispatcher's
                // SafeInvoke. Without one, it is read on the calling thread.
                if (Application.Current?.Dispatcher is { } dispatcher)
                {
                    return dispatcher.SafeInvoke(() =>
                    {
                        return string.Join("\n", Errors);
                    });
                }
                return string.Join("\n", Errors);
            }
        }

        /// <summary>
        /// First error
        /// </summary>
        public string FirstError
        {
            get
            {
                // Returns null, not an empty string, when there are no errors.
                return Errors.FirstOrDefault();
            }
        }

        /// <summary>
        /// Value to test
        /// </summary>
        public T Value
        {
            get
            {
                return _getter();
            }
        }

        /// <summary>
        /// True if that value passes the validation rules
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (Application.Current?.Dispatcher is { } dispatcher)
                {
                    return dispatcher.SafeInvoke(() =>
                    {
                        return !Errors.Any();
                    });
                }

                return !Errors.Any();
            }
        }

        /// <summary>
        /// Execute the validation rules on the value
        /// </summary>
        /// <returns>True if the value pass the validation rules</returns>
        public bool Validate()
        {
            // Cleared first, so a skipped validation leaves no stale errors and reports valid.
            Errors.Clear();

            // Mandatory for the validation to be done
            if (_predicate is not null && _predicate() == false)
            {
                // Forget validation
                return true;
            }

            // Each rule's message is read right after its own Check, because rules set
            // ValidationMessage during Check. The getter is read again for each rule.
            Errors = Validations
                .Where(v => v.Check(_getter()) == false)
                .Select(v => v.ValidationMessage)
                .ToList();
            return Errors.Count == 0;
        }

        #region IComparable<T>
        public int CompareTo(T other)
        {
            return Value.CompareTo(other);
        }

        /// <summary>
        /// Another ValidatableProperty is compared by its value. Anything else goes to the value's
        /// CompareTo.
        /// </summary>
        public int CompareTo(object? obj)
        {
            if (obj is ValidatableProperty<T> vp)
            {
                return Value.CompareTo(vp.Value);
            }
            else if (obj is T t)
            {
                return Value.CompareTo(t);
            }
            else
            {
                return Value.CompareTo(obj);
            }
        }
        #endregion
    }
}
