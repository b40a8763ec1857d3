/*
 * Wraps steel properties for validation, exposing Fyk and Es as pressures and EpsilonUdEpsilonUk
 * as a unitless double.
 */
using SydeNo.Validation;
using UnitsNet;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;

namespace Providers.Validation.ModelValidation;

public interface IValidatableSteelDesign : IValidatableModel<ISteel>
{
    IValidatableProperty<Pressure> Fyk { get; }
    IValidatableProperty<Pressure> Es { get; }
    IValidatableProperty<double> EpsilonUdEpsilonUk { get; }
}
