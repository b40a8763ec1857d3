/*
 * Code-behind for a WPF UserControl with no logic of its own; the constructor just loads the
 * paired XAML markup through InitializeComponent.
 */
using System.Windows.Controls;
using ViewModels.ViewModel.Calculator.Circular;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Logique d'interaction pour CircularCalculatorCrackOpeningResultSection
    /// </summary>
    public partial class CircularCalculatorCrackOpeningResultSection : UserControl
    {
        public CircularCalculatorCrackOpeningResultSection()
        {
            InitializeComponent();
        }
    }
}
