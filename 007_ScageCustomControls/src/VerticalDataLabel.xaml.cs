/*
 * This is the code-behind of a vertically laid-out data label. It offers the same text, unit,
 * command and height dependency properties as ValidatableDataLabel, without the validity ones. It
 * adds visibilities for a text box and a label, and a font weight. When DataFormat or UnitSystem
 * changes, the bracketed unit string is written straight into the Text of a named element,
 * UnitLabel, rather than into a dependency property. The result can therefore be read from that
 * element, not bound from outside.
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
    /// Interaction logic for VerticalDataLabel
    /// </summary>

    public partial class VerticalDataLabel : UserControl
    {
        #region Properties
        /// <summary>
        /// Both text parts default to an empty string.
        /// </summary>
        public static readonly DependencyProperty DataBaseLineTextProperty = DependencyProperty.Register("DataBaseLineText", typeof(string), typeof(VerticalDataLabel), new PropertyMetadata(""));
        public static readonly DependencyProperty DataSubscriptTextProperty = DependencyProperty.Register("DataSubscriptText", typeof(string), typeof(VerticalDataLabel), new PropertyMetadata(""));

        /// <summary>
        /// Unit has no CLR wrapper here, so it is reached through GetValue and SetValue only.
        /// </summary>
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(string), typeof(VerticalDataLabel), new PropertyMetadata(""));
        /// <summary>
        /// Text is two-way by default, so edits reach the source without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(VerticalDataLabel), new FrameworkPropertyMetadata("") { BindsTwoWayByDefault = true });
        /// <summary>
        /// Both commands accept only RelayCommand values and default to null.
        /// </summary>
        public static readonly DependencyProperty HandleUndoProperty = DependencyProperty.Register("HandleUndo", typeof(RelayCommand), typeof(VerticalDataLabel));
        public static readonly DependencyProperty HandleRedoProperty = DependencyProperty.Register("HandleRedo", typeof(RelayCommand), typeof(VerticalDataLabel));
        /// <summary>
        /// The callback dereferences the UnitLabel element, so it depends on InitializeComponent
        /// having assigned it. It rebuilds the text from the current DataFormat and UnitSystem, so
        /// a converter result of "m" gives "[m]". The callback does not run for the default value,
        /// so the element's text stays as its XAML set it until a real change.
        /// </summary>
        public static readonly DependencyProperty UnitSystemProperty = DependencyProperty.Register("UnitSystem", typeof(EnumUnitSystem), typeof(VerticalDataLabel),
            new PropertyMetadata((dpo, dpce) =>
            {
                ((VerticalDataLabel)dpo).UnitLabel.Text = "[" + DataFormatToStringConverter.Convert(((VerticalDataLabel)dpo).DataFormat, ((VerticalDataLabel)dpo).UnitSystem) + "]";
            }));
        /// <summary>
        /// This mirrors the UnitSystem callback. Setting either property refreshes the same text
        /// from both current values.
        /// </summary>
        public static readonly DependencyProperty DataFormatProperty = DependencyProperty.Register("DataFormat", typeof(DataFormater.EnumDataFormat), typeof(VerticalDataLabel),
            new PropertyMetadata((dpo, dpce) =>
            {
                ((VerticalDataLabel)dpo).UnitLabel.Text = "[" + DataFormatToStringConverter.Convert(((VerticalDataLabel)dpo).DataFormat, ((VerticalDataLabel)dpo).UnitSystem) + "]";
            }));
        /// <summary>
        /// Each height defaults to 1*, giving equal shares when used as star sizes.
        /// </summary>
        public static readonly DependencyProperty HeightLabelProperty = DependencyProperty.Register("HeightLabel", typeof(GridLength), typeof(VerticalDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty HeightUnitProperty = DependencyProperty.Register("HeightUnit", typeof(GridLength), typeof(VerticalDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty HeightTextProperty = DependencyProperty.Register("HeightText", typeof(GridLength), typeof(VerticalDataLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        /// <summary>
        /// The text box starts Visible and the label starts Hidden. Hidden keeps its layout space,
        /// unlike Collapsed.
        /// </summary>
        public static readonly DependencyProperty TextBoxVisibilityProperty = DependencyProperty.Register("TextBoxVisibility", typeof(Visibility), typeof(VerticalDataLabel), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty LabelVisibilityProperty = DependencyProperty.Register("LabelVisibility", typeof(Visibility), typeof(VerticalDataLabel), new PropertyMetadata(Visibility.Hidden));
        /// <summary>
        /// Defaults to default(FontWeight), not to a named weight.
        /// </summary>
        public static readonly DependencyProperty LabelResultFontWeightProperty = DependencyProperty.Register("LabelResultFontWeight", typeof(FontWeight), typeof(VerticalDataLabel),new PropertyMetadata(default(FontWeight)));

        /// <summary>
        /// These properties are grouped under "Custom Properties" in a designer's property grid.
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
        /// These three wrappers carry no Category attribute, so a designer lists them outside the
        /// "Custom Properties" group.
        /// </summary>
        public Visibility TextBoxVisibility { get => (Visibility)GetValue(TextBoxVisibilityProperty); set => SetValue(TextBoxVisibilityProperty, value); }
        public Visibility LabelVisibility { get => (Visibility)GetValue(LabelVisibilityProperty); set => SetValue(LabelVisibilityProperty, value); }
        public FontWeight LabelResultFontWeight { get => (FontWeight)GetValue(LabelResultFontWeightProperty); set => SetValue(LabelResultFontWeightProperty, value); }

        #endregion

        /// <summary>
        /// InitializeComponent must run before the unit callbacks touch UnitLabel.
        /// </summary>
        public VerticalDataLabel()
        {
            InitializeComponent();
        }
    }
}
