using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign;

/// <summary>
/// Logique d'interaction pour InteractionDiagramGeneratorPreliminaryDesignTab.xaml
/// </summary>
public partial class InteractionDiagramGeneratorPreliminaryDesignTab : UserControl
{
    #region Constructors
    /// <summary>
    /// Creates an new instance of the <see cref="InteractionDiagramGeneratorPreliminaryDesignTab"/> class.
    /// </summary>
    public InteractionDiagramGeneratorPreliminaryDesignTab()
    {
        // Nothing else runs at construction, so all tab layout and behaviour live in the XAML and
        // the data context.
        InitializeComponent();
    }
    #endregion
}
