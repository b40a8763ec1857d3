/*
 * Settable value of a comparable type that is itself comparable and reports validation results.
 */
using System;
using SydeNo.Validation;

namespace SydeNo.ObservableObjects;

public interface IObservableProperty<T> : IValidationResult, IComparable where T : System.IComparable
{
    void Update();

    T Value { get; set; }
}
