using ScageBusinessLibrary.CircularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage;

/// <summary>
/// The limits of a circular cage: bar length, distance between ring levels and cover to the wall.
/// </summary>
public interface IValidatableCircularCageProperties : IValidatableModel<ICircularCageProperties>
{
    IValidatableProperty<Length> MaxLongitudinalBarLength { get; }
    IValidatableProperty<Length> MinimalDistanceBetweenTransversalZoneLevels { get; }
    IValidatableProperty<Length> MinimalDistanceWithWall { get; }
}
