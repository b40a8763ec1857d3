using System.Windows.Controls;
using SydeNo.PrintingHelpers.Rendering;
using UnitsNet;
using BusinessResources.OutsideUnitsList;
using ViewModels.ViewModel.Calculator.Rectangular;
using BusinessResources;

namespace Scage.Printing.Sections.Calculator
{
    /// <summary>
    /// Logique d'interaction pour TSectionDimensionSection
    /// </summary>
    public partial class TSectionDimensionSection
    {
        /// <summary>
        /// The section in the markup starts empty; this constructor only loads that markup and adds
        /// nothing to it.
        /// </summary>
        public TSectionDimensionSection()
        {
            InitializeComponent();
        }
    }
}
