/*
 * Code-behind for a printed phase-design graph section: it loads its XAML and lets the caller fill
 * two text fields with an envelope's number and name.
 */
using System.Windows.Controls;
using ScageBusinessLibrary.Phasage;
using ScageCustomControls;
using SydeNo.GraphWithTable;
using ViewModels.ViewModel.Charts;

namespace Scage.Printing.Sections.Case.Circular;

/// <summary>
/// Interaction logic for CircularPhaseDesignGraphSection.xaml
/// </summary>
public partial class CircularPhaseDesignGraphSection : UserControl
{
    public CircularPhaseDesignGraphSection()
    {
        InitializeComponent();
    }

    public void SetEnvelope(IEnvelope? envelope)
    {
        // Passing a null envelope sets both texts to null through the null-conditional operator,
        // with no exception.
        EnvelopeNumberText.BoundText = envelope?.Number.ToString();

        EnvelopeNameText.BoundText = envelope?.Name;
    }
}
