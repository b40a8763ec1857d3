/*
 * Defines a horizontal label control that holds, as dependency properties, caption text with a
 * subscript, the value text, validation state, column widths, a read-only flag and undo/redo
 * commands. Setting UnitSystem or DataFormat runs the same change callback. That callback reads
 * the current values of both properties and passes them to DataFormatToStringConverter, which
 * refreshes UnitLabel and UnitLabelWithoutBrackets. Every other property only stores its value,
 * with no logic in this code-behind.
 */
using CommunityToolkit.Mvvm.Input;
using Providers.DataFormater;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using SydeNo.ModelUtils;
using ViewModels.Shared;

namespace ScageCustomControls
{
    /// <summary>
    /// Interaction logic for HorizontalValidatableDataLabel.xaml
    /// </summary>
    public partial class HorizontalValidatableDataLabel : UserControl
    {
        /// <summary>
        /// Creates the control. All properties start at their registered defaults until set or
        /// bound.
        /// </summary>
        public HorizontalValidatableDataLabel()
        {
            // Loads the markup compiled for this partial class. Named elements are not available
            // before this call returns.
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// The caption's main text. It defaults to an empty string, not null.
        /// </summary>
        public static readonly DependencyProperty DataBaseLineTextProperty =
            DependencyProperty.Register("DataBaseLineText", typeof(string), typeof(HorizontalValidatableDataLabel), new PropertyMetadata(""));
        [Category("Custom Properties")]
        public string DataBaseLineText
        {
            get { return (string)GetValue(DataBaseLineTextProperty); }
            set { SetValue(DataBaseLineTextProperty, value); }
        }

        /// <summary>
        /// The subscript shown with the caption. It also defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty DataSubscriptTextProperty =
            DependencyProperty.Register("DataSubscriptText", typeof(string), typeof(HorizontalValidatableDataLabel), new PropertyMetadata(""));
        [Category("Custom Properties")]
        public string DataSubscriptText
        {
            get { return (string)GetValue(DataSubscriptTextProperty); }
            set { SetValue(DataSubscriptTextProperty, value); }
        }

        /// <summary>
        /// Declared without a CLR wrapper, so it can only be reached through GetValue/SetValue or a
        /// binding.
        /// </summary>
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
            "Unit",
            typeof(string),
            typeof(HorizontalValidatableDataLabel),
            new PropertyMetadata(""));

        /// <summary>
        /// Binds two-way by default, so a plain binding on Text pushes edits back to the source
        /// without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(HorizontalValidatableDataLabel),
            new FrameworkPropertyMetadata(""){BindsTwoWayByDefault=true });

        /// <summary>
        /// Registered without metadata, so it is null until assigned.
        /// </summary>
        public static readonly DependencyProperty HandleUndoProperty = DependencyProperty.Register(
            "HandleUndo",
            typeof(RelayCommand),
            typeof(HorizontalValidatableDataLabel));
        [Category("Custom Properties")]
        public RelayCommand HandleUndo
        {
            get
            {
                return (RelayCommand)GetValue(HandleUndoProperty);
            }
            set
            {
                SetValue(HandleUndoProperty, value);
            }
        }

        /// <summary>
        /// Registered like HandleUndo, with a null default.
        /// </summary>
        public static readonly DependencyProperty HandleRedoProperty = DependencyProperty.Register(
            "HandleRedo",
            typeof(RelayCommand),
            typeof(HorizontalValidatableDataLabel));
        [Category("Custom Properties")]
        public RelayCommand HandleRedo
        {
            get
            {
                return (RelayCommand)GetValue(HandleRedoProperty);
            }
            set
            {
                SetValue(HandleRedoProperty, value);
            }
        }

        /// <summary>
        /// Sets or returns the text valid for the DataLabel's text
        /// </summary>
        [Category("Custom Properties")]
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// The callback runs only when the value actually changes. If UnitSystem and DataFormat
        /// both keep their enum defaults, UnitLabel and UnitLabelWithoutBrackets stay at their null
        /// defaults.
        /// </summary>
        public static readonly DependencyProperty UnitSystemProperty = DependencyProperty.Register(
            "UnitSystem",
            typeof(EnumUnitSystem),
            typeof(HorizontalValidatableDataLabel),
            new PropertyMetadata(new PropertyChangedCallback((dpo, dpce) =>
            {
                // The callback is static, so the instance comes from the sender. The cast holds
                // because the property is registered only for this type.
                HorizontalValidatableDataLabel control = (HorizontalValidatableDataLabel)dpo;
                // The coalesce means UnitLabel is never null after a callback has run. A null
                // converter result becomes an empty string.
                control.UnitLabel = DataFormatToStringConverter.Convert(control.DataFormat, control.UnitSystem) ?? "";
                // No fallback is applied here, so this property can be null whenever the converter
                // returns null.
                control.UnitLabelWithoutBrackets = DataFormatToStringConverter.Convert(control.DataFormat, control.UnitSystem);
                return;
            })));

