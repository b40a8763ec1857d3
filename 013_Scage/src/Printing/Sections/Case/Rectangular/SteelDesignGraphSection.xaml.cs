/*
 * Code-behind for a printed steel-design graph section: it loads its XAML and lets the caller fill
 * two text fields with an envelope's number and name.
 */
using System.Windows.Controls;
using ScageBusinessLibrary.Phasage;
using ScageCustomControls;
using SydeNo.GraphWithTable;
using ViewModels;
using ViewModels.ViewModel.Charts;
namespace Scage.Printing.Sections.Case.Rectangular;

/// <summary>
/// Interaction logic for SteelDesignGraphSection.xaml
/// </summary>
public partial class SteelDesignGraphSection : UserControl
{
    

    public SteelDesignGraphSection()
    {
        InitializeComponent();
    }

    public void SetEnvelope(IEnvelope? envelope)
    {
        // A null envelope sets both texts to null through the null-conditional operator rather
        // than throwing.
        EnvelopeNumberText.BoundText = envelope?.Number.ToString();
        EnvelopeNameText.BoundText = envelope?.Name;
    }
}
