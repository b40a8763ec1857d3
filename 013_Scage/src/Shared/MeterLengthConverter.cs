/*
 * WPF converters between typed quantities and display text. Five multi-value converters take a
 * Length or Area plus an EnumUnitSystem and format the quantity in a fixed unit format for that
 * system. Their ConvertBack parses edited text with the same format. Each instance remembers the
 * unit system from its latest Convert that received one, and ConvertBack uses it, so an instance
 * shared by several bindings parses with whichever system was seen last. The last converter loads
 * an image from a path string for one-way display.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Providers.DataFormater;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Scage.Shared
{
    //Długość (m)
    public class MeterLengthConverter : IMultiValueConverter
    {
        /// <summary>
        /// Unit system remembered for ConvertBack. Until a Convert supplies one, it holds the
        /// enum's default value.
        /// </summary>
        private EnumUnitSystem _unitSystem;
        /// <summary>
        /// Expects values[0] to be a Length and values[1] an EnumUnitSystem. Anything else,
        /// including a binding not yet resolved, gives UnsetValue so the target falls back to its
        /// fallback or default value. The unit system is noted first, so that a level not set yet
        /// (null) can still be typed in.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[1] is EnumUnitSystem unit) {
                _unitSystem = unit;
            } else return System.Windows.DependencyProperty.UnsetValue;
            if (values[0] is Length longitude) { } else return System.Windows.DependencyProperty.UnsetValue;
            
            return DataFormatter.Formater(longitude, EnumDataFormat.MeterLength).Get(_unitSystem);
        }
        /// <summary>
        /// Returns the parsed quantity as the only element, meant for the first binding. Nothing is
        /// parsed while the remembered system is None, and the result is null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (_unitSystem == EnumUnitSystem.None) return null;
            // Length.Zero is only the value handed to the formatter. The result is whatever
            // FromString parses from the text in the remembered system.
            return new object[1] { DataFormatter.Formater(Length.Zero, EnumDataFormat.MeterLength).FromString(value.ToString(), _unitSystem) };
        }
    }

    //Długość (cm)
    public class CentimeterLengthConverter : IMultiValueConverter
    {
        private EnumUnitSystem _unitSystem;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the metre converter, this one checks the quantity first, so a call without a
            // Length leaves the remembered unit system unchanged.
            if (values[0] is Length longitude) { } else return System.Windows.DependencyProperty.UnsetValue;
            if (values[1] is EnumUnitSystem unit) {
                _unitSystem = unit;
            } else return System.Windows.DependencyProperty.UnsetValue;
            
            return DataFormatter.Formater(longitude, EnumDataFormat.CentimeterLength).Get(_unitSystem);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (_unitSystem == EnumUnitSystem.None) return null;
            return new object[1] { DataFormatter.Formater(Length.Zero, EnumDataFormat.CentimeterLength).FromString(value.ToString(), _unitSystem) };
        }
    }

    //Długość (mm)
    public class MilimeterLengthConverter : IMultiValueConverter
    {
        private EnumUnitSystem _unitSystem;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Same checks as the centimetre converter, so a missing Length also leaves the stored
            // unit system as it was.
            if (values[0] is Length longitude) { } else return System.Windows.DependencyProperty.UnsetValue;
            if (values[1] is EnumUnitSystem unit) {
                _unitSystem = unit;
            } else return System.Windows.DependencyProperty.UnsetValue;
            
            return DataFormatter.Formater(longitude, EnumDataFormat.MilimeterLength).Get(_unitSystem);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (_unitSystem == EnumUnitSystem.None) return null;
            return new object[1] { DataFormatter.Formater(Length.Zero, EnumDataFormat.MilimeterLength).FromString(value.ToString(), _unitSystem) };
        }
    }

    //Średnica w linkach dwucalowych
    public class D2MilimeterLengthConverter : IMultiValueConverter
    {
        private EnumUnitSystem _unitSystem;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Same order as above: quantity first, unit system second, and either one missing
            // gives UnsetValue.
            if (values[0] is Length longitude) { } else return System.Windows.DependencyProperty.UnsetValue;
            if (values[1] is EnumUnitSystem unit) {
                _unitSystem = unit;
            } else return System.Windows.DependencyProperty.UnsetValue;
            
            return DataFormatter.Formater(longitude, EnumDataFormat.D2MilimeterLength).Get(_unitSystem);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (_unitSystem == EnumUnitSystem.None) return null;
            return new object[1] { DataFormatter.Formater(Length.Zero, EnumDataFormat.D2MilimeterLength).FromString(value.ToString(), _unitSystem) };
        }
    }


    //Pole powierzchni
    public class SquareCentimeterAreaConverter : IMultiValueConverter
    {
        private EnumUnitSystem _unitSystem;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Same as the length converters but takes an Area, and ConvertBack hands Area.Zero to
            // the formatter.
            if (values[0] is Area area) { } else return System.Windows.DependencyProperty.UnsetValue;
            if (values[1] is EnumUnitSystem unit) {
                _unitSystem = unit;
            } else return System.Windows.DependencyProperty.UnsetValue;
            
            return DataFormatter.Formater(area, EnumDataFormat.SquareCentimeterArea).Get(_unitSystem);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (_unitSystem == EnumUnitSystem.None) return null;
            return new object[1] { DataFormatter.Formater(Area.Zero, EnumDataFormat.SquareCentimeterArea).FromString(value.ToString(), _unitSystem) };
        }
    }

    [System.Windows.Data.ValueConversion(typeof(string), typeof(System.Windows.Media.ImageSource))]
    public class StringToImageSourceConverter :System.Windows.Data.IValueConverter {
    
        /// <summary>
        /// Loads an image from an absolute path or URI. OnLoad reads the whole image at creation
        /// and IgnoreImageCache skips WPF's image cache, so the file is not held open and a changed
        /// file is read again. Non-string or empty values give null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            string? imagePath = value as string;
            if (imagePath == null || string.IsNullOrEmpty(imagePath))
                return null;
    
            try {
                var uri = new Uri(imagePath);
                return BitmapFrame.Create(uri, BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.OnLoad);
            }
            catch
            {
                // Relative paths, missing files and decode errors all end here and show no image.
                return null;
            }
        }
    
        /// <summary>
        /// One-way only: an image cannot be turned back into a path.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    } 

}
