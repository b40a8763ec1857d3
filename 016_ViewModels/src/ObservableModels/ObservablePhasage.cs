/*
 * Exposes the Dtop, Dbottom and Offset lengths of a phasage as editable observable properties.
 * These values sit on the model's PhasageParameters object rather than on the model itself, so
 * each getter and setter goes through Model.PhasageParameters. That member is evaluated afresh on
 * every call, so the lambdas follow whatever instance it returns at that moment. Validation uses
 * Validate(true) and same-named validatable members.
 */
using ScageBusinessLibrary.Phasage;
using Providers.Validation.ModelValidation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public class ObservablePhasage
    : ObservableModel<IPhasage, IValidatablePhasage>, IObservablePhasage
{
    public IObservableProperty<Length> Offset { get; }
    public IObservableProperty<Length> Dbottom { get; }
    public IObservableProperty<Length> Dtop { get; }

    public ObservablePhasage(IPhasage model, 
        Action onChanged,
        IValidatablePhasage validatableModel) : base(model, onChanged, validatableModel)
    {
        Dtop = CreateObservableProperty(
            () => Model.PhasageParameters.Dtop,
            length =>         { Model.PhasageParameters.Dtop = length; },
            () => Validate(true),
            () => _validatableModel.Dtop);

        Dbottom = CreateObservableProperty(
            () => Model.PhasageParameters.Dbottom,
            length =>         { Model.PhasageParameters.Dbottom = length; },
            () => Validate(true),
            () => _validatableModel.Dbottom);

        Offset = CreateObservableProperty(
            () => Model.PhasageParameters.Offset,
            length =>         { Model.PhasageParameters.Offset = length; },
            () => Validate(true),
            () => _validatableModel.Offset);
    }
}
