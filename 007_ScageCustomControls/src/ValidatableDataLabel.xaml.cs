/*
 * This is the code-behind of a data label control. It exposes dependency properties for the
 * label's baseline and subscript text, the edited Text, undo and redo commands, three row sizes, a
 * validity flag and message, and a read-only flag. DataFormat and UnitSystem both have callbacks
 * that rebuild UnitLabel and UnitLabelWithoutBrackets from the pair, each passed through
 * DataFormatToStringConverter.Convert. Both callbacks read the current values of the two
 * properties. The labels therefore always reflect the latest pair, whichever property changed
 * last. All state lives in dependency properties, so bindings and styles can drive every value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


using SydeNo.ModelUtils;
using DataFormater = Providers.DataFormater;
using ViewModels.Shared;
using CommunityToolkit.Mvvm.Input;


namespace ScageCustomControls
{
    /// <summary>
    /// Interaction logic for ValidableDataLabel.xaml
    /// </summary>

    public partial class ValidatableDataLabel : UserControl
    {
        #region Properties
        /// <summary>
        /// Baseline and subscript parts of the label default to empty strings, not null.
        /// </summary>
        public static readonly DependencyProperty DataBaseLineTextProperty = DependencyProperty.Register("DataBaseLineText", typeof(string), typeof(ValidatableDataLabel), new PropertyMetadata(""));
        public static readonly DependencyProperty DataSubscriptTextProperty = DependencyProperty.Register("DataSubscriptText", typeof(string), typeof(ValidatableDataLabel), new PropertyMetadata(""));

        /// <summary>
        /// Unit is registered without a CLR wrapper in this class, so code reaches it through
        /// GetValue and SetValue with UnitProperty.
        /// </summary>
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(string), typeof(ValidatableDataLabel), new PropertyMetadata(""));
        /// <summary>
        /// Text binds two-way by default, so edits flow back to the source without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ValidatableDataLabel), new FrameworkPropertyMetadata("") { BindsTwoWayByDefault = true });
        /// <summary>
        /// The undo and redo commands are typed as RelayCommand, not ICommand, so only RelayCommand
        /// instances or null are accepted. Both default to null.
        /// </summary>
        public static readonly DependencyProperty HandleUndoProperty = DependencyProperty.Register("HandleUndo", typeof(RelayCommand), typeof(ValidatableDataLabel));
        public static readonly DependencyProperty HandleRedoProperty = DependencyProperty.Register("HandleRedo", typeof(RelayCommand), typeof(ValidatableDataLabel));
        /// <summary>
        /// The callback recomputes both unit labels. If the converter yields "m", UnitLabel becomes
        /// "[m]" and UnitLabelWithoutBrackets becomes "m". Callbacks do not run for default values,
        /// so both labels stay null until DataFormat or UnitSystem actually changes.
        /// </summary>
        public static readonly DependencyProperty UnitSystemProperty = DependencyProperty.Register("UnitSystem", typeof(EnumUnitSystem), typeof(ValidatableDataLabel),
            new PropertyMetadata((dpo, dpce) =>
            {
                ((ValidatableDataLabel)dpo).UnitLabel = "[" + DataFormatToStringConverter.Convert(((ValidatableDataLabel)dpo).DataFormat, ((ValidatableDataLabel)dpo).UnitSystem) + "]";
                ((ValidatableDataLabel)dpo).UnitLabelWithoutBrackets = DataFormatToStringConverter.Convert(((ValidatableDataLabel)dpo).DataFormat, ((ValidatableDataLabel)dpo).UnitSystem);
            }));
        /// <summary>
        /// This callback does the same as the UnitSystem one. It also reads UnitSystem's current
        /// value, so setting both properties in either order ends with the same labels.
        /// </summary>
        public static readonly DependencyProperty DataFormatProperty = DependencyProperty.Register("DataFormat", typeof(DataFormater.EnumDataFormat), typeof(ValidatableDataLabel),
            new PropertyMetadata((dpo, dpce) =>
            {
                ((ValidatableDataLabel)dpo).UnitLabel = "[" + DataFormatToStringConverter.Convert(((ValidatableDataLabel)dpo).DataFormat, ((ValidatableDataLabel)dpo).UnitSystem) + "]";
                ((ValidatableDataLabel)dpo).UnitLabelWithoutBrackets = DataFormatToStringConverter.Convert(((ValidatableDataLabel)dpo).DataFormat, ((ValidatableDataLabel)dpo).UnitSystem);
            }));
        /// <summary>
        /// The three heights each default to 1*, so as star sizes they share space equally until
        /// one is overridden.
        /// </summary>
        public static readonly DependencyProperty HeightLabelProperty = DependencyProperty.Register("HeightLabel", typeof(GridLength), typeof(ValidatableDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty HeightUnitProperty = DependencyProperty.Register("HeightUnit", typeof(GridLength), typeof(ValidatableDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty HeightTextProperty = DependencyProperty.Register("HeightText", typeof(GridLength), typeof(ValidatableDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        /// <summary>
        /// Category groups these properties under "Custom Properties" in a designer's property
        /// grid.
        /// </summary>
        [Category("Custom Properties")]
        public string DataBaseLineText { get => (string)GetValue(DataBaseLineTextProperty); set => SetValue(DataBaseLineTextProperty, value); }
        [Category("Custom Properties")]
        public string DataSubscriptText { get => (string)GetValue(DataSubscriptTextProperty); set => SetValue(DataSubscriptTextProperty, value); }

        [Category("Custom Properties")]
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        [Category("Custom Properties")]
        public RelayCommand HandleUndo { get => (RelayCommand)GetValue(HandleUndoProperty); set => SetValue(HandleUndoProperty, value); }
        [Category("Custom Properties")]
        public RelayCommand HandleRedo { get => (RelayCommand)GetValue(HandleRedoProperty); set => SetValue(HandleRedoProperty, value); }
        [Category("Custom Properties")]
        public EnumUnitSystem UnitSystem { get => (EnumUnitSystem)GetValue(UnitSystemProperty); set => SetValue(UnitSystemProperty, value); }
        [Category("Custom Properties")]
        public DataFormater.EnumDataFormat DataFormat { get => (DataFormater.EnumDataFormat)GetValue(DataFormatProperty); set => SetValue(DataFormatProperty, value); }
        [Category("Custom Properties")]
        public GridLength HeightLabel { get => (GridLength)GetValue(HeightLabelProperty); set => SetValue(HeightLabelProperty, value); }
        [Category("Custom Properties")]
        public GridLength HeightUnit { get => (GridLength)GetValue(HeightUnitProperty); set => SetValue(HeightUnitProperty, value); }
        [Category("Custom Properties")]
        public GridLength HeightText { get => (GridLength)GetValue(HeightTextProperty); set => SetValue(HeightTextProperty, value); }

        /// <summary>
        /// Defaults to true, so the control counts as valid until a binding sets it false.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(ValidatableDataLabel), new PropertyMetadata(true));
        /// <summary>
        /// Defaults to null, meaning no message.
        /// </summary>
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(ValidatableDataLabel), new PropertyMetadata(null));
        /// <summary>
        /// UnitLabel is filled by the DataFormat and UnitSystem callbacks. It can be set directly,
        /// but the next change to either property overwrites it.
        /// </summary>
        public static readonly DependencyProperty UnitLabelProperty = DependencyProperty.Register("UnitLabel", typeof(string), typeof(ValidatableDataLabel), new PropertyMetadata(null));
        public static readonly DependencyProperty UnitLabelWithoutBracketsProperty = DependencyProperty.Register("UnitLabelWithoutBrackets", typeof(string), typeof(ValidatableDataLabel), new PropertyMetadata(null));

        [Category("Custom Properties")]
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        [Category("Custom Properties")]
        public string ErrorMessage
        {
            get => (string)GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        [Category("Custom Properties")]
        public string UnitLabel
        {
            get => (string)GetValue(UnitLabelProperty);
            set => SetValue(UnitLabelProperty, value);
        }

        [Category("Custom Properties")]
        public string UnitLabelWithoutBrackets
        {
            get => (string)GetValue(UnitLabelWithoutBracketsProperty);
            set => SetValue(UnitLabelWithoutBracketsProperty, value);
        }

        /// <summary>
        /// Defaults to false, so the control is editable unless told otherwise.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ValidatableDataLabel), new PropertyMetadata(false));
        [Category("Custom Properties")]
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }
        #endregion

        /// <summary>
        /// InitializeComponent loads the control's XAML and connects its named elements.
        /// </summary>
        public ValidatableDataLabel()
        {
            InitializeComponent();
        }
    }
}
