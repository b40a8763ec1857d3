/*
 * Draws the concrete outline of a circular section as a grey circle centred on the scaled canvas,
 * with a localised tooltip.
 */
using System.Windows;
using System.Windows.Media;
using Common;
using ScageBusinessLibrary.CalcParameters;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;

namespace Providers.DrawingService.CircularSection;

public class CircularCageDrawer : DrawingObject<ICircularSectionGeometry>
{
    public CircularCageDrawer(ICircularSectionGeometry item, IScalingParameters scale) : base(item, scale)
    {
        _toolTip = new DrawingToolTip(LocalizationProvider.Get("CircularConcreteSection"));
    }

    protected override void Draw()
    {
        // An unknown (zero) diameter draws nothing.
        if (Item.Diameter.Meters == 0)
            return;
        
        // The radius is in centimetres, the same unit the bar drawer uses for the positions of its
        // circles.
        var radius = Item.Diameter.Centimeters / 2;
        var walls = new ReactivePath
        {
            Geometry = new EllipseGeometry(new Point(_scale.XScale / 2, _scale.YScale / 2), radius, radius),
            Thickness = 1,
            ThicknessOnSelection = 1,
            Color = Brushes.DarkGray,
            ColorOnSelection = Brushes.Orange,
        };
        // A transparent fill, unlike no fill, makes WPF hit-test the inside of the circle and not
        // only its outline.
        walls.Shape.Fill = Brushes.Transparent;
        _shapes.Add(walls);
    }
}
