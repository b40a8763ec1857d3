using Providers.DataFormater;
using SydeNo.ModelUtils;

namespace ViewModels.Shared;

/// <summary>
/// Maps a value format to the unit label shown next to figures in the given unit system.
/// </summary>
public class DataFormatToStringConverter
{
    public static string Convert(EnumDataFormat dataFormat, EnumUnitSystem unitSystem)
    {
        string value = string.Empty;
        switch (dataFormat)
        {
            case EnumDataFormat.StressValue:
                value = PressureDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.Length:
                value = MeterLengthDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.LengthCm:
                value = CentimeterLengthDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.LenghtMilimeter:
                value = MilimeterLengthDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.ForceMN:
                value = MegaNewtonForceDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.ForceKN:
                value = KiloNewtonForceDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.AreaMeter2:
                value = SquareMeterAreaDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.AreaCentimeter2:
                value = SquareCentimeterAreaDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.RebarSpa:
                // Rebar spacing is an area per length, so the label joins the square-centimetre
                // and metre units, for example "cm²/m" in a metric system.
                value = SquareCentimeterAreaDataFormater.GetUnit(unitSystem) + "/" + MeterLengthDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.MomentMN:
                value = MegaNewtonTorqueDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.MomentKN:
                value = KiloNewtonTorqueDataFormater.GetUnit(unitSystem);
                break;
            case EnumDataFormat.Ratio:
                value = "%";
                break;
            // Loading factors have no unit, so the label is empty.
            case EnumDataFormat.LoadingFactor:
                value = "";
                break;
            case EnumDataFormat.Angle:
                value = "°";
                break;
            // Any format not listed throws, so a new EnumDataFormat value needs its own case here.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return value;
    }
}
