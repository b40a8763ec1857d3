/*
 * SwitchTemplate holds a Condition, a wanted Value and a DataTemplate. Each change to Condition is
 * compared with Value by BindingValueHelper.CompareValue, and the result is pushed into a
 * BehaviorSubject. Switch subscribes to that subject to load or unload Template.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace ScageCustomControls.Switch
{
    /// <summary>
    /// A DataTemplate written as the XAML child becomes Template.
    /// </summary>
    [ContentProperty("Template")]
    public class SwitchTemplate : Freezable
    {
        /// <summary>
        /// Defaults to Binding.DoNothing, which CompareValue treats as no match. Only a change to
        /// this property re-evaluates the template.
        /// </summary>
        public static readonly DependencyProperty ConditionProperty =
            DependencyProperty.Register("Condition", typeof(object), typeof(SwitchTemplate), new PropertyMetadata(Binding.DoNothing, OnConditionChanged));

        /// <summary>
        /// Defaults to true, so a bool Condition activates the template when it is true. Changing
        /// Value alone does not recompute IsActive.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(SwitchTemplate), new PropertyMetadata(true));

        public static readonly DependencyProperty TemplateProperty =
            DependencyProperty.Register("Template", typeof(DataTemplate), typeof(SwitchTemplate), new PropertyMetadata(null));

        /// <summary>
        /// A plain CLR property. A change applies only at the next Condition change.
        /// </summary>
        public bool CheckFlag { get; set; }

        public object Condition
        {
            get => GetValue(ConditionProperty);
            set => SetValue(ConditionProperty, value);
        }

        private static void OnConditionChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs arg)
        {
            (obj as SwitchTemplate)?.CheckCondition(arg.NewValue);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public DataTemplate Template
        {
            get => (DataTemplate)GetValue(TemplateProperty);
            set => SetValue(TemplateProperty, value);
        }


        /// <summary>
        /// Starts false, so the template is inactive until a condition matches.
        /// </summary>
        private readonly BehaviorSubject<bool> _activeSubject = new(false);

        /// <summary>
        /// DistinctUntilChanged passes each subscriber the current value and then only real
        /// transitions.
        /// </summary>
        public IObservable<bool> IsActiveObservable => _activeSubject.DistinctUntilChanged().AsObservable();

        public bool IsActive => _activeSubject.Value;

        private void CheckCondition(object newValue)
        {
            var result = ComputeCondition(newValue);
            _activeSubject.OnNext(result);
        }

        private bool ComputeCondition(object condition)
        {
            return BindingValueHelper.CompareValue(condition, Value, CheckFlag);
        }

        /// <summary>
        /// Throws, so the template cannot be cloned or frozen.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            throw new Exception();
        }

        protected override bool FreezeCore(bool isChecking)
        {
            return false;
        }
    }
}
