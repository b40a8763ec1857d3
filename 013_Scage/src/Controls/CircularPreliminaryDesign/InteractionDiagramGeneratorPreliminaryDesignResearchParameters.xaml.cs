/*
 * Code-behind for a XAML user control with no behaviour of its own; the constructor only loads the
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign;

/// <summary>
/// Logique d'interaction pour InteractionDiagramGeneratorPreliminaryDesignResearchParameters.xaml
/// </summary>
public partial class InteractionDiagramGeneratorPreliminaryDesignResearchParameters : UserControl
{
    #region Constructors
    public InteractionDiagramGeneratorPreliminaryDesignResearchParameters()
    {
        // Creates the elements and bindings declared in the XAML; they do not exist until this
        // call.
        InitializeComponent();
    }
    #endregion
}
