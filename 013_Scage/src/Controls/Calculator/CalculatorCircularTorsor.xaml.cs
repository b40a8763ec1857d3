/*
 * Code-behind for a XAML user control; its constructor builds the markup-defined content and holds
 * no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Calculator;

/// <summary>
/// Interaction logic for CalculatorCircularTorsor.xaml
/// </summary>
public partial class CalculatorCircularTorsor : UserControl
{
    #region Constructors
    public CalculatorCircularTorsor()
    {
        // Builds the visual tree declared in the XAML; without this call the control would show
        // nothing.
        InitializeComponent();
    }
    #endregion
}
