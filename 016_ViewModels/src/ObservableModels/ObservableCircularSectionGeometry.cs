/*
 * Exposes a circular section's diameter as one observable property that reads and writes
 * Model.Diameter. It passes Validate(true) as its validation callback and takes its validation
 * result from the Diameter member of the validatable model.
 */
using ScageBusinessLibrary.CalcParameters;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public class ObservableCircularSectionGeometry
    : ObservableModel<ICircularSectionGeometry, IValidatableCircularSectionGeometry>, IObservableCircularSectionGeometry
{
    public IObservableProperty<Length> Diameter { get; }

    public ObservableCircularSectionGeometry(ICircularSectionGeometry model, 
        Action onChanged, 
        IValidatableCircularSectionGeometry validatableModel) 
        : base(model, onChanged, validatableModel)
    {
        Diameter = CreateObservableProperty(
            () => Model.Diameter,
            length =>         { Model.Diameter = length; },
            () => Validate(true),
            () => _validatableModel.Diameter);
    }
}
