using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.UlsChecks
{
    /// <summary>
    /// Summary controle of all ULS checks
    /// </summary>
    public partial class CageUlsChecks : UserControl
    {
        public CageUlsChecks()
        {
            InitializeComponent();
        }
    }
}
