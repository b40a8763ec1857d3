/*
 * Formats a Pressure from the first bound value in the megapascal format for the unit system in
 * the second value, and parses edited text back into a Pressure. ConvertBack uses the unit system
 * kept from this instance's last Convert and returns null while that is None.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Providers.DataFormater;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Scage.Shared
{
    public class MegaPascalPressureConverter : IMultiValueConverter
    {
        private EnumUnitSystem _unitSystem;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is not Pressure pressure)
                return DependencyProperty.UnsetValue;

            if (values[1] is not EnumUnitSystem enumUnitSystem)
                return DependencyProperty.UnsetValue;

            _unitSystem = enumUnitSystem;

            // A string converter parameter is passed through to Get. Any other parameter,
            // including none, is passed as an empty string.
            return DataFormatter.Formater(pressure, EnumDataFormat.MegaPascalPressure).Get(_unitSystem, parameter as string ?? string.Empty);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (_unitSystem == EnumUnitSystem.None)
                return null;

            return [DataFormatter.Formater(Pressure.Zero, EnumDataFormat.MegaPascalPressure).FromString(value.ToString(), _unitSystem)];
        }
    }
}
