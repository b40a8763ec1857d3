/*
 * Code-behind for a XAML user control that only loads its markup; it adds no fields, properties or
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularPreliminaryDesign;

/// <summary>
/// Logique d'interaction pour PilePreliminaryDesignResearchParameters.xaml
/// </summary>
public partial class PilePreliminaryDesignResearchParameters : UserControl
{
    #region Constructors
    public PilePreliminaryDesignResearchParameters()
    {
        // Instantiates the XAML-declared visual tree for this control.
        InitializeComponent();
    }
    #endregion
}
