/*
 * Code-behind for a WPF UserControl: the constructor only calls InitializeComponent, so its layout
 * comes entirely from the paired XAML markup.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Logique d'interaction pour CircularCalculatorBendingResultSection
    /// </summary>
    public partial class CircularCalculatorBendingResultSection : UserControl
    {
        public CircularCalculatorBendingResultSection()
        {
            InitializeComponent();
        }
    }
}
