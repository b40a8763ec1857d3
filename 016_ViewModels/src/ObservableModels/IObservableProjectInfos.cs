/*
 * Observable contract over IProjectInfos exposing WkMaxCoefficient as a plain double, and
 * reporting validation results from its validatable form.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Options;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableProjectInfos : IObservableModel<IProjectInfos, IValidatableProjectInfos>, IValidationResult
{
    IObservableProperty<double> WkMaxCoefficient { get; }
}
