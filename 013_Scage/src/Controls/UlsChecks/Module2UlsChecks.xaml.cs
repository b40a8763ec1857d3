using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.UlsChecks
{
    /// <summary>
    /// Controle de configuration des checks a l'ELU pour un segment donne (M2).
    /// </summary>
    public partial class Module2UlsChecks : UserControl
    {
        public Module2UlsChecks()
        {
            InitializeComponent();
        }
    }
}
