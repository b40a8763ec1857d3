/*
 * Exposes the four lengths of a T-section geometry, Bw, Bt, H and Ht, as observable properties for
 * editing. Each property reads and writes the wrapped model's field of the same name, and
 * validates through Validate(true) and the matching entry of the validatable model.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.CalcParameters;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels
{
    public class ObservableTSectionGeometry
    : ObservableModel<ITSectionGeometry, IValidatableTSectionGeometry>
    , IObservableTSectionGeometry
    {
        public IObservableProperty<Length> Bw { get; }
        public IObservableProperty<Length> Bt { get; }
        public IObservableProperty<Length> H { get; }
        public IObservableProperty<Length> Ht { get; }

        public ObservableTSectionGeometry(ITSectionGeometry model, Action onChanged, IValidatableTSectionGeometry validatableModel) 
        : base(model, onChanged, validatableModel)
        {
            // The four properties are wired independently, so this class checks no relation
            // between them, such as Ht against H.
            Bw = CreateObservableProperty(
                () => Model.Bw,
                v => Model.Bw = v,
                () => Validate(true),
                () => _validatableModel.Bw
            );

            Bt = CreateObservableProperty(
                () => Model.Bt,
                v => Model.Bt = v,
                () => Validate(true),
                () => _validatableModel.Bt
            );

            H = CreateObservableProperty(
                () => Model.H,
                v => Model.H = v,
                () => Validate(true),
                () => _validatableModel.H
            );

            Ht = CreateObservableProperty(
                () => Model.Ht,
                v => Model.Ht = v,
                () => Validate(true),
                () => _validatableModel.Ht
            );
        }
    }
}
