/*
 * Lets a grid column be hidden and shown through a boolean Visible property without losing its set
 * width. Width and MinWidth have coercion callbacks that force them to zero while Visible is
 * false. Changing Visible re-runs those callbacks. Coercion leaves the locally set value in place,
 * so showing the column again brings back its earlier width.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ScageCustomControls
{
    public class ColumnDefinitionExtended : ColumnDefinition
    {
        public static readonly DependencyProperty VisibleProperty;

        public bool Visible
        {
            get
            {
                return (bool)GetValue(VisibleProperty);
            }
            set
            {
                SetValue(VisibleProperty, value);
            }
        }

        static ColumnDefinitionExtended()
        {
            VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(ColumnDefinitionExtended),
                new PropertyMetadata(true, OnVisibleChanged));
            // Width defaults to one star for this type and MinWidth to 0. The null arguments mean
            // these properties get coercion only, with no change callback.
            WidthProperty.OverrideMetadata(typeof(ColumnDefinitionExtended),
                new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), null, CoerceWidth));
            MinWidthProperty.OverrideMetadata(typeof(ColumnDefinitionExtended),
                new FrameworkPropertyMetadata(0.0, null, CoerceMinWidth));
        }

        /// <summary>
        /// These static accessors read and write the same VisibleProperty on any DependencyObject,
        /// but the coercion callbacks cast the owner to ColumnDefinitionExtended.
        /// </summary>
        public static void SetVisible(DependencyObject obj, bool nVisible)
        {
            obj.SetValue(VisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(VisibleProperty);
        }

        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Changing Visible does not by itself re-coerce other properties, so both are pushed
            // through CoerceWidth and CoerceMinWidth again here.
            obj.CoerceValue(WidthProperty);
            obj.CoerceValue(MinWidthProperty);
        }

        private static object CoerceWidth(DependencyObject obj, Object nValue)
        {
            if (!((ColumnDefinitionExtended)obj).Visible)
            {
                // GridLength(0) is zero pixels, so a hidden column takes no space whatever unit
                // its base Width uses.
                return new GridLength(0);
            }
            return nValue;
        }

        private static object CoerceMinWidth(DependencyObject obj, Object nValue)
        {
            if (!((ColumnDefinitionExtended)obj).Visible)
            {
                return (double)0.0;
            }
            return nValue;
        }
    }
}
