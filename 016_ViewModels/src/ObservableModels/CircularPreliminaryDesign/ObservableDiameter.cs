/*
 * Exposes a diameter model's length as one observable property, reading and writing Model.Value
 * and validating through Validate(true) and the validatable Value entry.
 */
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularPreliminaryDesign
{
    public class ObservableDiameter
    : ObservableModel<IDiameter, IValidatableDiameter>
    , IObservableDiameter
    {
        public IObservableProperty<Length> Value { get; }

        public ObservableDiameter(IDiameter model, Action onChanged, IValidatableDiameter validatableModel) : base(model, onChanged, validatableModel)
        {
            // Each read calls Model.Value afresh, so outside changes to the model appear on the
            // next read.
            Value = CreateObservableProperty(
                () => Model.Value,
                v => Model.Value = v,
                () => Validate(true),
                () => _validatableModel.Value
            );
        }
    }
}
