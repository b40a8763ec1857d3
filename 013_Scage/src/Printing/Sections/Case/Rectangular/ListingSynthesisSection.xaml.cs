using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Rectangular;

/// <summary>
/// Interaction logic for ListingSynthesisSection.xaml
/// </summary>
public partial class ListingSynthesisSection : UserControl
{
    /// <summary>
    /// Section content is built by code, since the XAML holds only an empty section.
    /// </summary>
    public ListingSynthesisSection()
    {
        InitializeComponent();
    }
}
