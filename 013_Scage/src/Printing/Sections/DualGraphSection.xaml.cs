/*
 * Code-behind whose constructor only calls InitializeComponent, which loads the user control's
 * XAML markup.
 */
#region

using System.Windows.Controls;

#endregion

namespace Scage.Printing.Sections;

/// <summary>
/// Logique d'interaction pour DualGraphSection.xaml
/// </summary>
public partial class DualGraphSection : UserControl
{
    #region Constructors

    public DualGraphSection()
    {
        InitializeComponent();
    }

    #endregion
}
