/*
 * Observable contract for concrete design parameters, typed over IConcreteDesignParameters and
 * IValidatableConcreteDesign, and reporting validation results. Cmax is a pressure. The
 * coefficients are plain doubles, and the pressures from SmoylimFrequent onward use a lockable
 * property type.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Wall;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableConcreteDesign : IObservableModel<IConcreteDesignParameters, IValidatableConcreteDesign>, IValidationResult
{
    IObservableProperty<UnitsNet.Pressure> Cmax { get; }
    /// <summary>
    /// K1, K2, K3, Kf, AlphaCc, AlphaCt and CotgTheta are unitless doubles, unlike the UnitsNet
    /// pressures around them.
    /// </summary>
    IObservableProperty<double> K1 { get; }
    IObservableProperty<double> K2 { get; }
    IObservableProperty<double> K3 { get; }
    IObservableProperty<double> Kf { get; }
    IObservableProperty<double> AlphaCc { get; }
    IObservableProperty<double> AlphaCt { get; }
    IObservableProperty<double> CotgTheta { get; }
    /// <summary>
    /// These eleven pressures are the only ILockableObservableProperty members of this interface.
    /// </summary>
    ILockableObservableProperty<UnitsNet.Pressure> SmoylimFrequent { get; }
    ILockableObservableProperty<UnitsNet.Pressure> SmaxlimFrequent { get; }
    ILockableObservableProperty<UnitsNet.Pressure> SmaxlimQuasiPermanent { get; }
    ILockableObservableProperty<UnitsNet.Pressure> EluFcd { get; }
    ILockableObservableProperty<UnitsNet.Pressure> EluFctd { get; }
    ILockableObservableProperty<UnitsNet.Pressure> ElaFcd { get; }
    ILockableObservableProperty<UnitsNet.Pressure> ElaFctd { get; }
    ILockableObservableProperty<UnitsNet.Pressure> Fck { get; }
    ILockableObservableProperty<UnitsNet.Pressure> Fctm { get; }
    ILockableObservableProperty<UnitsNet.Pressure> Fctk005 { get; }
    ILockableObservableProperty<UnitsNet.Pressure> Fckstar { get; }
}
