using System;
using System.Windows;
using System.Windows.Media;

namespace Scage.Utils
{
    /// <summary>
    /// May be instantiated from other threads.
    /// </summary>
    public class VisualWrapper : FrameworkElement
    {
        /// <summary>
        /// Holds zero or one visual child. GetVisualChild and VisualChildrenCount must agree on
        /// that count.
        /// </summary>
        private Visual _child;

        public Visual Child
        {
            get
            {
                return _child;
            }

            set
            {
                // The old child is removed before the new one is added, because a visual can have
                // only one parent.
                if (_child != null)
                {
                    RemoveVisualChild(_child);
                }

                _child = value;

                if (_child != null)
                {
                    AddVisualChild(_child);
                }
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (_child != null && index == 0)
            {
                return _child;
            }
            else
            {
                // Any index other than 0, or any index when there is no child, throws.
                throw new ArgumentOutOfRangeException("index");
            }
        }

        protected override int VisualChildrenCount
        {
            get { return _child != null ? 1 : 0; }
        }
    }

    /// <summary>
    /// Gives elements on the worker thread a presentation source of their own, backed by a
    /// VisualTarget tied to the HostVisual on the UI thread.
    /// </summary>
    public class VisualTargetPresentationSource : PresentationSource
    {
        private readonly VisualTarget _visualTarget;

        /// <summary>
        /// Presentation source that is used to host a visual on some other thread.
        /// </summary>
        public VisualTargetPresentationSource(HostVisual hostVisual)
        {
            _visualTarget = new VisualTarget(hostVisual);
        }

        public override Visual RootVisual
        {
            get
            {
                return _visualTarget.RootVisual;
            }

            set
            {
                var _oldRoot = _visualTarget.RootVisual;

                // Set the root visual of the VisualTarget.  This visual will
                // now be used to visualize the composition target.
                _visualTarget.RootVisual = value;

                // This is necessary to hook up the hwnd to
                // the composition target (VisualTarget).  Till
                // this point, the Visual really has no
                // knowledge that it will end up getting on a
                // hwnd.
                RootChanged(_oldRoot, value);

                // Kickstart layout...
                UIElement rootElement = value as UIElement;

                if (rootElement != null)
                {
                    // An infinite measure lets the root take its desired size, since no window
                    // imposes one.
                    rootElement.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    rootElement.Arrange(new Rect(rootElement.DesiredSize));
                }
            }
        }

        protected override CompositionTarget GetCompositionTargetCore()
        {
            return _visualTarget;
        }

        /// <summary>
        /// Always reports not disposed.
        /// </summary>
        public override bool IsDisposed
        {
            get { return false; }
        }
    }
}
