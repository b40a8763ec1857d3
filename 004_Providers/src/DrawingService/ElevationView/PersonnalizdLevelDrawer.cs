/*
 * Draws a personalised level as a dashed horizontal line across the elevation view, orange-red
 * when it is the selected level and grey otherwise.
 */
using System.Windows;
using System.Windows.Media;
using Common;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using UnitsNet;

namespace Providers.DrawingService.ElevationView;

public class PersonnalizdLevelDrawer : DrawingObject<Length>
{
    private readonly bool _isSelected;
    private readonly double _zTopCage;

    public PersonnalizdLevelDrawer(Length level, IScalingParameters scale, double zTopCage, bool isSelected) : base(level, scale)
    {
        _zTopCage = zTopCage;
        _isSelected = isSelected;
        _toolTip = new DrawingToolTip(LocalizationProvider.Get("PersonnalizedLevel"));
    }

    protected override void Draw()
    {
        // A NaN level means no level, and nothing is drawn.
        if (double.IsNaN(Item.Meters))
            return;
        var color = _isSelected ? Brushes.OrangeRed : Brushes.Gray;
        // The line runs from one sixth of the visible width (canvas width over scale) to its right
        // edge. The y value is the depth below the cage top, so with a 10 m top, a level at 7 m
        // sits at 3.
        var xStart = _scale.CanvasWidth / _scale.Scale / 6;
        var xEnd = _scale.CanvasWidth / _scale.Scale;
        var line = new ReactivePath
        {
            Geometry = new LineGeometry(new Point(xStart, _zTopCage - Item.Meters), new Point(xEnd, _zTopCage - Item.Meters)),
            Thickness = 0.002 * _scale.CanvasWidth / _scale.Scale,
            Color = color,
            ColorOnSelection = color,
        };
        line.Shape.StrokeDashArray = new DoubleCollection { 2, 2 };
        _shapes.Add(line);
    }
}
