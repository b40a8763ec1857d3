/*
 * Code-behind with no behaviour of its own: the constructor only loads the control's XAML layout
 * through InitializeComponent.
 */
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for CircularLongitudinalBarPositions.xaml
    /// </summary>
    public partial class CircularLongitudinalBarPositions : UserControl
    {
        public CircularLongitudinalBarPositions()
        {
            InitializeComponent();
        }
    }
}
