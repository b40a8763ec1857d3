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
    /// Observable wrapper for <see cref="IRectangularTransversalZone"/> with change and validation support.
    /// </summary>
    public class ObservableRectangularTransversalZone : ObservableModel<IRectangularTransversalZone, IValidatableRectangularTransversalZone>, IObservableRectangularTransversalZone
    {
        /// <summary>
        /// Gets the observable vertical position of the transversal zone.
        /// </summary>
        public IObservableProperty<Length> Ztop { get; }

        /// <summary>
        /// Gets the observable vertical spacing between element zones.
        /// </summary>
        public IObservableProperty<Length> Spacing { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableRectangularTransversalZone"/> class.
        /// </summary>
        /// <param name="model">The underlying business model (<see cref="IRectangularTransversalZone"/>).</param>
        /// <param name="onChanged">Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Validation logic for this model (e.g., min/max length rules).</param>
        public ObservableRectangularTransversalZone(IRectangularTransversalZone model, Action onChanged, IValidatableRectangularTransversalZone validatableModel) : base(model, onChanged, validatableModel)
        {
            // The zone's top level is stored, and then the full validator runs again.
            Ztop = CreateObservableProperty<Length>(
                getter: () => Model.Ztop,
                setter: length => Model.Ztop = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Ztop);

            // The null-forgiving operator only suppresses the compiler's nullable warning. No null
            // check happens on this assignment.
            Spacing = CreateObservableProperty<Length>(
                getter: () => Model.Spacing,
                setter: length => Model.Spacing = length!,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Spacing);
        }
    }
}
