/*
 * Turns a data format and a unit system into the unit label shown next to values. Each physical
 * quantity delegates to its formatter's GetUnit. Percent, angle and unitless formats return fixed
 * labels whatever the unit system.
 */
using Providers.DataFormater;
using SydeNo.ModelUtils;

namespace ViewModels.Shared;

public class DataFormatToStringConverter
{
    /// <summary>
    /// Every case assigns value and breaks, so the result is always the label chosen by the single
    /// matching case. Unlisted formats never fall through to the empty initial value.
    /// </summary>
    public static string Convert(EnumDataFormat dataFormat, EnumUnitSystem unitSystem)
    {
        string value = string.Empty;
        switch (dataFormat)
        {
            case EnumDataFormat.MegaPascalPressure:
                value = PressureDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.MeterLength:
                value = MeterLengthDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.CentimeterLength:
                value = CentimeterLengthDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.MilimeterLength:
                value = MilimeterLengthDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.MegaNewtonForce:
                value = MegaNewtonForceDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.KiloNewtonForce:
                value = KiloNewtonForceDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.SquareMeterArea:
                value = SquareMeterAreaDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.SquareCentimeterArea:
                value = SquareCentimeterAreaDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.SquareCentimeterAreaPerMeter:
                // This is a composite label built from two formatter labels joined by a slash. If
                // the area formatter returns A and the length formatter returns B for the same
                // unit system, the result is "A/B".
                value = SquareCentimeterAreaDataFormater.GetUnit(unitSystem) + "/" + MeterLengthDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.MegaNewtonTorque:
                value = MegaNewtonTorqueDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.KiloNewtonMeterTorque:
                value = KiloNewtonTorqueDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.Percent:
                value = "%";
                break;
            // Unitless data gets an empty label rather than an exception, so callers can append it
            // without a null check.
            case EnumDataFormat.NoUnit:
                value = "";
                break;
            case EnumDataFormat.DegreeAngle:
                value = "°";
                break;
            default:
                // Any enum value without a case, including members added later, throws here.
                // Adding a new format therefore also needs a case in this switch.
                throw new ArgumentOutOfRangeException();
        }

        return value;
    }
}
