using ScageBusinessLibrary.CircularCage;
using Providers.Validation.ModelValidation.CircularCage;
using System;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularCage
{
    /// <summary>
    /// Observable wrapper for <see cref="ICircularLongitudinalBarWizard"/>
    /// </summary>
    public class ObservableLongitudinalBarWizard : ObservableModel<ICircularLongitudinalBarWizard, IValidatableCircularLongitudinalBarWizard>, IObservableLongitudinalBarWizard
    {
        /// <summary>
        /// Number of bars
        /// </summary>
        public IObservableProperty<int> N { get; }

        /// <summary>
        /// Polar distance of the bars 
        /// </summary>
        public IObservableProperty<Length> Position { get; }

        /// <summary>
        /// Polar angle of the first bar
        /// </summary>
        public IObservableProperty<Angle> AlphaZero { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableLongitudinalBarWizard"/> class.
        /// </summary>
        /// <param name="model">The underlying business model ((<see cref="ICircularLongitudinalBarWizard"/>)</param>
        /// <param name="onChanged">Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Associated validator for this observable data model <see cref="IValidatableCircularLongitudinalBarWizard"/></param>
        public ObservableLongitudinalBarWizard(ICircularLongitudinalBarWizard model, Action onChanged, IValidatableCircularLongitudinalBarWizard validatableModel) : base(model, onChanged, validatableModel)
        {
            // The bar count is stored on the wizard model as entered. Validation runs afterwards
            // on the whole wizard, so a count the validator rejects still reaches the model and is
            // only flagged.
            N = CreateObservableProperty<int>(
                getter: () => Model.N,
                setter: n => Model.N = n,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.N);

            // Position and AlphaZero follow the same write-then-validate order as the bar count.
            // The validator result for each is read from its own matching member.
            Position = CreateObservableProperty<Length>(
                getter: () => Model.Position,
                setter: pos => Model.Position = pos,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Position);

            // The angle is stored as a UnitsNet Angle, so the unit travels with the value and no
            // degree or radian conversion is done here.
            AlphaZero = CreateObservableProperty<Angle>(
                getter: () => Model.AlphaZero,
                setter: alpha => Model.AlphaZero = alpha,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.AlphaZero);
        }

    }
}
