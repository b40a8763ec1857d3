/*
 * Wraps a circular design-parameters model so its name, a pressure limit and a minimum wall
 * distance can be edited and validated as observable properties. Each property pairs a getter and
 * a setter on the model with a Validate(true) callback and a lambda that picks the matching result
 * from the validatable model. The base class receives the model, the onChanged action and the
 * validatable model.
 */
using ScageBusinessLibrary.Wall;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public class ObservableCircularDesignParameters
    : ObservableModel<ICircularDesignParameters, IValidatableCircularDesignParameters>, IObservableCircularDesignParameters
{
    public ObservableCircularDesignParameters(ICircularDesignParameters model, 
        Action onChanged, 
        IValidatableCircularDesignParameters validatableModel) : base(model, onChanged, validatableModel)
    {
        Name = CreateObservableProperty(
            () => Model.Name,
            length =>         { Model.Name = length; },
            () => Validate(true),     
            () => _validatableModel.Name);

        // SigmaLimSls reads and writes Model.SlsSigma, so the observable name and the model member
        // differ, while validation is looked up under SigmaLimSls.
        SigmaLimSls = CreateObservableProperty(
            () => Model.SlsSigma,
            slsSigma =>         { Model.SlsSigma = slsSigma; },
            () => Validate(true),
            () => _validatableModel.SigmaLimSls);

        MinimalDistanceWithWall = CreateObservableProperty(
            () => Model.MinimalDistanceWithWall,
            dist => { Model.MinimalDistanceWithWall = dist; },
            () => Validate(true),
            () => _validatableModel.MinimalDistanceWithWall);
    }

    public IObservableProperty<string> Name { get; }

    public IObservableProperty<Pressure> SigmaLimSls { get; }

    public IObservableProperty<Length> MinimalDistanceWithWall { get; }
    
}
