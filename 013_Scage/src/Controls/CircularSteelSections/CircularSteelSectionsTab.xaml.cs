/*
 * Code-behind for a XAML user control whose only member here loads the content declared in its
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularSteelSections;

/// <summary>
/// Logique d'interaction pour CircularSteelSectionsTab.xaml
/// </summary>
public partial class CircularSteelSectionsTab : UserControl
{
    #region Constructors
    public CircularSteelSectionsTab()
    {
        // Generated from the XAML; it builds the tab's tree.
        InitializeComponent();
    }
    #endregion
}
