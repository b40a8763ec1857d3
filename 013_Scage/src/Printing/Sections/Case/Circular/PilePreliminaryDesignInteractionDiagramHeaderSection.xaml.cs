/*
 * Code-behind for a print header control whose constructor only loads its XAML markup, with no
 * further logic.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Circular;

/// <summary>
/// Interaction logic for PilePreliminaryDesignInteractionDiagramHeaderSection.xaml
/// </summary>
public partial class PilePreliminaryDesignInteractionDiagramHeaderSection : UserControl
{
    public PilePreliminaryDesignInteractionDiagramHeaderSection()
    {
        InitializeComponent();
    }
}
