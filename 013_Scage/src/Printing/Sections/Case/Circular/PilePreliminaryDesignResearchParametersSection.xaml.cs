using ScageBusinessLibrary.Options;
using System.Windows.Controls;

using PrintingBase;
using SydeNo.PrintingHelpers.Rendering;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ScageBusinessLibrary.Shared;
using BusinessResources;
using BusinessResources.OutsideUnitsList;

namespace Scage.Printing.Sections.Case.Circular
{
    /// <summary>
    /// Logique d'interaction pour PilePreliminaryDesignResearchParametersSection
    /// </summary>
    public partial class PilePreliminaryDesignResearchParametersSection : UserControl
    {
        /// <summary>
        /// The flow document holds only an empty section, so the content shown comes from whatever
        /// fills DocSection from outside this constructor.
        /// </summary>
        public PilePreliminaryDesignResearchParametersSection()
        {
            InitializeComponent();
        }
    }
}
