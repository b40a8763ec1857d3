using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Circular;

/// <summary>
/// Interaction logic for CircularCagePropertiesSection.xaml
/// </summary>
public partial class CircularCagePropertiesSection : UserControl
{
    /// <summary>
    /// Section content is built by code, since the XAML holds only an empty section.
    /// </summary>
    public CircularCagePropertiesSection()
    {
        InitializeComponent();
    }
}
