/*
 * Comparable value paired with the list of rules it is validated against.
 */
using System;
using System.Collections.Generic;
using SydeNo.Validation.Rules;

namespace SydeNo.Validation;

public interface IValidatableProperty<T>: IValidatable where T:IComparable
{
    List<IValidationRule<T>> Validations { get; }

    T Value { get; }
}
