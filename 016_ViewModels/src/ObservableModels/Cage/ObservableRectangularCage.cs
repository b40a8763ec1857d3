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
    /// Observable wrapper for <see cref="IRectangularCage"/> with change and validation support.
    /// </summary>
    public class ObservableRectangularCage : ObservableModel<IRectangularCage, IValidatableRectangularCage>, IObservableRectangularCage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableRectangularCage"/> class.
        /// </summary>
        /// <param name="model">The underlying business model (<see cref="IRectangularCage"/>).</param>
        /// <param name="onChanged">Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Validation logic for this model (e.g., min/max length rules).</param>
        public ObservableRectangularCage(IRectangularCage model, Action onChanged, IValidatableRectangularCage validatableModel) : base(model, onChanged, validatableModel)
        {
        }

    }
}
