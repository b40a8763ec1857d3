using MonitoredUndo;
using System;
using System.Runtime.CompilerServices;

namespace SydeNo.ViewModels
{
    /// <summary>
    /// Undoable ViewModel échangeant des données via contexte
    /// </summary>
    /// <typeparam name="TContext"></typeparam>
    public abstract class UndoableDataVm<TContext> : UndoableDataVm, IUndoableDataVm<TContext>, IViewModelBased where TContext : class
    {
        /// <summary>
        /// Data
        /// </summary>
        protected TContext _context;

        /// <summary>
        /// Constructor when TInterface implemented by UndoRedoVm
        /// </summary>
        /// <param name="context">Initial context value</param>
        public UndoableDataVm(TContext context)
        {
            // The context reference is stored as given, and SetDatas can replace it later.
            _context = context;
        }

        /// <summary>
        /// Load context in view model
        /// </summary>
        /// <param name="context">context to load and display</param>
        public virtual void SetDatas(TContext context)
        {
            // Overrides should call the base so that _context holds the new context before derived
            // code reads it.
            _context = context;
        }
    }

    /// <summary>
    /// An undoable ViewModel that can exchange a data
    /// </summary>
    public abstract class UndoableDataVm : UndoRedoVm
    {
        #region StackUndo
        /// <summary>
        /// Undo/Redo a string value
        /// </summary>
        /// <param name="newValue">Value to assign if changed</param>
        /// <param name="actualValue">Actual value</param>
        /// <param name="propertyName">the name of the property (for the undo message)</param>
        /// <param name="format">optional format function to apply to the new value</param>
        /// <returns>the value with the new value if changed</returns>
        protected string StackUndoString(string newValue, string actualValue, [CallerMemberName] string propertyName = "", Func<string, string>? format = null)
        {
            string value = actualValue;
            // The comparison uses the formatted value, so a new value that formats to the current
            // one records no undo entry and returns the current value.
            string formaterNewValue = (format is null) ? newValue : format(newValue);

            if (actualValue != formaterNewValue)
            {
                // Records the change on this object's undo root before the caller assigns the
                // returned value, so the entry holds the value from before the change.
                DefaultChangeFactory.Current.OnChanging(this, propertyName, actualValue, newValue, propertyName + " Changed");
                value = formaterNewValue;
            }
            return value;
        }

        /// <summary>
        /// Undo/Redo a value
        /// </summary>
        /// <typeparam name="T">type of the property</typeparam>
        /// <param name="newValue">Value to assign if changed</param>
        /// <param name="actualValue">Actual value</param>
        /// <param name="propertyName">the name of the property (for the undo message)</param>
        /// <returns>the value with the new value if changed</returns>

        protected T StackUndo<T>(T newValue, T actualValue, [CallerMemberName] string propertyName = "")
        {
            // Comparable values that CompareTo reports as equal return the current value and add
            // nothing to the undo stack. A null current value (a nullable T) skips this check, as
            // CompareTo(null) throws.
            if (newValue is IComparable newValueIsComparable && actualValue is not null && newValueIsComparable.CompareTo(actualValue) == 0)
                return actualValue;

            // Equals covers types that are not comparable. A null current value skips this check.
            if (actualValue is not null && actualValue.Equals(newValue) == true)
                return actualValue;

            // This line is reached only when the value differs, so each undo entry stands for a
            // real change.
            DefaultChangeFactory.Current.OnChanging(this, propertyName, actualValue, newValue, propertyName + " Changed");
            return newValue;
        }

        /// <summary>
        /// Undo/Redo an enum value
        /// </summary>
        /// <typeparam name="T">enum type of the property</typeparam>
        /// <param name="newValue">Value to assign if changed</param>
        /// <param name="actualValue">Actual value</param>
        /// <param name="propertyName">the name of the property (for the undo message)</param>
        /// <returns>the value with the new value if changed</returns>
        /// <exception cref="ArgumentException">T is not an enum type</exception>
        protected T StackEnumUndo<T>(T newValue, T actualValue, [CallerMemberName] string propertyName = "") where T : struct, IComparable, IFormattable, IConvertible
        {
            // The generic constraints cannot require an enum, so this is checked at run time.
            if (typeof(T).IsEnum == false)
                throw new ArgumentException("T must be an enumerated type");

            // Enum CompareTo compares the underlying numeric values.
            if (actualValue.CompareTo(newValue) == 0)
                return actualValue;

            DefaultChangeFactory.Current.OnChanging(this, propertyName, actualValue, newValue, propertyName + " Changed");
            return newValue;
        }
        #endregion
    }

}
