using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.RectangularCage;
using Providers.Validation.ModelValidation.Cage;
using System;
using System.Linq;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.Cage
{
    /// <summary>
    /// Observable wrapper for <see cref="ICageProperties"/> with change and validation support.
    /// </summary>
    public class ObservableCageProperties : ObservableModel<ICageProperties, IValidatableCageProperties>, IObservableCageProperties
    {
        /// <summary>
        /// Gets the observable thickness.
        /// </summary>
        public IObservableProperty<Length> Thickness { get; }

        /// <summary>
        /// Gets the observable width.
        /// </summary>
        public IObservableProperty<Length> Width { get; }

        /// <summary>
        /// Gets the observable number of groups.
        /// </summary>
        public IObservableProperty<int> GroupsCount { get; }

        /// <summary>
        /// Gets the observable minimal distance between zones.
        /// </summary>
        public IObservableProperty<Length> MinimalZoneDistance { get; }

        /// <summary>
        /// Gets the observable maximum element length.
        /// </summary>
        public IObservableProperty<Length> MaxElementLength { get; }

        /// <summary>
        /// Gets the observable maximum longitudinal bar length.
        /// </summary>
        public IObservableProperty<Length> MaxLongitudinalBarLength { get; }

        /// <summary>
        /// Gets the observable minimum distance between bar beds.
        /// </summary>
        public IObservableProperty<Length> MinimumDistanceBetweenBarBeds { get; }

        /// <summary>
        /// Gets the observable offset.
        /// </summary>
        public IObservableProperty<Length> Offset { get; }

        /// <summary>
        /// Gets the observable distance to top.
        /// </summary>
        public IObservableProperty<Length> DTop { get; }

        /// <summary>
        /// Gets the observable distance to bottom.
        /// </summary>
        public IObservableProperty<Length> DBottom { get; }

        /// <summary>
        /// Gets the observable number of bar ends to be checked.
        /// </summary>
        public IObservableProperty<int> NumberOfBarEndsToBeChecked { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableCageProperties"/> class.
        /// </summary>
        /// <param name="model">The underlying business model (<see cref="ICageProperties"/>.</param>
        /// <param name="onChanged">Callback executed when any property value changes.</param>
        /// <param name="validatableModel">Validation logic for this model.</param>
        public ObservableCageProperties(ICageProperties model, Action onChanged, IValidatableCageProperties validatableModel) : base(model, onChanged, validatableModel)
        {
            // This property is exposed as MinimalZoneDistance, but it maps to the model's
            // MinimalDistanceBetweenTransversalZoneLevels.
            MinimalZoneDistance = CreateObservableProperty<Length>(
                getter: () => Model.MinimalDistanceBetweenTransversalZoneLevels,
                setter: length => Model.MinimalDistanceBetweenTransversalZoneLevels = length!,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.MinimalZoneDistance);

            // Thickness and Width change the cross-section, so the bar positions must be
            // recomputed after the value is stored.
            Thickness = CreateObservableProperty<Length>(
                getter: () => Model.Thickness,
                setter: length =>
                {
                    // The model is written before ComputeBarPositions runs. If the order is
                    // swapped, the positions are computed from the old dimension.
                    Model.Thickness = length;
                    // This runs on every set, before validation, so the positions are recomputed
                    // even for a dimension the validator then rejects.
                    Model.ParentCage.ComputeBarPositions();
                },
            validate: () => Validate(true),
            getValidationResult: () => _validatableModel.Thickness);

            // This follows the same store-then-recompute order as Thickness.
            Width = CreateObservableProperty<Length>(
                getter: () => Model.Width,
                setter: length =>
                {
                    Model.Width = length;
                    Model.ParentCage.ComputeBarPositions();
                },
            validate: () => Validate(true),
            getValidationResult: () => _validatableModel.Width);

            // The group count is not a stored field. It is derived from the live number of bar
            // group items, so the getter always reflects the collection.
            GroupsCount = CreateObservableProperty<int>(
                getter: () => Model.ParentCage.BarGroupPositionItems.Count,
                setter: length =>
                {
                    // Setting the count resizes the parent cage's item list. The factory builds
                    // each added group against the same parent cage. How shrinking is handled is
                    // up to SetBarItemsCount.
                    Model.ParentCage.SetBarItemsCount(length, () => new BarGroupPosition(Model.ParentCage));

                },
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.GroupsCount);

            MaxElementLength = CreateObservableProperty<Length>(
                getter: () => Model.MaxElementLength,
                setter: length => Model.MaxElementLength = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.MaxElementLength);

            MaxLongitudinalBarLength = CreateObservableProperty<Length>(
                getter: () => Model.MaxLongitudinalBarLength,
                setter: length => Model.MaxLongitudinalBarLength = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.MaxLongitudinalBarLength);

            NumberOfBarEndsToBeChecked = CreateObservableProperty<int>(
                getter: () => Model.NumberOfBarEndsToBeChecked,
                setter: x => Model.NumberOfBarEndsToBeChecked = x,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.NumberOfBarEndsToBeChecked);

            MinimumDistanceBetweenBarBeds = CreateObservableProperty<Length>(
                getter: () => Model.MinimumDistanceBetweenBarBeds,
                setter: length => Model.MinimumDistanceBetweenBarBeds = length,
                validate: () => Validate(true),
                getValidationResult: () => _validatableModel.MinimumDistanceBetweenBarBeds);

            // Offset, DTop and DBottom have no setter and no validator. They are read-only views
            // of values held by the model.
            Offset = CreateObservableProperty<Length>(
                getter: () => Model.Offset,
                setter: null);

            DTop= CreateObservableProperty<Length>(
                getter: () => Model.Dtop,
                setter: null);

            DBottom = CreateObservableProperty<Length>(
                getter: () => Model.DBottom,
                setter: null);

        }
    }
}
