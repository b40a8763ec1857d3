/*
 * Observable contract for rectangular design inputs, typed over ISectionCalculationParameters and
 * IValidatablePolygonDesignParameters. It exposes a level, Uls and Sls force and torque values,
 * Dbottom and Dtop, left and right SlsSigma pressures, PhiEq lengths, GammaM, and left and right
 * As areas.
 */
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary.Wall;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using UnitsNet;

namespace ViewModels.ObservableModels;

public interface IObservableRectangularDesignParameters : IObservableModel<ISectionCalculationParameters, IValidatablePolygonDesignParameters>, IValidationResult
{
    IObservableProperty<UnitsNet.Length> Level { get; }
    IObservableProperty<UnitsNet.Force> NUls { get; }
    IObservableProperty<UnitsNet.Torque> MUls { get; }
    IObservableProperty<UnitsNet.Force> VUls { get; }
    IObservableProperty<UnitsNet.Force> NSls { get; }
    IObservableProperty<UnitsNet.Torque> MSls { get; }
    IObservableProperty<UnitsNet.Length> Dbottom { get; }
    IObservableProperty<UnitsNet.Length> Dtop { get; }
    IObservableProperty<UnitsNet.Pressure> SlsSigmaLeft { get; }
    IObservableProperty<UnitsNet.Pressure> SlsSigmaRight { get; }
    IObservableProperty<UnitsNet.Length> PhiEqTop { get; }
    IObservableProperty<UnitsNet.Length> PhiEqBottom { get; }
    /// <summary>
    /// GammaM is the only lockable property here and the only plain double; every other property is
    /// a UnitsNet quantity.
    /// </summary>
    ILockableObservableProperty<double> GammaM { get; }
    IObservableProperty<UnitsNet.Area> AsLeft { get; }
    IObservableProperty<UnitsNet.Area> AsRight { get; }
}
