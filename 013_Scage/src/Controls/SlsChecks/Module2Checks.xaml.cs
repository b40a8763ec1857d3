/*
 * Its constructor loads the XAML layout through InitializeComponent, and the control adds no logic
 * of its own.
 */
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.SlsChecks
{
    /// <summary>
    /// Interaction logic for Module2Checks.xaml
    /// </summary>
    public partial class Module2Checks : UserControl
    {
        public Module2Checks()
        {
            InitializeComponent();

        }
    }
}
