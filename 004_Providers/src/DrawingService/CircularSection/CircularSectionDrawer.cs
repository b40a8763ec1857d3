/*
 * Draws the rebar ring of a circular section as a light-gray circle centred in the drawing area.
 * Centimeter values are used directly as drawing units. It turns orange when selected.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using System.Windows.Media;
using System.Windows.Shapes;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using UnitsNet;

namespace Providers.DrawingService.CircularSection
{
    internal class CircularSectionDrawer : DrawingObject<ICircularSectionGeometry>
    {
        private readonly IRing _ring;
        private readonly Length _minimalDistanceWithWall;

        public CircularSectionDrawer(ICircularSectionGeometry item, IRing ring, Length minimalDistanceWithWall, IScalingParameters scale) : base(item, scale)
        {
            _minimalDistanceWithWall = minimalDistanceWithWall;
            _ring = ring;
        }

        protected override void Draw()
        {
            // A zero (not set) diameter or wall distance, or a missing ring, leaves nothing to draw.
            if (Item.Diameter.Meters == 0 || _minimalDistanceWithWall.Centimeters == 0 || _ring is null)
            {
                return;
            }

            // Radius of the ring's bar centreline. For example, a 100 cm diameter, a 2 cm bar and
            // a 5 cm wall distance give (100 - 2) / 2 - 5 = 44. The 2 cm stroke then spans 43 to
            // 45, so the bar's outer face sits 5 cm inside the 50 cm edge.
            var radius = (Item.Diameter.Centimeters - _ring.BarType.OverallDiameter.Centimeters) / 2 - _minimalDistanceWithWall.Centimeters;
            var section = new ReactivePath
            {
                Geometry = new EllipseGeometry(new System.Windows.Point(_scale.XScale / 2, _scale.YScale / 2), radius, radius),
                Thickness = _ring.BarType.OverallDiameter.Centimeters,
                ThicknessOnSelection = _ring.BarType.OverallDiameter.Centimeters,
                Color = Brushes.LightGray,
                ColorOnSelection = Brushes.Orange,
            };
            // A transparent fill makes only the stroke visible, so shapes drawn inside the circle
            // stay visible.
            section.Shape.Fill = Brushes.Transparent;
            _shapes.Add(section);
        }
    }
}
