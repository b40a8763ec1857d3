/*
 * Code-behind for a printed results-graph control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;
using ScageBusinessLibrary.Phasage;

namespace Scage.Printing.Sections.Case.Rectangular;

/// <summary>
/// Interaction logic for Module2GraphResults.xaml
/// </summary>
public partial class Module2GraphResults : UserControl
{
    public Module2GraphResults()
    {
        InitializeComponent();
    }
}
