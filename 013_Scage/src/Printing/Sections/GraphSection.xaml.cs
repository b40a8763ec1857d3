#region

using System.Windows.Controls;

#endregion

namespace Scage.Printing.Sections;

/// <summary>
/// Logique d'interaction pour GraphSection.xaml
/// </summary>
public partial class GraphSection : UserControl
{
    #region Constructors

    /// <summary>
    /// One chart under a title and a subtitle.
    /// </summary>
    public GraphSection()
    {
        InitializeComponent();
    }

    #endregion
}
