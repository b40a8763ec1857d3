/*
 * Observable contract over IPhasage exposing Offset, Dbottom and Dtop as lengths. Two narrower
 * interfaces over the same model split these properties between them.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Phasage;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservablePhasage : IObservableModel<IPhasage, IValidatablePhasage>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> Offset { get; }
    IObservableProperty<UnitsNet.Length> Dbottom { get; }
    IObservableProperty<UnitsNet.Length> Dtop { get; }
}
