/*
 * Code-behind for a tab control; its constructor only loads the XAML-defined content, and it adds
 * no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.SteelSections
{
    /// <summary>
    /// Logique d'interaction pour SteelSectionsTab.xaml
    /// </summary>
    public partial class SteelSectionsTab : UserControl
    {
        public SteelSectionsTab()
        {
            InitializeComponent();
        }
    }
}
