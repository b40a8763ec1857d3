/*
 * Code-behind for a printed check-graph section that loads its XAML and can show or hide its
 * crack-opening columns, chart and min/max panels as one group.
 */
using System.Windows;
using System.Windows.Controls;
using ScageBusinessLibrary.Phasage;

namespace Scage.Printing.Sections.Case.Rectangular;

/// <summary>
/// Interaction logic for Mod2CheckGraphsPart2.xaml
/// </summary>
public partial class Mod2CheckGraphsPart2 : UserControl
{
    public Mod2CheckGraphsPart2()
    {
        InitializeComponent();
    }

    public void SetCrackOpeningVisible(bool visible)
    {
        // Collapsed rather than Hidden, so the hidden chart and panels free their layout space;
        // the two columns take the bool directly.
        Visibility visibility = visible ? Visibility.Visible : Visibility.Collapsed;

        CrackOpeningColumn.Visible = visible;
        CrackOpeningValuesColumn.Visible = visible;
        Chart2.Visibility = visibility;
        CrackOpeningMinPanel.Visibility = visibility;
        CrackOpeningMaxPanel.Visibility = visibility;
    }
}
