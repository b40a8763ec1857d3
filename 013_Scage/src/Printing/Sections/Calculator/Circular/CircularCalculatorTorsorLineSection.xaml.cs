/*
 * Code-behind for a WPF UserControl carrying no logic: the constructor calls InitializeComponent,
 * which builds the element tree declared in the matching XAML file.
 */
using ScageBusinessLibrary.Options;
using System.Windows.Controls;

using ViewModels.ViewModel.Calculator.Circular;
using ScageBusinessLibrary.Shared;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Logique d'interaction pour CircularCalculatorTorsorLineSection
    /// </summary>
    public partial class CircularCalculatorTorsorLineSection : UserControl
    {
        public CircularCalculatorTorsorLineSection()
        {
            InitializeComponent();
        }
    }
}
