/*
 * Wraps a phase source for validation, exposing only its PartialFactor as a validatable double.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;

namespace Providers.Validation.ModelValidation;

public interface IValidatableFoxtaPhaseSourceValidatable : IValidatableModel<IPhaseSource>
{
    IValidatableProperty<double> PartialFactor { get; }
}
