using System.Windows;
using System.Windows.Controls;
using SydeNo.Units;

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
