// Stand-in for the outside package GongSolutions.Wpf.DragDrop (not served here): only the members this code calls.
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// The adorner types a drop target can ask for.
    /// </summary>
    public static class DropTargetAdorners
    {
        /// <summary>Highlights the whole target item.</summary>
        public static Type Highlight { get; } = typeof(DropTargetHighlightAdorner);
    }

    /// <summary>
    /// Draws a frame around the adorned target item.
    /// </summary>
    public class DropTargetHighlightAdorner : Adorner
    {
        public DropTargetHighlightAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var pen = new Pen(SystemColors.HighlightBrush, 2);
            drawingContext.DrawRectangle(null, pen, new Rect(AdornedElement.RenderSize));
        }
    }
}
