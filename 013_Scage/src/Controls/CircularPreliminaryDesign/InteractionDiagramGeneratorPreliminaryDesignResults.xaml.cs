/*
 * Code-behind for a XAML user control; everything it displays is built from its markup in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign;

/// <summary>
/// Logique d'interaction pour InteractionDiagramGeneratorPreliminaryDesignResults.xaml
/// </summary>
public partial class InteractionDiagramGeneratorPreliminaryDesignResults : UserControl
{
    #region Constructors
    public InteractionDiagramGeneratorPreliminaryDesignResults()
    {
        // Without this call the named elements in the XAML stay unset and nothing is rendered.
        InitializeComponent();
    }
    #endregion
}
