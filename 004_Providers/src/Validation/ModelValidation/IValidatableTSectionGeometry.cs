/*
 * Wraps a T-section geometry for validation, exposing its four dimensions Bw, Bt, H and Ht as
 * validatable UnitsNet lengths.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;

namespace Providers.Validation.ModelValidation;

public interface IValidatableTSectionGeometry : IValidatableModel<ITSectionGeometry>
{
    IValidatableProperty<UnitsNet.Length> Bw { get; }
    IValidatableProperty<UnitsNet.Length> Bt { get; }
    IValidatableProperty<UnitsNet.Length> H { get; }
    IValidatableProperty<UnitsNet.Length> Ht { get; }
}
