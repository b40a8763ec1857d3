/*
 * Code-behind for a user control whose state is held entirely in dependency properties meant for
 * binding from its XAML. Its only logic sits in two change callbacks. When UnitSystem or
 * DataFormat changes, the element named UnitLabel gets its text from DataFormatToStringConverter
 * using both current values, so either change yields the text for the matching pair. Text and
 * DataTextAlignment bind two-way by default.
 */
using CommunityToolkit.Mvvm.Input;
using Providers.DataFormater;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SydeNo.ModelUtils;
using ViewModels.Shared;

namespace ScageCustomControls
{
    /// <summary>
    /// Interação lógica para DataLabel.xaml
    /// </summary>
    public partial class DataLabel : UserControl
    {
      
        /// <summary>
        /// Baseline and subscript text start as empty strings, not null.
        /// </summary>
        public static readonly DependencyProperty DataBaseLineTextProperty = DependencyProperty.Register(nameof(DataBaseLineText), typeof(String), typeof(DataLabel), new PropertyMetadata(""));
        public static readonly DependencyProperty DataSubscriptTextProperty = DependencyProperty.Register(nameof(DataSubscriptText), typeof(String), typeof(DataLabel), new PropertyMetadata(""));
        /// <summary>
        /// Registered under the literal name "Unit" with no CLR wrapper in this class, so code
        /// reaches it through GetValue, SetValue or a binding.
        /// </summary>
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(String), typeof(DataLabel), new PropertyMetadata(""));

        /// <summary>
        /// Because it binds two-way by default, a binding on Text pushes edits back to its source
        /// without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
                       DependencyProperty.Register(nameof(Text), typeof(String), typeof(DataLabel), new FrameworkPropertyMetadata("") { BindsTwoWayByDefault = true });

        /// <summary>
        /// Defaults to right-aligned text and also binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty DataTextAlignmentProperty =
                                    DependencyProperty.Register(nameof(DataTextAlignment), typeof(TextAlignment), typeof(DataLabel), new FrameworkPropertyMetadata(TextAlignment.Right) { BindsTwoWayByDefault = true });

        /// <summary>
        /// The undo and redo commands are registered without metadata, so they stay null until set
        /// or bound.
        /// </summary>
        public static readonly DependencyProperty HandleUndoProperty =
              DependencyProperty.Register(nameof(HandleUndo), typeof(RelayCommand), typeof(DataLabel));
        public static readonly DependencyProperty HandleRedoProperty =
                      DependencyProperty.Register(nameof(HandleRedo), typeof(RelayCommand), typeof(DataLabel));

        /// <summary>
        /// This callback and the DataFormat one both rebuild UnitLabel.Text from the pair
        /// (DataFormat, UnitSystem). They run only when a value actually changes, so while both
        /// keep their enum defaults this code never sets the unit text. UnitLabel exists once
        /// InitializeComponent has run in the constructor.
        /// </summary>
        public static readonly DependencyProperty UnitSystemProperty =
                                    DependencyProperty.Register(nameof(UnitSystem), typeof(EnumUnitSystem), typeof(DataLabel), new PropertyMetadata((DependencyObject dpo, DependencyPropertyChangedEventArgs dpce) => { ((DataLabel)dpo).UnitLabel.Text = DataFormatToStringConverter.Convert(((DataLabel)dpo).DataFormat, ((DataLabel)dpo).UnitSystem); }));
        /// <summary>
        /// Uses the same rebuild as UnitSystem. For example, setting DataFormat and then UnitSystem
        /// leaves the text for the final pair.
        /// </summary>
        public static readonly DependencyProperty DataFormatProperty =
              DependencyProperty.Register(nameof(DataFormat), typeof(EnumDataFormat), typeof(DataLabel), new PropertyMetadata((DependencyObject dpo, DependencyPropertyChangedEventArgs dpce) => { ((DataLabel)dpo).UnitLabel.Text = DataFormatToStringConverter.Convert(((DataLabel)dpo).DataFormat, ((DataLabel)dpo).UnitSystem); }));

        /// <summary>
        /// Each of the three widths defaults to one star, so if none is set all three are equal
        /// star shares.
        /// </summary>
        public static readonly DependencyProperty WidthLabelProperty =
              DependencyProperty.Register(nameof(WidthLabel), typeof(GridLength), typeof(DataLabel), new PropertyMetadata(new GridLength(1.0, GridUnitType.Star)));
        public static readonly DependencyProperty WidthTextProperty =
                                     DependencyProperty.Register(nameof(WidthText), typeof(GridLength), typeof(DataLabel), new PropertyMetadata(new GridLength(1.0, GridUnitType.Star)));
        public static readonly DependencyProperty WidthUnitProperty =
                                     DependencyProperty.Register(nameof(WidthUnit), typeof(GridLength), typeof(DataLabel), new PropertyMetadata(new GridLength(1.0, GridUnitType.Star)));

        /// <summary>
        /// Category groups these properties under one heading in a designer property grid.
        /// </summary>
        [Category("Custom Properties")]
        public RelayCommand HandleUndo
        {
            get => (RelayCommand)GetValue(HandleUndoProperty);
            set => SetValue(HandleUndoProperty, value);
        }
        [Category("Custom Properties")]
        public RelayCommand HandleRedo
        {
            get => (RelayCommand)GetValue(HandleRedoProperty);
            set => SetValue(HandleRedoProperty, value);
        }

        [Category("Custom Properties")]
        public String DataBaseLineText
        {
            get => (String)GetValue(DataBaseLineTextProperty);
            set => SetValue(DataBaseLineTextProperty, value);
        }
        [Category("Custom Properties")]
        public String DataSubscriptText
        {
            get => (String)GetValue(DataSubscriptTextProperty);
            set => SetValue(DataSubscriptTextProperty, value);
        }

        [Category("Custom Properties")]
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        [Category("Custom Properties")]
        public TextAlignment DataTextAlignment
        {
            get => (TextAlignment)GetValue(DataTextAlignmentProperty);
            set => SetValue(DataTextAlignmentProperty, value);
        }

        /// <summary>
        /// No default is given, so UnitSystem starts at the enum's zero value.
        /// </summary>
        [Category("Custom Properties")]
        public EnumUnitSystem UnitSystem
        {
            get => (EnumUnitSystem)GetValue(UnitSystemProperty);
            set => SetValue(UnitSystemProperty, value);
        }

        /// <summary>
        /// Like UnitSystem, DataFormat starts at its enum's zero value.
        /// </summary>
        [Category("Custom Properties")]
        public EnumDataFormat DataFormat
        {
            get => (EnumDataFormat)GetValue(DataFormatProperty);
            set => SetValue(DataFormatProperty, value);
        }

        [Category("Custom Properties")]
        public GridLength WidthLabel
        {
            get => (GridLength)GetValue(WidthLabelProperty);
            set => SetValue(WidthLabelProperty, value);
        }
        [Category("Custom Properties")]
        public GridLength WidthText
        {
            get => (GridLength)GetValue(WidthTextProperty);
            set => SetValue(WidthTextProperty, value);
        }
        [Category("Custom Properties")]
        public GridLength WidthUnit
        {
            get => (GridLength)GetValue(WidthUnitProperty);
            set => SetValue(WidthUnitProperty, value);
        }
        /// <summary>
        /// InitializeComponent builds the XAML tree, including UnitLabel, which the UnitSystem and
        /// DataFormat callbacks write to.
        /// </summary>
        public DataLabel()
        {
            InitializeComponent();
        }
    }
}
