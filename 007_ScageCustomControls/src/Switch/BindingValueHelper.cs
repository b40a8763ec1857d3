/*
 * CompareValue decides whether a bound value matches a wanted value. Switch uses the result, by
 * way of SwitchTemplate, to show or hide content in a panel. A Switch is attached to a Panel
 * through the Switch attached property. When it is attached, Init subscribes to the
 * IsActiveObservable of each template the collection holds at that moment. Each later true or
 * false notification adds the template's loaded content to the panel's Children or removes it.
 * _templateMap keeps the element that was added, so the same instance can be removed later.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ScageCustomControls.Switch
{
    public static class BindingValueHelper
    {
        /// <summary>
        /// A private sentinel that no outside caller can pass. When wanted is this object, any
        /// non-null value matches.
        /// </summary>
        private static readonly object NotNull = new object();

        /// <summary>
        /// Checks run in a fixed order: DoNothing, then the NotNull sentinel, then enum flags, then
        /// bool against bool or string, and finally plain equality.
        /// </summary>
        public static bool CompareValue(object value, object wanted, bool checkFlag = false)
        {
            // Binding.DoNothing never matches. SwitchTemplate uses it as the default Condition, so
            // a template whose condition was never set stays inactive.
            if (value == Binding.DoNothing) return false;
            if (wanted == NotNull) return null != value;
            // Enum values are tested with HasFlag only when checkFlag is set. For example,
            // ArrowEnds.Both against ArrowEnds.Start gives true. wanted must be an enum of the
            // same type, or the cast or HasFlag throws.
            if (checkFlag && value?.GetType().IsEnum == true)
            {
                return ((System.Enum)value).HasFlag((System.Enum)wanted);
            }

            if (value is bool v)
            {
                if (wanted is bool) return v.Equals(wanted);

                // A string wanted is compared case-insensitively, so true matches "True" or
                // "TRUE". Any other string falls through to bool.Equals, which is false for a
                // string argument.
                if (wanted is string s)
                {
                    if (v && s.ToLower() == "true") return true;
                    if (!v && s.ToLower() == "false") return true;
                    return v.Equals(wanted);
                }
            }

            // null matches only null. Otherwise the runtime types must agree under Equals, so a
            // boxed int 1 does not match the string "1".
            return null == value ? null == wanted : value.Equals(wanted);
        }
    }

    /// <summary>
    /// A freezable collection of SwitchTemplate, used as an attached property on a Panel.
    /// </summary>
    public class Switch : FreezableCollection<SwitchTemplate>
    {
        public static readonly DependencyProperty SwitchProperty =
            DependencyProperty.RegisterAttached("Switch", typeof(Switch), typeof(Switch),
                new FrameworkPropertyMetadata(null, OnSwitchChanged));

        public static Switch GetSwitch(DependencyObject obj)
        {
            return (Switch)obj.GetValue(SwitchProperty);
        }

        public static void SetSwitch(DependencyObject obj, Switch value)
        {
            obj.SetValue(SwitchProperty, value);
        }

        /// <summary>
        /// Attaching to anything other than a Panel throws. A new Switch is initialized against the
        /// panel; clearing the property does nothing further here.
        /// </summary>
        private static void OnSwitchChanged(DependencyObject obj, DependencyPropertyChangedEventArgs arg)
        {
            if (!(obj is System.Windows.Controls.Panel p))
            {
                throw new System.Exception("Switch can only be attached to a Panel");
            }

            if (arg.NewValue is Switch s)
            {
                s.Init(p);
            }
        }

        /// <summary>
        /// Holds one loaded element per active template. The element that was added is the one
        /// removed later.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<SwitchTemplate, System.Windows.UIElement> _templateMap = new();

        private System.Windows.Controls.Panel AssociatedPanel { get; set; }

        private void Init(System.Windows.Controls.Panel panel)
        {
            AssociatedPanel = panel;
            InitTemplates();
        }

        private void InitTemplates()
        {
            foreach(var template in this)
            {
                // The subject behind IsActiveObservable replays its current value on subscription,
                // so a template that is already active loads its content at once.
                template.IsActiveObservable.Subscribe(_ => OnIsActive(template));
            }
        }

        private void OnIsActive(SwitchTemplate template)
        {
            if (template.IsActive)
            {
                // A duplicate activation is ignored, so the content is never added twice.
                if (_templateMap.ContainsKey(template)) return;

                // LoadContent builds a new element tree on each activation. The cast throws if the
                // template's root is not a UIElement.
                var newContent = (System.Windows.UIElement)template.Template.LoadContent();
                _templateMap.Add(template, newContent);
                AssociatedPanel.Children.Add(newContent);
            }
            else
            {
                // Deactivating a template that never loaded anything is a no-op.
                if (!_templateMap.TryGetValue(template, out var current)) return;

                _templateMap.Remove(template);
                AssociatedPanel.Children.Remove(current);
            }
        }

        /// <summary>
        /// Throws, so cloning this collection is not supported.
        /// </summary>
        protected override System.Windows.Freezable CreateInstanceCore()
        {
            throw new System.Exception();
        }

        /// <summary>
        /// Returning false makes the collection unfreezable, so it stays mutable.
        /// </summary>
        protected override bool FreezeCore(bool isChecking)
        {
            return false;
        }
    }
}
