using System.ComponentModel;
using SydeNo.ModelUtils;

namespace Providers.DataFormater;

/// <summary>
/// Holds a value of type T and converts it to and from text or a double in a chosen unit system.
/// </summary>
public interface IDataFormater<T>
{
    T Value { get; set; }

    /// <summary>
    /// The format string is optional. When it is empty, the default formatting is used.
    /// </summary>
    string Get(EnumUnitSystem infos, string format = "");

    double GetDouble(EnumUnitSystem infos);

    /// <summary>
    /// This parses text given in the unit system and returns the resulting value.
    /// </summary>
    T FromString(string newValue, EnumUnitSystem infos);
    /// <summary>
    /// This is true when the held value is not a number, for example after a failed parse.
    /// </summary>
    bool IsNan { get; }
}

/// <summary>
/// Each Description holds the unit label shown for that format.
/// </summary>
public enum EnumDataFormat
{
    [Description("MN")]
    MegaNewtonForce,

    [Description("MPa")]
    MegaPascalPressure,

    [Description("m")]
    MeterLength,

    [Description("mm")]
    MilimeterLength,

    [Description("m^2")]
    SquareMeterArea,

    [Description("cm^2")]
    SquareCentimeterArea,

    [Description("cm^2/m")]
    SquareCentimeterAreaPerMeter,

    [Description("MN.m")]
    MegaNewtonTorque,

    /// <summary>
    /// New 
    /// </summary>
    [Description("kN")]
    KiloNewtonForce,

    /// <summary>
    /// New 
    /// </summary>
    [Description("kN.m")]
    KiloNewtonMeterTorque,

    /// <summary>
    /// KilogramMass and KilogramMass3Digit both show "kg". Judging by its name, the second differs
    /// only in the number of digits.
    /// </summary>
    [Description("kg")]
    KilogramMass,

    /// <summary>
    /// New
    /// </summary>
    [Description("kg")]
    KilogramMass3Digit,

    /// <summary>
    /// Percent has a unit label, so a value in this format is treated as a percentage.
    /// </summary>
    [Description("%")]
    Percent,

    /// <summary>
    /// New in Scage  <2 decimal milimeter>
    /// </summary>
    [Description("mm")]
    D2MilimeterLength,

    /// <summary>
    /// D2MilimeterLength and MilimeterLength both show "mm".
    /// </summary>
    [Description("cm")]
    CentimeterLength,

    [Description("°")]
    DegreeAngle,

    /// <summary>
    /// If this dataformat is choosen the UnitSystem will be ignored
    /// </summary>
    NoUnit
}
