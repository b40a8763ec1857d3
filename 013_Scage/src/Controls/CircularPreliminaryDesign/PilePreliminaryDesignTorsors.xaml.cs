/*
 * Code-behind for a XAML user control with only a constructor, which loads the content declared in
 * its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign;

/// <summary>
/// Logique d'interaction pour PilePreliminaryDesignTorsors.xaml
/// </summary>
public partial class PilePreliminaryDesignTorsors : UserControl
{
    #region Constructors
    public PilePreliminaryDesignTorsors()
    {
        // Builds the elements declared in the XAML.
        InitializeComponent();
    }
    #endregion
}
