/*
 * Wraps a phasage for validation, exposing Offset, MaxCalculationStep, Dbottom and Dtop as
 * validatable UnitsNet lengths.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using UnitsNet;

namespace Providers.Validation.ModelValidation;

public interface IValidatablePhasage : IValidatableModel<IPhasage>
{
    IValidatableProperty<Length> Offset { get; }
    IValidatableProperty<Length> MaxCalculationStep { get; }
    IValidatableProperty<Length> Dbottom { get; }
    IValidatableProperty<Length> Dtop { get; }
}
