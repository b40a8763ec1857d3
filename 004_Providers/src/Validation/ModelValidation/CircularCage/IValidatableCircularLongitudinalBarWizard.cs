using ScageBusinessLibrary.CircularCage;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularCage;

/// <summary>
/// The wizard that places N bars evenly on a circle.
/// </summary>
public interface IValidatableCircularLongitudinalBarWizard : IValidatableModel<ICircularLongitudinalBarWizard>
{
    IValidatableProperty<int> N { get; }
    IValidatableProperty<Length> Position { get; }
    IValidatableProperty<Angle> AlphaZero { get; }
}
