/*
 * Observable contract over ITSectionGeometry and its validatable form. It exposes the four lengths
 * Bw, Bt, H and Ht and reports validation results through IValidationResult.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.CalcParameters;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableTSectionGeometry : IObservableModel<ITSectionGeometry, IValidatableTSectionGeometry>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> Bw { get; }
    IObservableProperty<UnitsNet.Length> Bt { get; }
    IObservableProperty<UnitsNet.Length> H { get; }
    IObservableProperty<UnitsNet.Length> Ht { get; }
}
