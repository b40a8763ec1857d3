/*
 * Wraps a rectangular transversal zone for validation, exposing Ztop and Spacing as validatable
 * lengths.
 */
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.Cage;

public interface IValidatableRectangularTransversalZone : IValidatableModel<IRectangularTransversalZone>
{
    IValidatableProperty<Length> Ztop { get; }
    IValidatableProperty<Length> Spacing { get; }
}
