/*
 * Observable contract for a circular section geometry, typed over its model and validatable
 * interfaces. Its only property is Diameter, a UnitsNet length.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.CalcParameters;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableCircularSectionGeometry : IObservableModel<ICircularSectionGeometry, IValidatableCircularSectionGeometry>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> Diameter { get; }
}
