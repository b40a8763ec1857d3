/*
 * Draws the serviceability stress result of a circular section. It adds a dashed neutral axis and
 * shades the compressed area between that axis and the section edge. It also marks the position of
 * the resultant torsor and the section centre. All result coordinates are offsets in centimeters
 * from the centre of the drawing area, which lies at half the scale in each direction. Y is
 * subtracted so that positive values point up on screen, where Y grows downward. Nothing is drawn
 * while the diameter or the wall distance is zero, or unless the neutral axis has exactly two end
 * points.
 */
using Common;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Circular;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;
using SydeNo.Localisation;
using UnitsNet;

namespace Providers.DrawingService.CircularSection
{
    public class CircularSectionSlsStressDistributionDrawer : DrawingObject<ICircularLoadSectionResult>
    {
        private readonly ICircularSectionGeometry _geometry;
        private readonly Length _minimalDistanceWithWall;
        /// <summary>
        /// Alpha 50 of 255 keeps the shading semi-transparent over whatever lies beneath it.
        /// </summary>
        private readonly SolidColorBrush _fillColor = new SolidColorBrush(Color.FromArgb(50, 255, 83, 26));
        private readonly SolidColorBrush _torsorColor = new SolidColorBrush(Color.FromRgb(3,67,223));

        public CircularSectionSlsStressDistributionDrawer(ICircularLoadSectionResult item, ICircularSectionGeometry geometry, Length minimalDistanceWithWall, IScalingParameters scale) : base(item, scale)
        {
            _toolTip = new DrawingToolTip(LocalizationProvider.Get("CompressedArea"));
            _minimalDistanceWithWall = minimalDistanceWithWall;
            _geometry = geometry;
        }
        protected override void Draw()
        {
            if (_geometry.Diameter.Meters == 0 || _minimalDistanceWithWall.Centimeters == 0)
            {
                return;
            }

            var extremPoints = Item.SlsCircularResults.NeutralAxisExtremPoints;

            // The neutral axis must come as exactly two points, the ends of the chord where it
            // cuts the circle.
            if (extremPoints is null || extremPoints.Count != 2) 
            {
                return;
            }

            // For example, a 200-unit scale and a point at (10 cm, 15 cm) map to the screen point
            // (110, 85).
            var x1 = _scale.XScale/2 + extremPoints[0].X.Centimeters;
            var y1 = _scale.YScale / 2 - extremPoints[0].Y.Centimeters;
            var x2 = _scale.XScale / 2 + extremPoints[1].X.Centimeters;
            var y2 = _scale.YScale / 2 - extremPoints[1].Y.Centimeters;

            var neutralAxis = new ReactivePath
            {
                Geometry = new LineGeometry(new System.Windows.Point(x1, y1), new System.Windows.Point(x2, y2)),
                Thickness = 1,
                ThicknessOnSelection = 1,
                Color = Brushes.LightGray,
                ColorOnSelection = Brushes.LightGray,
            };
            neutralAxis.Shape.StrokeDashArray = new DoubleCollection { 4, 4 };

            // Both values stay 0 unless ConcreteStressPosition minus LowerStressLevel is more than
            // the radius. For example, with a 40 cm diameter a difference of 25 cm exceeds 20 cm,
            // so the compressed zone is larger than half the circle. The second value then sets
            // the large-arc flag, so the arc takes the longer way round.
            int sweepAngle = 0, isLargeArcIntersectorValue = 0;
            if (Item.SlsCircularResults.ConcreteStressPosition - Item.SlsCircularResults.LowerStressLevel > _geometry.Diameter/2)
            {
                sweepAngle = 1;
                isLargeArcIntersectorValue = 1;
            }

            // The path moves to the first chord end and draws a straight line to the second. It
            // then follows an arc of the section radius back to the first end and closes. The
            // shaded region is therefore bounded by the neutral axis and the circle. The path
            // markup reads numbers as text, so they are written in a culture-independent form.
            var contour = new ReactivePath
            {
                Geometry = Geometry.Parse($"M {x1.ToStrInvariant()},{y1.ToStrInvariant()} L {x2.ToStrInvariant()},{y2.ToStrInvariant()} " +
                $"A {(_geometry.Diameter.Centimeters / 2).ToStrInvariant()},{(_geometry.Diameter.Centimeters / 2).ToStrInvariant()} {sweepAngle} {isLargeArcIntersectorValue} 1 {x1.ToStrInvariant()},{y1.ToStrInvariant()} Z"),
                Thickness = 0,
                ThicknessOnSelection = 0,
                Color = _fillColor,
                ColorOnSelection = _fillColor,
            };

            // TorsorPosition holds X and Y offsets from the centre, mapped the same way as the
            // neutral axis points.
            var torsorX = _scale.XScale / 2 + Item.SlsCircularResults.TorsorPosition.Item1.Centimeters;
            var torsorY = _scale.YScale / 2 - Item.SlsCircularResults.TorsorPosition.Item2.Centimeters;

            var torsor = new ReactivePath
            {
                Geometry = new EllipseGeometry(new Point(torsorX, torsorY), 2, 2),
                Thickness = 0,
                ThicknessOnSelection = 0,
                Color = _torsorColor,
                ColorOnSelection = _torsorColor,
            };

            // The centre of gravity is the centre of the drawing area itself, marked by a 0.5-unit
            // dot.
            var cdgX = _scale.XScale / 2;
            var cdgY = _scale.YScale / 2;
            var cdg = new ReactivePath
            {
                Geometry = new EllipseGeometry(new Point(cdgX, cdgY), 0.5, 0.5),
                Thickness = 0,
                ThicknessOnSelection = 0,
                Color = Brushes.LightGray,
                ColorOnSelection = Brushes.LightGray,
            };

            _shapes.Add(contour);
            _shapes.Add(neutralAxis);
            _shapes.Add(torsor);
            _shapes.Add(cdg);
        }
    }
}
