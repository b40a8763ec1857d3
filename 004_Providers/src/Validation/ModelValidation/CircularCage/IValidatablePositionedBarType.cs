using ScageBusinessLibrary.CircularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage;

/// <summary>
/// One bar placed on the circle: its distance to the edge and its angle.
/// </summary>
public interface IValidatablePositionedBarType : IValidatableModel<IPositionedBarType>
{
    IValidatableProperty<Length> EdgeDistance { get; }
    IValidatableProperty<Angle> Alpha { get; }
}
