/*
 * Exposes the top and bottom heights of a circular longitudinal bar as observable lengths. They
 * are wired the same way as the cage element: a model read, a model write, Validate(true) and the
 * matching validatable entry.
 */
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary.CircularCage;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularCage
{
    public class ObservableCircularLongitudinalBar
    : ObservableModel<ICircularLongitudinalBar, IValidatableCircularLongitudinalBar>
    , IObservableCircularLongitudinalBar
    {
        public IObservableProperty<Length> Ztop { get; }
        public IObservableProperty<Length> Zbottom { get; }


        public ObservableCircularLongitudinalBar(ICircularLongitudinalBar model, Action onChanged, IValidatableCircularLongitudinalBar validatableModel) : base(model, onChanged, validatableModel)
        {
            // Each getter reads Model when called, so edits made to the model elsewhere show up on
            // the next read.
            Ztop = CreateObservableProperty(
                () => Model.Ztop,
                v => Model.Ztop = v,
                () => Validate(true),
                () => _validatableModel.Ztop
            );

            Zbottom = CreateObservableProperty(
                () => Model.Zbottom,
                v => Model.Zbottom = v,
                () => Validate(true),
                () => _validatableModel.Zbottom
            );
        }
    }
}
