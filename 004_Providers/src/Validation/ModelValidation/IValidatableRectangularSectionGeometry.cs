/*
 * Wraps a rectangular section geometry for validation, exposing its Width and Thickness as
 * validatable lengths.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;

namespace Providers.Validation.ModelValidation;

public interface IValidatableRectangularSectionGeometry : IValidatableModel<IRectangularSectionGeometry>
{
    IValidatableProperty<UnitsNet.Length> Width { get; }
    IValidatableProperty<UnitsNet.Length> Thickness { get; }
}
