/*
 * Walks up the visual tree from the child, skipping the child itself, and returns the first
 * ancestor of type T, or null when the root is reached without a match.
 */
using System.Windows;
using System.Windows.Media;

namespace SydeNo.InteractiveDrawing.Control
{
    public static class UIHelper
    {
        public static T? FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) return null;

            return parentObject is T parent
                ? parent
                : FindVisualParent<T>(parentObject);
        }
    }
}
