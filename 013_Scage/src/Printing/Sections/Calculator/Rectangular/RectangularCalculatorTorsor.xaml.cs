/*
 * Code-behind for a WPF UserControl with no logic of its own: the constructor runs
 * InitializeComponent so that the content declared in the paired XAML is built.
 */
using ScageBusinessLibrary.Options;
using System.Windows.Controls;

using ViewModels.ViewModel.Calculator.Circular;
using ScageBusinessLibrary.Shared;
using ViewModels.ViewModel.Calculator.Rectangular;

namespace Scage.Printing.Sections.Calculator.Rectangular
{
    /// <summary>
    /// Logique d'interaction pour RectangularCalculatorTorsor
    /// </summary>
    public partial class RectangularCalculatorTorsor : UserControl
    {
        public RectangularCalculatorTorsor()
        {
            InitializeComponent();
        }
    }
}
