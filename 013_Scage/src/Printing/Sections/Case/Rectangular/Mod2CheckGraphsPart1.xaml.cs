/*
 * Code-behind for a printed check-graph control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;
using ScageBusinessLibrary.Phasage;

namespace Scage.Printing.Sections.Case.Rectangular;

/// <summary>
/// Interaction logic for Mod2CheckGraphsPart1.xaml
/// </summary>
public partial class Mod2CheckGraphsPart1 : UserControl
{
    public Mod2CheckGraphsPart1()
    {
        InitializeComponent();
    }
}
