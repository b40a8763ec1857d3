/*
 * Marks a bar group's left edge with a dashed red vertical line across the cage's inner thickness,
 * and writes the group number below the line.
 */
using ScageBusinessLibrary.RectangularCage;
using System.Windows;
using System.Windows.Media;
using SydeNo.InteractiveDrawing.Control;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;

namespace Providers.DrawingService
{
    internal class PositionMarkerDrawer : DrawingObject<IBarGroupPosition>
    {
        private readonly IRectangularCage _cage;
        private readonly int _barPosition;

        public PositionMarkerDrawer(IBarGroupPosition item, IRectangularCage cage, IScalingParameters scale, int barPosition) : base(item, scale)
        {
            _cage = cage;
            _barPosition = barPosition;
        }

        protected override void Draw()
        {
            // The line runs from 0 to the inner thickness in centimetres. It thickens from 0.1 to
            // 0.5 when selected.
            var height = _cage.GetInnerThickness().Centimeters;
            var barLine = new ReactivePath
            {
                Geometry = new LineGeometry(new Point(Item.LeftPosition.Centimeters, 0), new Point(Item.LeftPosition.Centimeters, height)),
                Thickness = 0.1,
                ThicknessOnSelection = 0.5,
                Color = Brushes.Red,
                ColorOnSelection = Brushes.Red
            };

            barLine.Shape.StrokeDashArray = new DoubleCollection() { 2 };

            _shapes.Add(barLine);


            // The text is measured first so that its desired size can be used to centre it.
            var text = new PositionableTextBlock(1, 10) { Text = _barPosition.ToString() };
            var size = new Size(100, 200);
            text.Measure(size);

            // Text coordinates are scaled by hand, unlike the line geometry. A left position of 25
            // cm at scale 4 with a text width of 8 gives X = 96. Y sits half the text height below
            // the scaled bottom of the line.
            text.X = Item.LeftPosition.Centimeters * _scale.Scale - text.DesiredSize.Width / 2;
            text.Y = (height * _scale.Scale) + text.DesiredSize.Height / 2;
            _texts.Add(text);
        }
    }
}
