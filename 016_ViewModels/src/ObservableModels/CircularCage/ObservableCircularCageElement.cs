/*
 * Exposes the top and bottom heights of a circular cage element as observable length properties.
 * Each one reads and writes the wrapped model directly, and hands the base class a callback that
 * calls Validate(true) plus a lookup of the matching validation entry.
 */
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary.CircularCage;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularCage
{
    public class ObservableCircularCageElement
    : ObservableModel<ICircularCageElement, IValidatableCircularCageElement>
    , IObservableCircularCageElement
    {
        public IObservableProperty<Length> Ztop { get; }
        public IObservableProperty<Length> Zbottom { get; }

        public ObservableCircularCageElement(ICircularCageElement model, Action onChanged, IValidatableCircularCageElement validatableModel) : base(model, onChanged, validatableModel)
        {
            // Ztop and Zbottom are wired independently, and nothing in this class checks their
            // order.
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
