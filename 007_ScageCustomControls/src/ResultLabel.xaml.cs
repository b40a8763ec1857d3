using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using SydeNo.ModelUtils;
using Providers.DataFormater;
using ViewModels.Shared;

namespace ScageCustomControls
{
    /// <summary>
    /// Lógica de interacción para ResultLabel.xaml
    /// </summary>
    public partial class ResultLabel : UserControl
    {
        /// <summary>
        /// Read-only display of a quantity: baseline text with subscript, the value in Text, and
        /// unit text recomputed from DataFormat and UnitSystem whenever either changes.
        /// </summary>
        public ResultLabel()
        {
            // Creates UnitLabel, the element the UnitSystem and DataFormat callbacks write to, so
            // this must run before those callbacks can use it.
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to an empty string rather than null, so readers get text even when nothing is
        /// set.
        /// </summary>
        public static readonly DependencyProperty DataBaseLineTextProperty = DependencyProperty.Register(
            "DataBaseLineText",
            typeof(string),
            typeof(ResultLabel),
            new PropertyMetadata(""));

        /// <summary>
        /// Sets or return the text to show in label (text in top-left position).
        /// </summary>
        /// <remarks>This property matches DependencyProperty.DataBaseLineText dependency property.</remarks>
        [Category("Custom Properties")]
        public string DataBaseLineText
        {
            get
            {
                return (string)this.GetValue(DataBaseLineTextProperty);
            }
            set
            {
                this.SetValue(DataBaseLineTextProperty, value);
            }
        }

        public static readonly DependencyProperty DataSubscriptTextProperty = DependencyProperty.Register(
            "DataSubscriptText",
            typeof(string),
            typeof(ResultLabel),
            new PropertyMetadata(""));

        /// <summary>
        /// Sets or return the subscript text to show in label.
        /// </summary>
        /// <remarks>This property matches DependencyProperty.DataSubscriptText dependency property.</remarks>
        [Category("Custom Properties")]
        public string DataSubscriptText
        {
            get
            {
                return (string)this.GetValue(DataSubscriptTextProperty);
            }
            set
            {
                this.SetValue(DataSubscriptTextProperty, value);
            }
        }

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit", typeof(string), typeof(ResultLabel), new PropertyMetadata(""));

        /// <summary>
        /// Two-way by default: a binding written without a Mode pushes changes back to its source,
        /// so that source property must be writable.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ResultLabel),
                new FrameworkPropertyMetadata(""){BindsTwoWayByDefault=true });

        /// <summary>
        /// Sets or returns the text of the label
        /// </summary>
        [Category("Custom Properties")]
        public string Text
        {
            get
            {
                return (string)this.GetValue(TextProperty);
            }
            set
            {
                this.SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// No default is given, so the enum's zero value is the default. The callback runs only on
        /// a real change, so while UnitSystem and DataFormat both keep their defaults the unit text
        /// is never computed here.
        /// </summary>
        public static readonly DependencyProperty UnitSystemProperty = DependencyProperty.Register(
            "UnitSystem",
            typeof(EnumUnitSystem),
            typeof(ResultLabel),
            new PropertyMetadata(new PropertyChangedCallback((dpo, dpce) =>
            {
                ResultLabel control = (ResultLabel)dpo;
                // Reads both properties, not just the changed one, so the result is the same
                // whichever of the two is set last.
                control.UnitLabel.Text = DataFormatToStringConverter.Convert(control.DataFormat, control.UnitSystem);
                return;
            })));

        /// <summary>
        /// Sets or return the current system of measurement of data showed in label (UnitSI or UnitSE).
        /// </summary>
        /// <remarks>This property matches DependencyProperty.UnitSystemProperty dependency property, and must be bound to UserScageSettingsViewModel.DefaultUnitSystemProperty</remarks>
        [Category("Custom Properties")]
        public EnumUnitSystem UnitSystem
        {
            get
            {
                return (EnumUnitSystem)this.GetValue(UnitSystemProperty);
            }
            set
            {
                this.SetValue(UnitSystemProperty, value);
            }
        }

        public static readonly DependencyProperty DataFormatProperty = DependencyProperty.Register(
            "DataFormat",
            typeof(EnumDataFormat),
            typeof(ResultLabel),
            new PropertyMetadata(new PropertyChangedCallback((dpo, dpce) =>
            {
                ResultLabel control = (ResultLabel)dpo;
                // Must stay identical to the UnitSystem callback, or the unit text would depend on
                // which property changed last.
                control.UnitLabel.Text = DataFormatToStringConverter.Convert(control.DataFormat, control.UnitSystem);
                return;
            })));

        /// <summary>
        /// Sets or return the data format of the data showed in label.
        /// </summary>
        /// <remarks>This property matches DependencyProperty.DataFormatProperty dependency property</remarks>
        [Category("Custom Properties")]
        public EnumDataFormat DataFormat
        {
            get
            {
                return (EnumDataFormat)this.GetValue(DataFormatProperty);
            }
            set
            {
                this.SetValue(DataFormatProperty, value);
            }
        }

        /// 
        /// Gets or sets the width of the grid column containing the main text part of the label
        /// 
        public static readonly DependencyProperty WidthLabelProperty =
           DependencyProperty.Register("WidthLabel", typeof(GridLength), typeof(ResultLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        //
        // Resumen:
        //     Gets or sets the width of the grid column containing the main text part of the
        //     label
        //
        // Retorna:
        //     A value that represents the width of the grid column containing the main text
        //     part of the label
        [Category("Custom Properties")]
        public GridLength WidthLabel
        {
            // The three widths each default to one star. If the grid has only these three star
            // columns, a 300 px row gives each 100 px, and setting this alone to 2* gives the
            // label column 150 px.
            get { return (GridLength)GetValue(WidthLabelProperty); }
            set { SetValue(WidthLabelProperty, value); }
        }

        /// 
        /// Gets or sets the width of the grid column containing the value of the quantity of the label
        /// 
        public static readonly DependencyProperty WidthTextProperty =
           DependencyProperty.Register("WidthText", typeof(GridLength), typeof(ResultLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        //
        // Resumen:
        //     Gets or sets the width of the grid column containing the value of the quantity of the
        //     label
        //
        // Retorna:
        //     A value that represents the width of the grid column containing the value of the
        //     quantity of the label
        [Category("Custom Properties")]
        public GridLength WidthText
        {
            get { return (GridLength)GetValue(WidthTextProperty); }
            set { SetValue(WidthTextProperty, value); }
        }

        /// 
        /// Gets or sets the width of the grid column containing the unit part of the label
        /// 
        public static readonly DependencyProperty WidthUnitProperty =
           DependencyProperty.Register("WidthUnit", typeof(GridLength), typeof(ResultLabel), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        //
        // Resumen:
        //     Gets or sets the width of the grid column containing the unit part of the label
        //
        // Retorna:
        //     A value that represents the width of the grid column containing the unit part of
        //     the label
        [Category("Custom Properties")]
        public GridLength WidthUnit
        {
            get { return (GridLength)GetValue(WidthUnitProperty); }
            set { SetValue(WidthUnitProperty, value); }
        }
    }
}
