/*
 * Wraps phasage parameters for validation, exposing only MaxCalculationStep as a validatable
 * length.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using UnitsNet;

namespace Providers.Validation.ModelValidation;

public interface IValidatablePhasageParameters : IValidatableModel<IPhasageParameters>
{
    IValidatableProperty<Length> MaxCalculationStep { get; }
}
