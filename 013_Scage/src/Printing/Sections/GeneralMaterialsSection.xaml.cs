/*
 * Code-behind for a print section control; construction just loads its XAML markup.
 */
#region

using System.Windows.Controls;

#endregion

namespace Scage.Printing.Sections;

public partial class GeneralMaterialsSection : UserControl
{
    #region Constructors

    public GeneralMaterialsSection()
    {
        InitializeComponent();
    }

    #endregion
}
