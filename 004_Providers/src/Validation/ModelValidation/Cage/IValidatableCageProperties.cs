/*
 * Wraps rectangular cage properties for validation and exposes each checked value as a validatable
 * property. Six of them are UnitsNet lengths, and two are integer counts: one for groups and one
 * for bar ends to check.
 */
using ScageBusinessLibrary.RectangularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.Cage;

public interface IValidatableCageProperties : IValidatableModel<ICageProperties>
{
    IValidatableProperty<Length> Thickness { get; }
    IValidatableProperty<Length> Width { get; }
    IValidatableProperty<Length> MaxElementLength { get; }
    IValidatableProperty<Length> MaxLongitudinalBarLength { get; }
    IValidatableProperty<int> GroupsCount { get; }
    IValidatableProperty<Length> MinimalZoneDistance { get; }
    IValidatableProperty<Length> MinimumDistanceBetweenBarBeds { get; }
    IValidatableProperty<int> NumberOfBarEndsToBeChecked { get; }
}
