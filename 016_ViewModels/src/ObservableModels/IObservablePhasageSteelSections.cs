/*
 * Observable view of IPhasage exposing only the Dbottom and Dtop lengths. It shares its model and
 * validatable types with IObservablePhasage.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Phasage;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservablePhasageSteelSections : IObservableModel<IPhasage, IValidatablePhasage>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> Dbottom { get; }
    IObservableProperty<UnitsNet.Length> Dtop { get; }
}
