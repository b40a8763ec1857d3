/*
 * Code-behind for the phase design graph print section: the constructor loads the XAML layout, and
 * SetEnvelope then writes an envelope's number and name into two bound text elements.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using ScageBusinessLibrary.Phasage;
using SydeNo.GraphWithTable;

namespace Scage.Printing.Sections.Case;

public partial class PhaseDesignGraphSection
{
    public PhaseDesignGraphSection()
    {
        InitializeComponent();
    }

    public void SetEnvelope( IEnvelope envelope)
    {
        // Through the null-conditional operators, a null envelope sets both texts to null instead
        // of throwing.
        EnvelopeNumberText.BoundText = envelope?.Number.ToString();
        EnvelopeNameText.BoundText = envelope?.Name;
    }
}
