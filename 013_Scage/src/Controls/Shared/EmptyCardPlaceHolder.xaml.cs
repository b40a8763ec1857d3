/*
 * Its constructor only calls InitializeComponent to load the XAML layout; the control carries no
 * further code-behind logic.
 */
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for EmptyCardPlaceHolder.xaml
    /// </summary>
    public partial class EmptyCardPlaceHolder : UserControl
    {
        public EmptyCardPlaceHolder()
        {
            InitializeComponent();
        }

    }
}
