/*
 * Exposes three length settings of circular cage properties as observable properties for editing.
 * Each is built by CreateObservableProperty from four callbacks: a read of the model field, a
 * write to it, a call to Validate(true) and a lookup of the same-named entry on the validatable
 * model. The lambdas read Model each time they are called, so the properties show the wrapped
 * model's current values rather than copies taken at construction.
 */
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary.CircularCage;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularCage
{
    public class ObservableCircularCageProperties
    : ObservableModel<ICircularCageProperties, IValidatableCircularCageProperties>
    , IObservableCircularCageProperties
    {
        public IObservableProperty<Length> MaxLongitudinalBarLength { get; }
        public IObservableProperty<Length> MinimalDistanceBetweenTransversalZoneLevels { get; }
        public IObservableProperty<Length> MinimalDistanceWithWall { get; }

        public ObservableCircularCageProperties(ICircularCageProperties model, Action onChanged, IValidatableCircularCageProperties validatableModel) : base(model, onChanged, validatableModel)
        {
            // The three properties are independent, and this class makes no comparison between
            // them.
            MaxLongitudinalBarLength = CreateObservableProperty(
                () => Model.MaxLongitudinalBarLength,
                v => Model.MaxLongitudinalBarLength = v,
                () => Validate(true),
                () => _validatableModel.MaxLongitudinalBarLength
            );

            MinimalDistanceBetweenTransversalZoneLevels = CreateObservableProperty(
                () => Model.MinimalDistanceBetweenTransversalZoneLevels,
                v => Model.MinimalDistanceBetweenTransversalZoneLevels = v,
                () => Validate(true),
                () => _validatableModel.MinimalDistanceBetweenTransversalZoneLevels
            );

            MinimalDistanceWithWall = CreateObservableProperty(
                () => Model.MinimalDistanceWithWall,
                v => Model.MinimalDistanceWithWall = v,
                () => Validate(true),
                () => _validatableModel.MinimalDistanceWithWall
            );
        }
    }
}