        [Category("Custom Properties")]
        public EnumUnitSystem UnitSystem
        {
            get
            {
                return (EnumUnitSystem)GetValue(UnitSystemProperty);
            }
            set
            {
                SetValue(UnitSystemProperty, value);
            }
        }

        /// <summary>
        /// Its callback matches the UnitSystem callback and reads both properties afresh. Changing
        /// either one, in any order, leaves the unit texts matching the current pair.
        /// </summary>
        public static readonly DependencyProperty DataFormatProperty = DependencyProperty.Register(
            "DataFormat",
            typeof(EnumDataFormat),
            typeof(HorizontalValidatableDataLabel),
            new PropertyMetadata(new PropertyChangedCallback((dpo, dpce) =>
            {
                HorizontalValidatableDataLabel control = (HorizontalValidatableDataLabel)dpo;
                control.UnitLabel = DataFormatToStringConverter.Convert(control.DataFormat, control.UnitSystem) ?? "";
                control.UnitLabelWithoutBrackets = DataFormatToStringConverter.Convert(control.DataFormat, control.UnitSystem);
                return;
            })));

        [Category("Custom Properties")]
        public EnumDataFormat DataFormat
        {
            get
            {
                return (EnumDataFormat)GetValue(DataFormatProperty);
            }
            set
            {
                SetValue(DataFormatProperty, value);
            }
        }

        /// <summary>
        /// Star-sized at 1 by default, as are WidthUnit and WidthText.
        /// </summary>
        public static readonly DependencyProperty WidthLabelProperty =
           DependencyProperty.Register("WidthLabel", typeof(GridLength), typeof(HorizontalValidatableDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        [Category("Custom Properties")]
        public GridLength WidthLabel
        {
            get { return (GridLength)GetValue(WidthLabelProperty); }
            set { SetValue(WidthLabelProperty, value); }
        }

        public static readonly DependencyProperty WidthUnitProperty =
           DependencyProperty.Register("WidthUnit", typeof(GridLength), typeof(HorizontalValidatableDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        [Category("Custom Properties")]
        public GridLength WidthUnit
        {
            get { return (GridLength)GetValue(WidthUnitProperty); }
            set { SetValue(WidthUnitProperty, value); }
        }
        public static readonly DependencyProperty WidthTextProperty =
           DependencyProperty.Register("WidthText", typeof(GridLength), typeof(HorizontalValidatableDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        [Category("Custom Properties")]
        public GridLength WidthText
        {
            get { return (GridLength)GetValue(WidthTextProperty); }
            set { SetValue(WidthTextProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the control starts in the valid state until something sets it to
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register("IsValid", typeof(bool), typeof(HorizontalValidatableDataLabel), new PropertyMetadata(true));
        [Category("Custom Properties")]
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Defaults to null rather than an empty string.
        /// </summary>
        public static readonly DependencyProperty ErrorMessageProperty =
            DependencyProperty.Register("ErrorMessage", typeof(string), typeof(HorizontalValidatableDataLabel), new PropertyMetadata(null));
        [Category("Custom Properties")]
        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        // Dependency property to hold the label string
        public static readonly DependencyProperty UnitLabelProperty =
             DependencyProperty.Register("UnitLabel", typeof(string),
             typeof(HorizontalValidatableDataLabel), new PropertyMetadata(null));

        /// <summary>
        /// Written by the UnitSystem and DataFormat callbacks. A value set directly is overwritten
        /// at the next change of either property.
        /// </summary>
        [Category("Custom Properties")]
        public string UnitLabel
        {
            get { return (string)GetValue(UnitLabelProperty); }
            set { SetValue(UnitLabelProperty, value); }
        }

        // Dependency property to hold the label string
        public static readonly DependencyProperty UnitLabelWithoutBracketsProperty =
             DependencyProperty.Register("UnitLabelWithoutBrackets", typeof(string),
             typeof(HorizontalValidatableDataLabel), new PropertyMetadata(null));

        /// <summary>
        /// Also overwritten by both callbacks. Unlike UnitLabel, it keeps a null converter result
        /// as null.
        /// </summary>
        [Category("Custom Properties")]
        public string UnitLabelWithoutBrackets
        {
            get { return (string)GetValue(UnitLabelWithoutBracketsProperty); }
            set { SetValue(UnitLabelWithoutBracketsProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so the control is editable unless set otherwise.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(HorizontalValidatableDataLabel), 
            new PropertyMetadata(false));

        [Category("Custom Properties")]
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        #endregion
    }
}
