using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.SharedCage;
using Providers.Validation.ModelValidation.CircularCage;
using System;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularCage
{
    /// <summary>
    /// Observable wrapper for <see cref="ICircularTransversalZone"/> 
    /// </summary>
    public class ObservableCircularTransversalZone : ObservableModel<ICircularTransversalZone, IValidatableCircularTransversalZone>, IObservableCircularTransversalZone
    {
        /// <summary>
        /// Gets the observable vertical position of the transversal zone.
        /// </summary>
        public IObservableProperty<Length> Ztop { get; }

        /// <summary>
        /// Gets the observable vertical spacing between transversal zones.
        /// </summary>
        public IObservableProperty<Length> Spacing { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableCircularTransversalZone"/> class.
        /// 
        /// </summary>
        /// <param name="model">The underlying business model ((<see cref="ITransversalZone"/>)</param>
        /// <param name="onChanged">Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Associated validator for this observable data model <see cref="IValidatableCircularTransversalZone"/></param>
        public ObservableCircularTransversalZone(ICircularTransversalZone model, Action onChanged, IValidatableCircularTransversalZone validatableModel) : base(model, onChanged, validatableModel)
        {
            // Each property writes straight through to the model and re-runs the whole validator,
            // so the error shown here is read back from the validator after every change. The
            // getter always reads the model, and the observable property keeps no separate copy
            // that could drift from it.
            Ztop = CreateObservableProperty<Length>(
                getter: () => Model.Ztop,
                setter: length => Model.Ztop = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Ztop);

            // The null-forgiving operator only silences the compiler on the assignment. Whether a
            // spacing can actually arrive as null depends on the observable property, and it is
            // not checked here.
            Spacing = CreateObservableProperty<Length>(
                getter: () => Model.Spacing,
                setter: spacing => Model.Spacing = spacing!,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Spacing);
        }
    }
}
