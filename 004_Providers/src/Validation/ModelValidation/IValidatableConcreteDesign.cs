/*
 * Wraps concrete design parameters for validation. The twelve strength and stress-limit values are
 * validatable UnitsNet pressures. The seven coefficients K1, K2, K3, Kf, AlphaCc, AlphaCt and
 * CotgTheta are plain doubles with no unit attached.
 */
using SydeNo.Validation;
using UnitsNet;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;

namespace Providers.Validation.ModelValidation;

public interface IValidatableConcreteDesign : IValidatableModel<IConcreteDesignParameters>
{
    IValidatableProperty<Pressure> Cmax { get; }
    IValidatableProperty<double> K1 { get; }
    IValidatableProperty<double> K2 { get; }
    IValidatableProperty<double> K3 { get; }
    IValidatableProperty<double> Kf { get; }
    IValidatableProperty<double> AlphaCc { get; }
    IValidatableProperty<double> AlphaCt { get; }
    IValidatableProperty<double> CotgTheta { get; }
    /// <summary>
    /// There are three stress limits: two for the frequent case and one for the quasi-permanent
    /// case.
    /// </summary>
    IValidatableProperty<Pressure> SmoylimFrequent { get; }
    IValidatableProperty<Pressure> SmaxlimFrequent { get; }
    IValidatableProperty<Pressure> SmaxlimQuasiPermanent { get; }
    /// <summary>
    /// The design values come as an Elu pair and an Ela pair, each with its own Fcd and Fctd entry.
    /// </summary>
    IValidatableProperty<Pressure> EluFcd { get; }
    IValidatableProperty<Pressure> EluFctd { get; }
    IValidatableProperty<Pressure> ElaFcd { get; }
    IValidatableProperty<Pressure> ElaFctd { get; }
    IValidatableProperty<Pressure> Fck { get; }
    IValidatableProperty<Pressure> Fctm { get; }
    IValidatableProperty<Pressure> Fctk005 { get; }
    IValidatableProperty<Pressure> Fckstar { get; }
}
