/*
 * Wraps a circular section geometry for validation, exposing only its diameter as a validatable
 * length.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;

namespace Providers.Validation.ModelValidation;

public interface IValidatableCircularSectionGeometry : IValidatableModel<ICircularSectionGeometry>
{
    IValidatableProperty<UnitsNet.Length> Diameter { get; }
}
