/*
 * Tracks the pointer over the Panel it is attached to and writes its position into the MouseX and
 * MouseY dependency properties on each MouseMove, so they can be bound to follow the mouse.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace SydeNo.InteractiveDrawing.Control
{
    public class MousePositionBehaviour : Behavior<System.Windows.Controls.Panel>
    {
        public static readonly DependencyProperty MouseYProperty =  DependencyProperty.Register("MouseY",
            typeof(double), typeof(MousePositionBehaviour), new PropertyMetadata(0.0));
        public static readonly DependencyProperty MouseXProperty =  DependencyProperty.Register("MouseX",
            typeof(double), typeof(MousePositionBehaviour), new PropertyMetadata(0.0));

        public double MouseY
        {
            get => (double)GetValue(MouseYProperty);
            set => SetValue(MouseYProperty, value);
        }

        public double MouseX
        {
            get => (double)GetValue(MouseXProperty);
            set => SetValue(MouseXProperty, value);
        }

        protected override void OnAttached()
        {
            // Subscribed on attach and removed in OnDetaching, so the handler runs only while the
            // behaviour is attached.
            AssociatedObject!.MouseMove += AssociatedObjectOnMouseMove;
        }

        private void AssociatedObjectOnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            // Coordinates are relative to the panel's top-left corner; both properties stay 0
            // until the first move.
            var position = mouseEventArgs.GetPosition(AssociatedObject);
            MouseX = position.X;
            MouseY = position.Y;
        }

        protected override void OnDetaching()
        {
            AssociatedObject!.MouseMove -= AssociatedObjectOnMouseMove;
        }
    }
}
