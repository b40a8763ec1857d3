/*
 * Wraps section calculation parameters for validation. It groups a level, ULS and SLS loads, the
 * Dbottom and Dtop bounds, left and right SLS stresses, top and bottom PhiEq lengths, GammaM, and
 * the AsLeft and AsRight areas.
 */
using SydeNo.Validation;
using UnitsNet;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;

namespace Providers.Validation.ModelValidation;

public interface IValidatablePolygonDesignParameters : IValidatableModel<ISectionCalculationParameters>
{
    IValidatableProperty<Length> Level { get; }
    /// <summary>
    /// N and V values are forces and M values are torques, and only the ULS side carries a V entry.
    /// </summary>
    IValidatableProperty<Force> NUls { get; }
    IValidatableProperty<Torque> MUls { get; }
    IValidatableProperty<Force> VUls { get; }
    IValidatableProperty<Force> NSls { get; }
    IValidatableProperty<Torque> MSls { get; }
    IValidatableProperty<Length> Dbottom { get; }
    IValidatableProperty<Length> Dtop { get; }
    IValidatableProperty<Pressure> SlsSigmaLeft { get; }
    IValidatableProperty<Pressure> SlsSigmaRight { get; }
    IValidatableProperty<Length> PhiEqTop { get; }
    IValidatableProperty<Length> PhiEqBottom { get; }
    /// <summary>
    /// GammaM is the only unitless value in this set.
    /// </summary>
    IValidatableProperty<double> GammaM { get; }
    IValidatableProperty<Area> AsLeft { get; }
    IValidatableProperty<Area> AsRight { get; }
}
