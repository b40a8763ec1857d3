/*
 * Formats and parses a UnitsNet Length for display. It uses centimeters when the unit system is
 * Metric and inches for any other value. Get fills a composite format with the converted number as
 * {0} and the unit abbreviation as {1}, and gives empty text when the stored meters are NaN.
 * FromString reads user text back into a Length in that same unit.
 */
using System.Globalization;
using SydeNo.ModelUtils;
using UnitsNet;
using UnitsNet.Units;

namespace Providers.DataFormater;

public class CentimeterLengthDataFormater : IDataFormater<Length>
{
    public Length Value { get; set; }

    public string Get(EnumUnitSystem unitSystem, string format = "")
    {
        // FromString turns an empty field into zero (a quantity holds no NaN).
        if (IsNan)
        {
            return string.Empty;
        }

        if (string.IsNullOrEmpty(format))
        {
            // The default format uses only {0}, so no unit is shown; for example 12.34 cm in
            // Metric gives "12.3" in the current culture.
            format = "{0:0.0}";
        }

        return string.Format(CultureInfo.CurrentCulture, format, Value.As(GetUnitType(unitSystem)), GetUnit(unitSystem));
    }

    public static string GetUnit(EnumUnitSystem unitSystem)
    {
        return Length.GetAbbreviation(GetUnitType(unitSystem), CultureInfo.CurrentCulture);
    }

    private static LengthUnit GetUnitType(EnumUnitSystem unitSystem)
    {
        return unitSystem == EnumUnitSystem.Metric ? LengthUnit.Centimeter : LengthUnit.Inch;
    }

    public double GetDouble(EnumUnitSystem unitSystem) => unitSystem switch
    {
        EnumUnitSystem.Metric => Value.Centimeters,
        _ => Value.Inches,
    };

    public Length FromString(string newValue, EnumUnitSystem unitSystem)
    {
        if (newValue == string.Empty)
        {
            return Length.Zero;
        }

        if (double.TryParse(newValue, out var result))
        {
            return unitSystem == EnumUnitSystem.Metric ? Length.FromCentimeters(result) : Length.FromInches(result);
        }

        // Text that does not parse leaves the current Value in place, so an invalid entry falls
        // back to the last good length.
        return Value;
    }

    public bool IsNan => double.IsNaN(Value.Meters);

}
