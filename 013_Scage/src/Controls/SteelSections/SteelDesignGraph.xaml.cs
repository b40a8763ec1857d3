/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content; it holds
 * no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Scage.Controls.SteelSections
{
    /// <summary>
    /// Logique d'interaction pour SteelDesignGraph.xaml
    /// </summary>
    public partial class SteelDesignGraph : UserControl
    {
        public SteelDesignGraph()
        {
            InitializeComponent();
        }
    }
}
