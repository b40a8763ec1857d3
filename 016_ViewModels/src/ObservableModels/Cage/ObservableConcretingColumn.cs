using ScageBusinessLibrary.SharedCage;
using Providers.Validation.ModelValidation.Cage;
using System;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.Cage
{
    /// <summary>
    /// Observable wrapper for <see cref="IConcretingColumn"/> with change and validation support.
    /// </summary>
    public class ObservableConcretingColumn : ObservableModel<IConcretingColumn, IValidatableConcretingColumn>, IObservableConcretingColumn
    {
        /// <summary>
        /// Gets the observable horizontal position.
        /// </summary>
        public IObservableProperty<Length> XPosition { get; }
        /// <summary>
        /// Gets the observable vertical position.
        /// </summary>
        public IObservableProperty<Length> YPosition { get; }
        /// <summary>
        /// Gets the observable diameter.
        /// </summary>
        public IObservableProperty<Length> Diameter { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableConcretingColumn"/> class.
        /// </summary>
        /// <param name="model">The underlying business model (<see cref="IConcretingColumn"/>).</param>
        /// <param name="onChanged">Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Validation logic for this model.</param>
        public ObservableConcretingColumn(IConcretingColumn model, Action onChanged, IValidatableConcretingColumn validatableModel) : base(model, onChanged, validatableModel)
        {
            // All three column values are written independently and validated after each write.
            // Moving a column in X and Y therefore goes through an intermediate state that may be
            // reported as invalid.
            XPosition = CreateObservableProperty<Length>(
                getter: () => Model.XPosition,
                setter: length => Model.XPosition = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.XPosition);

            // The vertical position follows the same write-then-validate order as the horizontal
            // one.
            YPosition = CreateObservableProperty<Length>(
                getter: () => Model.YPosition,
                setter: length => Model.YPosition = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.YPosition);

            // The diameter is validated through its own member of the validator, and it is stored
            // as a Length with its unit.
            Diameter = CreateObservableProperty<Length>(
                getter: () => Model.Diameter,
                setter: length => Model.Diameter = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Diameter);
        }
    }
}
