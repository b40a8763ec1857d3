/*
 * Code-behind for a printed cage-properties control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Rectangular;

/// <summary>
/// Interaction logic for RectangularCagePropertiesSection.xaml
/// </summary>
public partial class RectangularCagePropertiesSection : UserControl
{
    public RectangularCagePropertiesSection()
    {
        InitializeComponent();
    }
}
