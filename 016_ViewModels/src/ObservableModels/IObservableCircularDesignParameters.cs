/*
 * Observable contract for circular design parameters, typed over ICircularDesignParameters and its
 * validatable form. It exposes Name, SigmaLimSls and MinimalDistanceWithWall as observable
 * properties.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Wall;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableCircularDesignParameters : IObservableModel<ICircularDesignParameters, IValidatableCircularDesignParameters>, IValidationResult
{
    IObservableProperty<string> Name { get; }
    IObservableProperty<UnitsNet.Pressure> SigmaLimSls { get; }
    IObservableProperty<UnitsNet.Length> MinimalDistanceWithWall { get; }
}
