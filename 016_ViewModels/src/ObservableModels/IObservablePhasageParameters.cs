/*
 * Observable contract over IPhasageParameters that reports validation results. Its only property
 * is MaxCalculationStep, a UnitsNet length.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Phasage;
using SydeNo.ObservableObjects;
using SydeNo.Validation;

namespace ViewModels.ObservableModels;

public interface IObservablePhasageParameters : IObservableModel<IPhasageParameters, IValidatablePhasageParameters>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> MaxCalculationStep { get; }
}
