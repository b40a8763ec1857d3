/*
 * Code-behind for a WPF UserControl that adds no behavior; its constructor loads the paired XAML
 * through InitializeComponent, and everything it displays is defined in that markup.
 */
using ScageBusinessLibrary.Options;
using System.Windows.Controls;

using ViewModels.ViewModel.Calculator.Circular;
using ScageBusinessLibrary.Shared;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Logique d'interaction pour CircularCalculatorLineParameterSection
    /// </summary>
    public partial class CircularCalculatorLineParameterSection : UserControl
    {
        public CircularCalculatorLineParameterSection()
        {
            InitializeComponent();
        }
    }
}
