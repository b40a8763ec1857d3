/*
 * Draws a concreting column as an unfilled circle in the section view and fills its tooltip with
 * the column's position and diameter. The constructor works out the centre and radius once, in
 * centimetres. Draw then builds the shape from those values and adds the tooltip rows in metric or
 * imperial units, following the current unit system.
 */
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.SharedCage;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace Providers.DrawingService;

internal class ConcretingColumnDrawer : DrawingObject<IConcretingColumn>
{
    private readonly double _centerX;
    private readonly double _centerY;
    private readonly double _radius;
    private readonly IHasEnumSystem _hasEnumSystem;

    public ConcretingColumnDrawer(IConcretingColumn item, IScalingParameters scale,
        IHasEnumSystem hasEnumSystem) : base(item, scale)
    {
        _centerX = item.XPosition.Centimeters;

        // The vertical centre is only set for a rectangular parent cage. For other cages _centerY
        // stays 0. Y is measured from the far face and pulled in by half the cover. Example:
        // thickness 60 and inner thickness 50 give halfCover 5, so YPosition 20 gives a centre Y
        // of 60 - 20 - 5 = 35.
        if (item.ParentCage is IRectangularCage rectangularCage)
        {
            double cageThickness = rectangularCage.CageProperties.Thickness.Centimeters;
            double halfCover = (cageThickness - rectangularCage.GetInnerThickness().Centimeters) / 2;
            _centerY = cageThickness - item.YPosition.Centimeters - halfCover;
        }

        _radius = item.Diameter.Centimeters / 2;

        _toolTip = new DrawingToolTip(LocalizationProvider.Get(nameof(ConcretingColumn)));
        _hasEnumSystem = hasEnumSystem;
    }

    protected override void Draw()
    {
        ReactivePath sha = new()
        {
            Geometry = new EllipseGeometry(new Point(_centerX, _centerY), _radius, _radius),
            Thickness = 1,
            ThicknessOnSelection = 0,
            Color = Brushes.DarkKhaki,
            ColorOnSelection = Brushes.Orange
        };
        // A Transparent fill keeps the inside of the circle hit-testable in WPF while still
        // showing what lies beneath it.
        sha.Shape.Fill = Brushes.Transparent;
        _shapes.Add(sha);

        // The geometry is in centimetres, but the tooltip reports metres or feet depending on the
        // unit system.
        if (_hasEnumSystem.UnitSystem == EnumUnitSystem.Metric)
        {
            _toolTip.AddValue("x", Item.XPosition.Meters.ToString(), "m");
            _toolTip.AddValue("y", Item.YPosition.Meters.ToString(), "m");
            _toolTip.AddValue("d", Item.Diameter.Meters.ToString(), "m");
        }
        else
        {
            _toolTip.AddValue("x", Item.XPosition.Feet.ToString(), "ft");
            _toolTip.AddValue("y", Item.YPosition.Feet.ToString(), "ft");
            _toolTip.AddValue("d", Item.Diameter.Feet.ToString(), "ft");
        }
    }
}
