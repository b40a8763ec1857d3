/*
 * Shows an Angle, taken from the first bound value, as degree text for the unit system in the
 * second value, and parses edited text back into an Angle. Convert stores that unit system on this
 * instance, so ConvertBack needs an earlier Convert call to have stored a unit system other than
 * None.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Providers.DataFormater;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Scage.Shared
{
    public class DegreeAngleConverter : IMultiValueConverter
    {
        private EnumUnitSystem _unitSystem;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is not Angle angle)
                return DependencyProperty.UnsetValue;

            if (values[1] is not EnumUnitSystem enumUnitSystem)
                return DependencyProperty.UnsetValue;

            _unitSystem = enumUnitSystem;

            return DataFormatter.Formater(angle, EnumDataFormat.DegreeAngle).Get(_unitSystem);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // With no known unit system the text cannot be interpreted, so null is returned rather
            // than a guessed Angle.
            if (_unitSystem == EnumUnitSystem.None)
                return null;

            return [DataFormatter.Formater(Angle.Zero, EnumDataFormat.DegreeAngle).FromString(value.ToString(), _unitSystem)];
        }
    }
}
