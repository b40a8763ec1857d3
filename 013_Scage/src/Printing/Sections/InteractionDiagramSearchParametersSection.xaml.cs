/*
 * Code-behind for a printing user control; its constructor only calls InitializeComponent, which
 * loads and connects the declared XAML markup.
 */
#region

using System.Windows.Controls;

#endregion

namespace Scage.Printing.Sections;

/// <summary>
/// Logique d'interaction pour InteractionDiagramSearchParametersSection.xaml
/// </summary>
public partial class InteractionDiagramSearchParametersSection : UserControl
{
    #region Constructors

    public InteractionDiagramSearchParametersSection()
    {
        InitializeComponent();
    }

    #endregion
}
