/*
 * Code-behind for a splash screen control that only loads its markup.
 */
using System.Windows.Controls;

namespace Scage.Utils
{
    public partial class SplashScreen : UserControl
    {
        public SplashScreen()
        {
            InitializeComponent();           
        }
    }
}
