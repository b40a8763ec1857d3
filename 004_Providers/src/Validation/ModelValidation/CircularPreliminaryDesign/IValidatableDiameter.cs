using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign;

/// <summary>
/// One pile diameter to try.
/// </summary>
public interface IValidatableDiameter : IValidatableModel<IDiameter>
{
    IValidatableProperty<Length> Value { get; }
}
