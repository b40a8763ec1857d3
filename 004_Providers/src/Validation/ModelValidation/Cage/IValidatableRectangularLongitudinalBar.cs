/*
 * Wraps a rectangular longitudinal bar for validation, exposing Ztop and Zbottom as validatable
 * lengths.
 */
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.Cage;

public interface IValidatableRectangularLongitudinalBar : IValidatableModel<IRectangularLongitudinalBar>
{
    IValidatableProperty<Length> Ztop { get; }
    IValidatableProperty<Length> Zbottom { get; }
}
