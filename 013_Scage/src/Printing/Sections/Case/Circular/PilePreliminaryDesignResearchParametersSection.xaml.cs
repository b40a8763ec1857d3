/*
 * Code-behind for a WPF UserControl that holds no logic; its constructor calls
 * InitializeComponent, so everything it shows is declared in the paired XAML markup.
 */
using ScageBusinessLibrary.Options;
using System.Windows.Controls;

using ViewModels.ViewModel.CircularPreliminaryDesign;
using ScageBusinessLibrary.Shared;

namespace Scage.Printing.Sections.Case.Circular
{
    /// <summary>
    /// Logique d'interaction pour PilePreliminaryDesignResearchParametersSection
    /// </summary>
    public partial class PilePreliminaryDesignResearchParametersSection : UserControl
    {
        public PilePreliminaryDesignResearchParametersSection()
        {
            InitializeComponent();
        }
    }
}
