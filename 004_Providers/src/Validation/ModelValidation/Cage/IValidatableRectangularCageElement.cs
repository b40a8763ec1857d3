/*
 * Wraps a rectangular cage element for validation, exposing Ztop and Zbottom as validatable
 * lengths.
 */
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.Cage;

public interface IValidatableRectangularCageElement : IValidatableModel<IRectangularCageElement>
{
    IValidatableProperty<Length> Ztop { get; }
    IValidatableProperty<Length> Zbottom { get; }
}
