/*
 * Code-behind for a XAML user control whose constructor builds the markup-defined content and
 * nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign;

/// <summary>
/// Logique d'interaction pour PilePreliminaryDesignResults.xaml
/// </summary>
public partial class PilePreliminaryDesignResults : UserControl
{
    #region Constructors
    public PilePreliminaryDesignResults()
    {
        // Loads the XAML; the control renders empty without it.
        InitializeComponent();
    }
    #endregion
}
