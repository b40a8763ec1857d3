/*
 * Exposes each force and moment of one pile torsor as a validatable property typed by its unit,
 * with forces as Force and moments as Torque.
 */
using ScageBusinessLibrary.Loads;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign;

/// <summary>
/// One pile torsor.
/// </summary>
public interface IValidatableCircularTorsorPreliminaryDesign : IValidatableModel<ICircularTorsorPreliminaryDesign>
{
    IValidatableProperty<Force> N { get; }
    IValidatableProperty<Torque> Mx { get; }
    IValidatableProperty<Torque> My { get; }
    IValidatableProperty<Force> Vx { get; }
    IValidatableProperty<Force> Vy { get; }
}
