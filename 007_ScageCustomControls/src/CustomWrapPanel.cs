/*
 * Makes the wrap panel at least as tall as its tallest child. MinHeight comes from each child's
 * DesiredSize, which still holds the previous pass because children are measured only inside the
 * base call.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScageCustomControls
{
    internal class CustomWrapPanel : WrapPanel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            double max = 0;
            if (Children.Count > 0)
                foreach (UIElement child in Children)
                    if (child.DesiredSize.Height > max) max = child.DesiredSize.Height;
            MinHeight = max;
            return base.MeasureOverride(availableSize);
        }
    }
}
