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
    /// Observable wrapper for <see cref="IRectangularLongitudinalBar"/> with change and validation support.
    /// </summary>
    public class ObservableRectangularLongitudinalBar : ObservableModel<IRectangularLongitudinalBar, IValidatableRectangularLongitudinalBar>, IObservableRectangularLongitudinalBar
    {
        /// <summary>
        /// Gets the observable top position.
        /// </summary>
        public IObservableProperty<Length> Ztop { get; }

        /// <summary>
        /// Gets the observable bottom position.
        /// </summary>
        public IObservableProperty<Length> Zbottom { get; }


        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableRectangularLongitudinalBar"/> class.
        /// </summary>
        /// <param name="model">The underlying business model (<see cref="IRectangularLongitudinalBar"/>).</param>
        /// <param name="onChanged">Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Validation logic for this model (e.g., min/max length rules).</param>
        public ObservableRectangularLongitudinalBar(IRectangularLongitudinalBar model, Action onChanged, IValidatableRectangularLongitudinalBar validatableModel) : base(model, onChanged, validatableModel)
        {
            // Ztop and Zbottom are written one at a time, so validation after the first write
            // still sees the old value of the other end.
            Ztop = CreateObservableProperty<Length>(
                getter: () => Model.Ztop,
                setter: length => Model.Ztop = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Ztop);
            // The bottom position mirrors the top position, with its own validator member.
            Zbottom = CreateObservableProperty<Length>(
                getter: () => Model.Zbottom,
                setter: length => Model.Zbottom = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Zbottom);
        }
    }
}
