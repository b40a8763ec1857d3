using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign;

/// <summary>
/// Logique d'interaction pour PilePreliminaryDesignTab.xaml
/// </summary>
public partial class PilePreliminaryDesignTab : UserControl
{
    #region Constructors
    /// <summary>
    /// Creates an new instance of the <see cref="PilePreliminaryDesignTab"/> class.
    /// </summary>
    public PilePreliminaryDesignTab()
    {
        // Nothing else runs at construction; the pile tab is defined entirely in markup and
        // bindings.
        InitializeComponent();
    }
    #endregion
}
