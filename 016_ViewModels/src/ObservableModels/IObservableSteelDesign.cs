/*
 * Observable contract over ISteel and IValidatableSteelDesign. It exposes Fyk and Es as pressures
 * and EpsilonUdEpsilonUk as a unitless double.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Wall;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableSteelDesign : IObservableModel<ISteel, IValidatableSteelDesign>, IValidationResult
{
    IObservableProperty<UnitsNet.Pressure> Fyk { get; }
    IObservableProperty<UnitsNet.Pressure> Es { get; }
    IObservableProperty<double> EpsilonUdEpsilonUk { get; }
}
