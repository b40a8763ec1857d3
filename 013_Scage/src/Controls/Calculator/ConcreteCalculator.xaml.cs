using System.Windows.Controls;

namespace Scage.Controls.Calculator;

/// <summary>
/// Logique d'interaction pour ConcreteCalculator.xaml
/// </summary>
public partial class ConcreteCalculator : UserControl
{
    #region Constructors
    /// <summary>
    /// Code-behind only loads the XAML; the calculator is defined in markup.
    /// </summary>
    public ConcreteCalculator()
    {
        InitializeComponent();
    }
    #endregion
}
