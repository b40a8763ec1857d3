using System.Windows.Controls;

namespace Scage.Printing.Sections.Case.Circular;

/// <summary>
/// Interaction logic for CircularLongitudinalBarSection.xaml
/// </summary>
public partial class CircularLongitudinalBarSection : UserControl
{
    /// <summary>
    /// Holds a title text block, with further content built by code.
    /// </summary>
    public CircularLongitudinalBarSection()
    {
        InitializeComponent();
    }
}
