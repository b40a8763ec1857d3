/*
 * Code-behind for a XAML print section; its constructor only loads the markup.
 */
#region

using System.Windows.Controls;

#endregion

namespace Scage.Printing.Sections;

public partial class CrossSectionDetailsSection : UserControl
{
    #region Constructors

    public CrossSectionDetailsSection()
    {
        InitializeComponent();
    }

    #endregion
}
