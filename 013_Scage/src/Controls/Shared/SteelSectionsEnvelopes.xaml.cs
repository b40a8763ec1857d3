/*
 * Code-behind that only loads the control's XAML layout in its constructor and defines no further
 * behaviour.
 */
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for SteelSectionsEnvelopes.xaml
    /// </summary>
    public partial class SteelSectionsEnvelopes : UserControl
    {
        public SteelSectionsEnvelopes()
        {
            InitializeComponent();
        }

    }
}
