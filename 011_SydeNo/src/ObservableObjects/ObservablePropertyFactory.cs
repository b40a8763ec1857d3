using System;
using SydeNo.Validation;

namespace SydeNo.ObservableObjects;
/// <summary>
/// A factory that allows to create differents type of property
/// </summary>
public static class ObservablePropertyFactory
{
    ///<summary>
    /// Creates an <see cref="ObservableProperty{T}"/>.
    ///</summary>
    /// <typeparam name="T">The type of data that will be used</typeparam>
    /// <param name="getter">A function to get the corresponding data</param>
    /// <param name="setter">A function to set the corresponding data</param>
    /// <param name="onChanged">a function to be run with every change of the method, useful for assembly surcharge updates</param>
    /// <param name="validationResult"> A function to validate the data format</param>
    /// <param name="group">a group of things to dispose now or later</param>
    /// <returns> an ObservableProperty</returns>
    public static IObservableProperty<T> CreateObservableProperty<T>(
        Func<T> getter,
        Action<T> setter,
        Action onChanged,
        Func<IValidationResult> validationResult,
        IDisposableGroup group) where T : IComparable
    {
        var observableProperty =  new ObservableProperty<T>(getter, setter, onChanged, validationResult);
        group.Register(observableProperty);
        return observableProperty;
    }
}
