/*
 * Code-behind for a XAML user control that loads its markup and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Documentation;

/// <summary>
/// Logique d'interaction pour ManualViewer.xaml
/// </summary>
public partial class ManualViewer : UserControl
{
    #region Constructors
    public ManualViewer()
    {
        // Builds the XAML-declared content.
        InitializeComponent();
    }

    #endregion

}
