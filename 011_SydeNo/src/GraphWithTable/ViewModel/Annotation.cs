using System.Windows;
using System.Windows.Media;

namespace SydeNo.GraphWithTable.ViewModel
{
    /// <summary>
    /// Text label placed on a chart, with colour, fill and alignment inside its cell.
    /// </summary>
    public class Annotation : IAnnotation
    {
        /// <summary>
        /// displayed text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// tooltip text
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// X position relative to the top left corner
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Y position
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Text color
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Horizontal text alignment in the text cell
        /// </summary>
        public HorizontalAlignment TextHorizontalAlignment { get; set; }

        /// <summary>
        /// Vertical text alignment in the text cell
        /// </summary>
        public VerticalAlignment TextVerticalAlignment { get; set; } = VerticalAlignment.Center;

        /// <summary>
        /// Cell background 
        /// </summary>
        public Color Fill { get; set; }
    }
}
