/*
 * Observable contract over IRectangularSectionGeometry and its validatable form. It exposes Width
 * and Thickness as UnitsNet lengths and reports validation results.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.CalcParameters;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableRectangularSectionGeometry : IObservableModel<IRectangularSectionGeometry, IValidatableRectangularSectionGeometry>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> Width { get; }
    IObservableProperty<UnitsNet.Length> Thickness { get; }
}
