/*
 * Brushes shared by the drawers for selection and for longitudinal bars. The selected colour is
 * parsed from a hex string once, when the class is initialised.
 */
using System.Windows.Media;

namespace Providers.DrawingService;
public static class ConstantsDrawing
{
    /// <summary>
    /// BrushConverter.ConvertFrom returns a nullable object, hence the cast and the null-forgiving
    /// operator.
    /// </summary>
    public static readonly SolidColorBrush SelectedColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF1B7E9E")!;
    public static readonly SolidColorBrush LongitudinalBarNormalColor = Brushes.LightGray;
    public static readonly SolidColorBrush LongitudinalBarAboveColor = Brushes.Gray;
    public static readonly SolidColorBrush LongitudinalBarBelowColor = Brushes.LightGray;
    public static readonly SolidColorBrush LongitudinalBarOverlappingColor = Brushes.DarkGray;
}
