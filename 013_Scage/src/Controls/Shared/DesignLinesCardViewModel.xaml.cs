/*
 * Despite its name this is a user control; its constructor only loads the XAML layout and nothing
 * else runs here.
 */
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
    /// <summary>
    /// Interaction logic for DesignLinesCardViewModel.xaml
    /// </summary>
    public partial class DesignLinesCardViewModel : UserControl
    {
        public DesignLinesCardViewModel()
        {
            InitializeComponent();
        }

    }
}
