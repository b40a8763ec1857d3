/*
 * Wraps a concreting column for validation, exposing its X and Y positions and its diameter as
 * validatable lengths.
 */
using ScageBusinessLibrary.SharedCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.Cage;

public interface IValidatableConcretingColumn : IValidatableModel<IConcretingColumn>
{
    IValidatableProperty<Length> XPosition { get; }
    IValidatableProperty<Length> YPosition { get; }
    IValidatableProperty<Length> Diameter { get; }
}
