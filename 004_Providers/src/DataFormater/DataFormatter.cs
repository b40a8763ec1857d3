using System;
using System.Globalization;

namespace Providers.DataFormater
{
    /// <summary>
    /// Picks the formater of a display format for a value, so that it can be shown, read back or
    /// converted in the project's unit system. The value's type must be the format's quantity
    /// (a Length for MeterLength, a Force for KiloNewtonForce, and so on).
    /// </summary>
    public static class DataFormatter
    {
        public static IDataFormater<T> Formater<T>(this T value, EnumDataFormat format)
        {
            object formater = format switch
            {
                EnumDataFormat.MeterLength => new MeterLengthDataFormater(),
                EnumDataFormat.MilimeterLength or EnumDataFormat.D2MilimeterLength => new MilimeterLengthDataFormater(),
                EnumDataFormat.CentimeterLength => new CentimeterLengthDataFormater(),
                EnumDataFormat.KiloNewtonForce => new KiloNewtonForceDataFormater(),
                EnumDataFormat.MegaNewtonForce => new MegaNewtonForceDataFormater(),
                EnumDataFormat.KiloNewtonMeterTorque => new KiloNewtonTorqueDataFormater(),
                EnumDataFormat.MegaNewtonTorque => new MegaNewtonTorqueDataFormater(),
                EnumDataFormat.MegaPascalPressure => new PressureDataFormater(),
                EnumDataFormat.SquareMeterArea => new SquareMeterAreaDataFormater(),
                EnumDataFormat.SquareCentimeterArea or EnumDataFormat.SquareCentimeterAreaPerMeter => new SquareCentimeterAreaDataFormater(),
                EnumDataFormat.KilogramMass or EnumDataFormat.KilogramMass3Digit => new KilogramMassDataFormater(),
                EnumDataFormat.Percent => new PercentDataFormater(),
                EnumDataFormat.NoUnit => new NoUnitDataFormater(),
                _ => null,
            };

            if (formater is not IDataFormater<T> typed)
            {
                throw new ArgumentException($"{format} does not format a {typeof(T).Name}", nameof(format));
            }

            typed.Value = value;
            return typed;
        }

        /// <summary>
        /// A number without unit, with two decimals; NaN gives an empty text.
        /// </summary>
        public static string Getter(double value)
        {
            return double.IsNaN(value) ? string.Empty : value.ToString("0.00", CultureInfo.CurrentCulture);
        }
    }
}
