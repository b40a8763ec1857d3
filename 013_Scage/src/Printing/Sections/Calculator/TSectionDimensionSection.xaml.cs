/*
 * Code-behind for a WPF control whose base type is taken from its XAML root; the constructor only
 * loads that markup.
 */
using System.Windows.Controls;
using UnitsNet;
using ViewModels.ViewModel.Calculator.Rectangular;

namespace Scage.Printing.Sections.Calculator
{
    /// <summary>
    /// Logique d'interaction pour TSectionDimensionSection
    /// </summary>
    public partial class TSectionDimensionSection
    {
        public TSectionDimensionSection()
        {
            InitializeComponent();
        }
    }
}
