/*
 * The constructor only loads the XAML-defined layout; this control has no other code-behind logic.
 */
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for StandardAnnex.xaml
    /// </summary>
    public partial class StandardAnnex : UserControl
    {
        public StandardAnnex()
        {
            InitializeComponent();
        }
    }
}
