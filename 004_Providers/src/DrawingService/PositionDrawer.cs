/*
 * Draws one longitudinal bar as a disc with no stroke, centred at the given coordinates. Its
 * tooltip shows the given text, which is the bar type name when GroupGenerator creates it.
 */
using ScageBusinessLibrary.RectangularCage;
using System.Windows;
using System.Windows.Media;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.InteractiveDrawing.ViewModel;

namespace Providers.DrawingService
{
    /// <summary>
    /// Classe responsable du dessin d'une barre dans un groupe de barre à la position définie par les coordonnées XY.
    /// </summary>
    internal class PositionDrawer: DrawingObject<IBarGroupPosition>
    {
        private readonly double _centerX;
        private readonly double _centerY;
        private readonly double _radius;
        private readonly bool _isFilled;
        private readonly Brush _color;

        /// <summary>
        /// GroupGenerator passes the centre and radius in centimetres.
        /// </summary>
        public PositionDrawer(IBarGroupPosition item, double centerX, double centerY, double radius, bool isFilled, string text, Brush color, IScalingParameters scale): base(item, scale)
        {
            _centerX = centerX;
            _centerY = centerY;
            _radius = radius;
            _isFilled = isFilled;
            _color = color;
            _toolTip = new DrawingToolTip(text);
        }

        protected override void Draw()
        {
            // When isFilled is false the disc falls back to LightGray. Selection always turns it
            // orange.
            var pathPosition = new ReactivePath
            {
                Geometry = new EllipseGeometry(new Point(_centerX, _centerY), _radius, _radius),
                Thickness = 0,
                ThicknessOnSelection = 0,
                Color = _isFilled ? _color : Brushes.LightGray,
                ColorOnSelection = Brushes.Orange
            };

            _shapes.Add(pathPosition);
        }
    }
}
