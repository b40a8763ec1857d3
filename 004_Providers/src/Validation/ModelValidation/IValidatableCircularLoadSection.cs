/*
 * Wraps a circular load section for validation with five ULS values and three SLS values. The N
 * and V values are validatable forces, and the M values are validatable torques.
 */
using SydeNo.Validation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using UnitsNet;

namespace Providers.Validation.ModelValidation;

public interface IValidatableCircularLoadSection : IValidatableModel<ICircularLoadsSection>
{
    IValidatableProperty<Force> NUls { get; }
    IValidatableProperty<Torque> MxUls { get; }
    IValidatableProperty<Torque> MyUls { get; }
    IValidatableProperty<Force> VxUls { get; }
    IValidatableProperty<Force> VyUls { get; }
    IValidatableProperty<Force> NSls { get; }
    IValidatableProperty<Torque> MxSls { get; }
    IValidatableProperty<Torque> MySls { get; }
}
