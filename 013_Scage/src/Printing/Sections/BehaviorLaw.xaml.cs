/*
 * Code-behind for a XAML print section that only loads its markup.
 */
#region

using System.Windows.Controls;

#endregion

namespace Scage.Printing.Sections;

public partial class BehaviorLaw : UserControl
{
    #region Constructors

    public BehaviorLaw()
    {
        InitializeComponent();
    }

    #endregion
}
