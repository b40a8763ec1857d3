/*
 * Observable contract over ISigmaSlsZone exposing a Level, WkMax lengths and SigmaSls pressures,
 * and reporting validation results. WkMax and SigmaSls each come as a single value plus Left and
 * Right variants.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Phasage;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableSigmaSlsZone : IObservableModel<ISigmaSlsZone, IValidatableSigmaSlsZone>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> Level { get; }
    IObservableProperty<UnitsNet.Length> WkMax { get; }
    IObservableProperty<UnitsNet.Length> WkMaxLeft { get; }
    IObservableProperty<UnitsNet.Length> WkMaxRight { get; }
    IObservableProperty<UnitsNet.Pressure> SigmaSls { get; }
    IObservableProperty<UnitsNet.Pressure> SigmaSlsLeft { get; }
    IObservableProperty<UnitsNet.Pressure> SigmaSlsRight { get; }
}
