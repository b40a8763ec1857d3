/*
 * Code-behind for a XAML user control that adds nothing beyond loading its markup-declared
 * content.
 */
using System.Windows;
using System.Windows.Controls;


namespace Scage.Controls.CircularSteelSections;

/// <summary>
/// Logique d'interaction pour CircularCageEditor.xaml
/// </summary>
public partial class CircularCageEditor : UserControl
{
    #region Constructors
    public CircularCageEditor()
    {
        // Creates the XAML-defined visual tree.
        InitializeComponent();
    }
    #endregion
}
