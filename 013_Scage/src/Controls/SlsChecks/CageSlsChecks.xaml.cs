using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.SlsChecks
{
    /// <summary>
    /// Interaction logic for CageSlsChecks.xaml
    /// </summary>
    public partial class CageSlsChecks : UserControl
    {
        public CageSlsChecks()
        {
            InitializeComponent();
        }
    }
}
