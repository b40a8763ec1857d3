/*
 * Code-behind for a WPF control whose base type comes from the XAML root element; the constructor
 * only loads that markup.
 */
using System.Windows.Controls;
using UnitsNet;
using ViewModels.ViewModel.Calculator.Rectangular;

namespace Scage.Printing.Sections.Calculator.Rectangular
{
    /// <summary>
    /// Logique d'interaction pour RectangularDimensionSection
    /// </summary>
    public partial class RectangularDimensionSection
    {
        public RectangularDimensionSection()
        {
            InitializeComponent();
        }


    }
}
