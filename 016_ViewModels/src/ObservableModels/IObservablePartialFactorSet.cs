/*
 * Observable contract for a partial factor set, typed over IPartialFactorSet and its validatable
 * form. It exposes GammaS, AlphaE and GammaC as unitless doubles.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.CalcParameters;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservablePartialFactorSet : IObservableModel<IPartialFactorSet, IValidatablePartialFactorSet>, IValidationResult
{
    IObservableProperty<double> GammaS { get; }
    IObservableProperty<double> AlphaE { get; }
    IObservableProperty<double> GammaC { get; }
}
