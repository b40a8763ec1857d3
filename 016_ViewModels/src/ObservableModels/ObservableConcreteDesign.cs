/*
 * Exposes concrete design parameters in two groups. Cmax and the dimensionless coefficients K1
 * through CotgTheta are editable properties, each built with a getter and a setter on the model.
 * The stress limits and strengths SmoylimFrequent through Fckstar are LockableObservableProperty
 * instances built from a getter only, so this class gives them no path to write back to the model.
 * Every property passes Validate(true) as its callback and takes its result from the
 * validatable-model member with the same name as the property.
 */
using ScageBusinessLibrary.Wall;
using Providers.Validation.ModelValidation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public class ObservableConcreteDesign
    : ObservableModel<IConcreteDesignParameters, IValidatableConcreteDesign>, IObservableConcreteDesign
{
    public IObservableProperty<Pressure> Cmax { get; }
    public IObservableProperty<double> K1 { get; }
    public IObservableProperty<double> K2 { get; }
    public IObservableProperty<double> K3 { get; }
    public IObservableProperty<double> Kf { get; }
    public IObservableProperty<double> AlphaCc { get; }
    public IObservableProperty<double> AlphaCt { get; }
    public IObservableProperty<double> CotgTheta { get; }
    /// <summary>
    /// From here on the members use the lockable interface, and the constructor creates them
    /// directly with new rather than through CreateObservableProperty.
    /// </summary>
    public ILockableObservableProperty<Pressure> SmoylimFrequent { get; }
    public ILockableObservableProperty<Pressure> SmaxlimFrequent { get; }
    public ILockableObservableProperty<Pressure> SmaxlimQuasiPermanent { get; }
    public ILockableObservableProperty<Pressure> EluFcd { get; }
    public ILockableObservableProperty<Pressure> EluFctd { get; }
    public ILockableObservableProperty<Pressure> ElaFcd { get; }
    public ILockableObservableProperty<Pressure> ElaFctd { get; }
    public ILockableObservableProperty<Pressure> Fck { get; }
    public ILockableObservableProperty<Pressure> Fctm { get; }
    public ILockableObservableProperty<Pressure> Fctk005 { get; }
    public ILockableObservableProperty<Pressure> Fckstar { get; }

    public ObservableConcreteDesign(IConcreteDesignParameters model, Action onChanged, 
        IValidatableConcreteDesign validatableModel) : 
        base(model, onChanged, validatableModel)
    {
        // Each editable property writes the new value straight into the model member of the same
        // name, with no conversion or range check in this class.
        Cmax = CreateObservableProperty(
            () => Model.Cmax,
            pressure =>         { Model.Cmax = pressure; },
            () => Validate(true),
            () => _validatableModel.Cmax);

        // K1 through CotgTheta are plain doubles rather than unit quantities, so the type does not
        // check their scale.
        K1 = CreateObservableProperty(
            () => Model.K1,
            value =>         { Model.K1 = value; },
            () => Validate(true),
            () => _validatableModel.K1);

        K2 = CreateObservableProperty(
            () => Model.K2,
            value =>         { Model.K2 = value; },
            () => Validate(true),
            () => _validatableModel.K2);

        K3 = CreateObservableProperty(
            () => Model.K3,
            value =>         { Model.K3 = value; },
            () => Validate(true),
            () => _validatableModel.K3);

        Kf = CreateObservableProperty(
            () => Model.Kf,
            value =>         { Model.Kf = value; },
            () => Validate(true),
            () => _validatableModel.Kf);

        AlphaCc = CreateObservableProperty(
            () => Model.AlphaCc,
            value =>         { Model.AlphaCc = value; },
            () => Validate(true),
            () => _validatableModel.AlphaCc);

        AlphaCt = CreateObservableProperty(
            () => Model.AlphaCt,
            value =>         { Model.AlphaCt = value; },
            () => Validate(true),
            () => _validatableModel.AlphaCt);

        CotgTheta = CreateObservableProperty(
            () => Model.CotgTheta,
            value =>         { Model.CotgTheta = value; },
            () => Validate(true),
            () => _validatableModel.CotgTheta);

        // The three stress limits read SlsSigmaMeanAllowedFrequent, SlsSigmaMaxAllowedFrequent and
        // SlsSigmaMaxAllowedQuasiPermanent. Because these names differ from the observable names,
        // a rename on either side must keep this mapping in step.
        SmoylimFrequent = new LockableObservableProperty<Pressure>(
            () => Model.SlsSigmaMeanAllowedFrequent,
            () => Validate(true),
            () => _validatableModel.SmoylimFrequent);

        SmaxlimFrequent = new LockableObservableProperty<Pressure>(
            () => Model.SlsSigmaMaxAllowedFrequent,
            () => Validate(true),
            () => _validatableModel.SmaxlimFrequent);

        SmaxlimQuasiPermanent = new LockableObservableProperty<Pressure>(
            () => Model.SlsSigmaMaxAllowedQuasiPermanent,
            () => Validate(true),
            () => _validatableModel.SmaxlimQuasiPermanent);
        
        // EluFcd and EluFctd read UlsFcd and UlsFctd, while ElaFcd and ElaFctd read UlsAccFcd and
        // UlsAccFctd. The two pairs differ only in the model member they read.
        EluFcd = new LockableObservableProperty<Pressure>(
            () => Model.UlsFcd,
            () => Validate(true),
            () => _validatableModel.EluFcd);

        EluFctd = new LockableObservableProperty<Pressure>(
            () => Model.UlsFctd,
            () => Validate(true),
            () => _validatableModel.EluFctd);

        ElaFcd = new LockableObservableProperty<Pressure>(
            () => Model.UlsAccFcd,
            () => Validate(true),
            () => _validatableModel.ElaFcd);

        ElaFctd = new LockableObservableProperty<Pressure>(
            () => Model.UlsAccFctd,
            () => Validate(true),
            () => _validatableModel.ElaFctd);

        // The strength properties keep the model names apart from capitalisation, with Fckstar
        // reading Model.FckStar.
        Fck = new LockableObservableProperty<Pressure>(
            () => Model.Fck,
            () => Validate(true),
            () => _validatableModel.Fck);

        Fctm = new LockableObservableProperty<Pressure>(
            () => Model.Fctm,
            () => Validate(true),
            () => _validatableModel.Fctm);

        Fctk005 = new LockableObservableProperty<Pressure>(
            () => Model.Fctk005,
            () => Validate(true),
            () => _validatableModel.Fctk005);

        Fckstar = new LockableObservableProperty<Pressure>(
            () => Model.FckStar,
            () => Validate(true),
            () => _validatableModel.Fckstar);
    }
}
