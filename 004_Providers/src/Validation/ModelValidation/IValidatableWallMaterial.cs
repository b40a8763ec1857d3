using ScageBusinessLibrary.Wall;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation;

/// <summary>
/// The concrete and steel design values of a wall material.
/// </summary>
public interface IValidatableWallMaterial : IValidatableModel<IWallMaterial>
{
    IValidatableConcreteDesign ConcreteDesign { get; }
    IValidatableSteelDesign SteelDesign { get; }
}
