/*
 * Wraps a circular cage element for validation. It exposes Ztop and Zbottom as validatable
 * lengths, together with lists of its validatable longitudinal bars and transversal zones.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.CircularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage;

public interface IValidatableCircularCageElement : IValidatableModel<ICircularCageElement>
{
    IValidatableProperty<Length> Ztop { get; }
    IValidatableProperty<Length> Zbottom { get; }
    List<IValidatableCircularLongitudinalBar> LongitudinalBars { get; }
    List<IValidatableCircularTransversalZone> TransversalBars { get; }
}
