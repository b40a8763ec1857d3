using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.RectangularCage;
using Providers.Validation.ModelValidation.Cage;
using System;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels.Cage
{
    /// <summary>
    /// Observable wrapper for <see cref="IRectangularCageElement"/> with change and validation support.
    /// </summary>
    public class ObservableRectangularCageElement : ObservableModel<IRectangularCageElement, IValidatableRectangularCageElement>, IObservableRectangularCageElement
    {
        /// <summary>
        /// Gets the observable composite top position.
        /// </summary>
        public IObservableProperty<Length> Ztop { get; }
        /// <summary>
        /// Gets the observable composite bottom position.
        /// </summary>
        public IObservableProperty<Length> Zbottom { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableRectangularCageElement"/> class.
        /// </summary>
        /// <param name="model">The underlying business model (<see cref="IRectangularCageElement"/>).</param>
        /// <param name="onChanged">Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Validation logic for this model (e.g., min/max length rules).</param>
        public ObservableRectangularCageElement(IRectangularCageElement model, Action onChanged, IValidatableRectangularCageElement validatableModel) : base(model, onChanged, validatableModel)
        {
            // Ztop and Zbottom are set separately. While an element is being moved, one end may be
            // validated against the other's old value until both are written.
            Ztop = CreateObservableProperty<Length>(
                getter: () => Model.Ztop,
                setter: length => Model.Ztop = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Ztop);
            // The bottom position uses the same write-then-validate order as the top position.
            Zbottom = CreateObservableProperty<Length>(
                getter: () => Model.Zbottom,
                setter: length => Model.Zbottom = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Zbottom);
        }
    }
}
