/*
 * Pairs a WPF Path with its normal and hover appearance. Each selection property falls back to its
 * normal counterpart when unset, so a shape needs selection values only where they differ.
 */
using System.Windows.Media;
using System.Windows.Shapes;

namespace SydeNo.InteractiveDrawing.ViewModel
{
    public class ReactivePath
    {
        /// <summary>
        /// path where draws
        /// </summary>
        public Path Shape { get; set; } = new Path();

        public double Thickness { get; set; } = 1;

        private double _thicknessOnSelection;

        public double ThicknessOnSelection
        {
            get
            {
                // Zero means unset, so a selection thickness of 0 cannot be chosen. With Thickness
                // 0.1 and no selection thickness set, hover keeps 0.1.
                if (_thicknessOnSelection == 0)
                {
                    return Thickness;
                }
                else
                {
                    return _thicknessOnSelection;
                }
            }
            set
            {
                _thicknessOnSelection = value;
            }
        }

        /// <summary>
        /// The drawing styles use this brush for both stroke and fill.
        /// </summary>
        public Brush Color { get; set; } = Brushes.Black;

        private Brush _colorOnSelection;

        public Brush ColorOnSelection { 
            get
            {
                if (_colorOnSelection == null)
                {
                    return Color;
                }
                else
                {
                    return _colorOnSelection;
                }
            }
            set 
            {
                _colorOnSelection = value;
            }
        }

        public Geometry Geometry { get; set; }

        private Geometry _geometryOnSelection;

        public Geometry GeometryOnSelection
        {
            get
            {
                // Returning Geometry when unset lets hover keep the same outline while the other
                // values change.
                if (_geometryOnSelection == null)
                {
                    return Geometry;
                }
                else
                {
                    return _geometryOnSelection;
                }
            }
            set
            {
                _geometryOnSelection = value;
            }
        }
    }
}
