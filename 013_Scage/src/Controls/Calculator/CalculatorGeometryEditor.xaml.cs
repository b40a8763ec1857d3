/*
 * Code-behind for a XAML user control that builds its markup content and exposes a single bindable
 * flag, IsCollapsable, which the markup or a parent can set, bind or style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Calculator;

/// <summary>
/// Logique d'interaction pour CalculatorGeometryEditor.xaml
/// </summary>
public partial class CalculatorGeometryEditor : UserControl
{
    #region Dependency properties
    /// <summary>
    /// Registered as a dependency property so it can be a binding target. It is false unless
    /// something sets it.
    /// </summary>
    public static readonly DependencyProperty IsCollapsableProperty = DependencyProperty.Register(
        nameof(IsCollapsable),
        typeof(Boolean),
        typeof(CalculatorGeometryEditor),
        new PropertyMetadata(false));
    #endregion

    #region Accessors
    /// <summary>
    /// Bindings and XAML go through GetValue and SetValue directly, so this wrapper should stay
    /// free of extra logic.
    /// </summary>
    public Boolean IsCollapsable
    {
        get => (Boolean)this.GetValue(IsCollapsableProperty);
        set => this.SetValue(IsCollapsableProperty, value);
    }
    #endregion

    #region Constructors
    public CalculatorGeometryEditor()
    {
        this.InitializeComponent();
    }
    #endregion
}
