/*
 * Base class for view models that raise PropertyChanged and own one disposable group, which is
 * passed to every observable property made through CreateObservableProperty and is disposed with
 * the object.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SydeNo.ObservableObjects;
using SydeNo.Validation;

namespace SydeNo.ViewModels
{
    public class SimpleObservableObject : INotifyPropertyChanged, IDisposable
    {
        protected readonly IDisposableGroup _group = new IDisposableGroup();

        #region CreateObservableProperty
        /// <summary>
        /// Hands the accessors, the optional validation callbacks and the shared _group to the
        /// factory.
        /// </summary>
        public IObservableProperty<T> CreateObservableProperty<T>(Func<T> getter, Action<T> setter, Action validate = null, Func<IValidationResult> getValidationResult = null)
            where T : IComparable
            => ObservablePropertyFactory.CreateObservableProperty(getter, setter, validate, getValidationResult, _group);

        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is given.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName]string? propertyName = null) 
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion

        public virtual void Dispose()
        {
            _group.Dispose();
        }
    }
}
