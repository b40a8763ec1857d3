using ScageBusinessLibrary.CircularCage;
using Providers.Validation.ModelValidation.CircularCage;
using System;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularCage
{
    /// <summary>
    /// Observable wrapper for <see cref="IPositionedBarType"/>  
    /// </summary>
    public class ObservablePositionedBarType : ObservableModel<IPositionedBarType, IValidatablePositionedBarType>, IObservablePositionedBarType
    {
        /// <summary>
        /// Observable polar radius of the bar.
        /// </summary>
        public IObservableProperty<Length> EdgeDistance { get; }

        /// <summary>
        /// Observable polar angle of the bar.
        /// </summary>
        public IObservableProperty<Angle> Alpha { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservablePositionedBarType"/> class with a model, change callback, and validation logic.
        /// </summary>
        /// <param name="model">Model of <see cref="IPositionedBarType"/></param>
        /// <param name="onChanged"> Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Validations for the<see cref="IPositionedBarType"/> model</param>
        public ObservablePositionedBarType(IPositionedBarType model, Action onChanged, IValidatablePositionedBarType validatableModel) : base(model, onChanged, validatableModel)
        {
            // The edge distance and the angle are written independently. Moving a bar in both
            // coordinates therefore causes two model writes and two validation passes.
            EdgeDistance = CreateObservableProperty<Length>(
                getter: () => Model.EdgeDistance,
                setter: r => Model.EdgeDistance = r,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.EdgeDistance);

            // This property is named Alpha, but it maps to the model's PolarAngle. The validator,
            // however, reports it under Alpha.
            Alpha = CreateObservableProperty<Angle>(
                getter: () => Model.PolarAngle,
                setter: alpha => Model.PolarAngle = alpha,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.Alpha);
        }
    }
}
