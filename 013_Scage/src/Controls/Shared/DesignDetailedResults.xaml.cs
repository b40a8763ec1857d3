/*
 * Code-behind whose only work is loading the control's XAML layout in the constructor; no other
 * logic lives here.
 */
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for DesignDetailedResults.xaml
    /// </summary>
    public partial class DesignDetailedResults : UserControl
    {
        public DesignDetailedResults()
        {
            InitializeComponent();
        }
    }
}
