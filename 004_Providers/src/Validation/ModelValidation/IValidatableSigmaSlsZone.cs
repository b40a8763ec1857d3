/*
 * Wraps an SLS sigma zone for validation. It exposes a level and WkMax with left and right
 * variants as lengths, and SigmaSls with left and right variants as pressures.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using UnitsNet;

namespace Providers.Validation.ModelValidation;

public interface IValidatableSigmaSlsZone : IValidatableModel<ISigmaSlsZone>
{
    IValidatableProperty<Length> Level { get; }
    IValidatableProperty<Length> WkMax { get; }
    IValidatableProperty<Length> WkMaxLeft { get; }
    IValidatableProperty<Length> WkMaxRight { get; }
    IValidatableProperty<Pressure> SigmaSls { get; }
    IValidatableProperty<Pressure> SigmaSlsLeft { get; }
    IValidatableProperty<Pressure> SigmaSlsRight { get; }
}
