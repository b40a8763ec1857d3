/*
 * Wraps a partial factor set for validation, exposing GammaS, AlphaE and GammaC as unitless
 * validatable doubles.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;

namespace Providers.Validation.ModelValidation;

public interface IValidatablePartialFactorSet : IValidatableModel<IPartialFactorSet>
{
    IValidatableProperty<double> GammaS { get; }
    IValidatableProperty<double> AlphaE { get; }
    IValidatableProperty<double> GammaC { get; }
}
