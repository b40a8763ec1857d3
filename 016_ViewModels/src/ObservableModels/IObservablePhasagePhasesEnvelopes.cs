/*
 * Observable view of IPhasage exposing only Offset. It uses the same model and validatable types
 * as IObservablePhasage.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Phasage;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservablePhasagePhasesEnvelopes : IObservableModel<IPhasage, IValidatablePhasage>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> Offset { get; }
}
