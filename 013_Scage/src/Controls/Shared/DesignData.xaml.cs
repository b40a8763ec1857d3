/*
 * Its constructor only loads the XAML-defined layout; the control has no code-behind logic beyond
 * that.
 */
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for DesignData.xaml
    /// </summary>
    public partial class DesignData : UserControl
    {
        public DesignData()
        {
            InitializeComponent();
        }
    }
}
