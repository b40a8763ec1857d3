#region

using System.Windows.Controls;

#endregion

namespace Scage.Printing.Sections;

/// <summary>
/// Logique d'interaction pour MainPrint.xaml
/// </summary>
public partial class MainPrint : UserControl
{
    #region Constructors

    /// <summary>
    /// Root document with no blocks; sections are added into FlowDoc.
    /// </summary>
    public MainPrint()
    {
        InitializeComponent();
    }

    #endregion
}
