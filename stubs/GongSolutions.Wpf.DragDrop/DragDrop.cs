// Stand-in for the outside package GongSolutions.Wpf.DragDrop (not served here): only the members this code calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Attached properties that make an ItemsControl a drag source and a drop target. The item
    /// dragged and the item under the mouse are handed to the drop handler (the target's
    /// DataContext when it is an <see cref="IDropTarget"/>), which allows the drop in
    /// DragOver and carries it out in Drop.
    /// </summary>
    public static class DragDrop
    {
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);
        public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

        // One drag runs at a time in the process: the item pressed, where, and the item being dragged.
        private static object _pressedItem;
        private static Point _pressedAt;
        private static object _draggedItem;

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ItemsControl source || !(bool)e.NewValue)
                return;
            source.PreviewMouseLeftButtonDown += (s, args) =>
            {
                _pressedItem = ItemUnder(source, args.OriginalSource);
                _pressedAt = args.GetPosition(source);
            };
            source.PreviewMouseMove += (s, args) =>
            {
                if (_pressedItem == null || args.LeftButton != MouseButtonState.Pressed)
                    return;
                var moved = args.GetPosition(source) - _pressedAt;
                if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                    return;
                _draggedItem = _pressedItem;
                _pressedItem = null;
                System.Windows.DragDrop.DoDragDrop(source, new DataObject(typeof(DragDrop).FullName, _draggedItem), DragDropEffects.Move);
                _draggedItem = null;
            };
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ItemsControl target || !(bool)e.NewValue)
                return;
            target.AllowDrop = true;
            target.DragOver += (s, args) => args.Effects = Offer(target, args, false);
            target.Drop += (s, args) => args.Effects = Offer(target, args, true);
        }

        /// <summary>
        /// Asks the handler whether the dragged item may land on the item under the mouse, and
        /// drops it there when <paramref name="drop"/> is set and the handler allowed it.
        /// </summary>
        private static DragDropEffects Offer(ItemsControl target, DragEventArgs args, bool drop)
        {
            args.Handled = true;
            var handler = target.DataContext as IDropTarget;
            if (handler == null || _draggedItem == null)
                return DragDropEffects.None;
            var info = new DropInfo(_draggedItem, ItemUnder(target, args.OriginalSource));
            handler.DragOver(info);
            if (drop && info.Effects != DragDropEffects.None)
                handler.Drop(info);
            return info.Effects;
        }

        private static object ItemUnder(ItemsControl itemsControl, object element)
        {
            var container = element is DependencyObject d ? ItemsControl.ContainerFromElement(itemsControl, d) : null;
            return container == null ? null : itemsControl.ItemContainerGenerator.ItemFromContainer(container);
        }

        private sealed class DropInfo : IDropInfo
        {
            public DropInfo(object data, object targetItem)
            {
                Data = data;
                TargetItem = targetItem == DependencyProperty.UnsetValue ? null : targetItem;
            }

            public object Data { get; }
            public object TargetItem { get; }
            public DragDropEffects Effects { get; set; } = DragDropEffects.None;
            public Type DropTargetAdorner { get; set; }
        }
    }
}
