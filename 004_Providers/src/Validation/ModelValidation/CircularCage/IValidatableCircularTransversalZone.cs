using ScageBusinessLibrary.CircularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage;

/// <summary>
/// A zone of rings: its top level and its spacing.
/// </summary>
public interface IValidatableCircularTransversalZone : IValidatableModel<ICircularTransversalZone>
{
    IValidatableProperty<Length> Ztop { get; }
    IValidatableProperty<Length> Spacing { get; }
}
