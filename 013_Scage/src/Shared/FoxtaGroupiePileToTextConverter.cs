/*
 * Builds one line of text for a pile, taken from the first bound value: its name and its X, Y and
 * Z coordinates in the length unit of the unit system given by the second value. A default-variant
 * pile is shown as the localized "None" text instead. Text cannot be converted back into a pile.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ScageBusinessLibrary.Phasage;
using Providers.DataFormater;
using ScageBusinessLibrary;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Scage.Shared
{
    public class FoxtaGroupiePileToTextConverter : IMultiValueConverter
    {
        private EnumUnitSystem _unitSystem;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is not IFoxtaGroupiePile pile)
                return DependencyProperty.UnsetValue;

            if (values[1] is not EnumUnitSystem enumUnitSystem)
                return DependencyProperty.UnsetValue;

            // This test runs before any coordinate is formatted, so a default pile never shows
            // coordinate text.
            if (pile.IsDefaultVariant())
                return LocalizationProvider.Get("None");
                

            _unitSystem = enumUnitSystem;

            IDataFormater<Length> xFormater = DataFormatter.Formater<Length>(pile.X, EnumDataFormat.MeterLength);
            IDataFormater<Length> yFormater = DataFormatter.Formater<Length>(pile.Y, EnumDataFormat.MeterLength);
            IDataFormater<Length> zFormater = DataFormatter.Formater<Length>(pile.Z, EnumDataFormat.MeterLength);

            // Each coordinate is the number from GetDouble followed by the unit label, giving
            // "Name X = x unit, Y = y unit, Z = z unit".
            return $"{pile.Name} X = {xFormater.GetDouble(_unitSystem)} {MeterLengthDataFormater.GetUnit(_unitSystem)}, " +
                   $"Y = {yFormater.GetDouble(_unitSystem)} {MeterLengthDataFormater.GetUnit(_unitSystem)}, " +
                   $"Z = {zFormater.GetDouble(_unitSystem)} {MeterLengthDataFormater.GetUnit(_unitSystem)}";

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
