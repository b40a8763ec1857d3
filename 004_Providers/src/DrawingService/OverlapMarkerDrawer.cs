/*
 * Draws a red hollow ring at the contact point of two overlapping bars, with a localized error
 * tooltip.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;

namespace Providers.DrawingService
{
    internal class OverlapMarkerDrawer : DrawingObject<IBarGroupPosition>
    {
        private readonly BarOverlap _overlap;

        public OverlapMarkerDrawer(IBarGroupPosition item, BarOverlap overlap, IScalingParameters scale) : base(item, scale)
        {
            _overlap = overlap;
            _toolTip = new DrawingToolTip(LocalizationProvider.Get("CageBarOverlapErrorMessage"));
        }

        protected override void Draw()
        {
            var x = _overlap.ContactX.Centimeters;
            var y = _overlap.ContactY.Centimeters;
            var radiusX = _overlap.First.Radius.Centimeters;
            var radiusY = _overlap.Second.Radius.Centimeters;
            // The ring radius is half the smaller bar radius, at least 0.5 cm. Radii 2.0 and 1.6
            // give 0.8, while radii 1.0 and 0.6 give 0.5.
            var diameter = Math.Max(Math.Min(radiusX, radiusY) / 2, 0.5);

            // The stroke is 30% of that radius and does not change on selection.
            var pathLongitudinalBar = new ReactivePath
            {
                Geometry = new EllipseGeometry(new Point(x, y), diameter, diameter),
                Thickness = diameter * 0.3,
                ThicknessOnSelection = diameter * 0.3,
                Color = Brushes.Red,
                ColorOnSelection = Brushes.Red
            };

            // The transparent fill keeps the bars under the ring visible.
            pathLongitudinalBar.Shape.Fill = Brushes.Transparent;

            _shapes.Add(pathLongitudinalBar);
        }
    }
}
