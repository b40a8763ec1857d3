/*
 * Code-behind for a XAML user control; it carries no state, and the constructor builds the content
 * from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.CircularSteelSections;

/// <summary>
/// Logique d'interaction pour CircularSteelSectionsResults.xaml
/// </summary>
public partial class CircularSteelSectionsResults : UserControl
{
    #region Constructors
    public CircularSteelSectionsResults()
    {
        // Must run before any named element is used.
        InitializeComponent();
    }
    #endregion
}
