/*
 * Wraps circular design parameters for validation, exposing Name as a string, SigmaLimSls as a
 * pressure and MinimalDistanceWithWall as a length.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;

namespace Providers.Validation.ModelValidation;

public interface IValidatableCircularDesignParameters : IValidatableModel<ICircularDesignParameters>
{
    IValidatableProperty<string> Name { get; }
    IValidatableProperty<UnitsNet.Pressure> SigmaLimSls { get; }
    IValidatableProperty<UnitsNet.Length> MinimalDistanceWithWall { get; }
}
