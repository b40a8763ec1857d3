/*
 * Maps a boolean to Visibility in reverse, so true hides the element and false shows it. The
 * converter parameter picks how it is hidden.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Scage.Shared
{
    public class InvertBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {     
            // A parameter that parses as true, in any letter case, selects Hidden, which keeps the
            // layout space. A missing or unparsable parameter selects Collapsed.
            bool.TryParse(parameter?.ToString(), out bool useHidden);
            Visibility visibility = useHidden ? Visibility.Hidden : Visibility.Collapsed;

            if (targetType == typeof(Visibility))
            {
                return System.Convert.ToBoolean(value, culture) ? visibility : Visibility.Visible;
            }

            throw new InvalidOperationException("Converter can only convert to value of type Visibility.");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("Converter cannot convert back.");
        }        
    }
}
