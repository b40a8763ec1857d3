/*
 * Code-behind for a WPF UserControl; the constructor only calls InitializeComponent to build the
 * content declared in the paired XAML.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Logique d'interaction pour CircularCalculatorShearResultSection
    /// </summary>
    public partial class CircularCalculatorShearResultSection : UserControl
    {
        public CircularCalculatorShearResultSection()
        {
            InitializeComponent();
        }
    }
}
