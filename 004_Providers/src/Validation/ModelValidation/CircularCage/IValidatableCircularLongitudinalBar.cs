using System.Collections.Generic;
using ScageBusinessLibrary.CircularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage;

/// <summary>
/// A circular longitudinal bar: its vertical range and its positioned bars.
/// </summary>
public interface IValidatableCircularLongitudinalBar : IValidatableModel<ICircularLongitudinalBar>
{
    IValidatableProperty<Length> Ztop { get; }
    IValidatableProperty<Length> Zbottom { get; }
    List<IValidatablePositionedBarType> BarItems { get; }
}
