/*
 * Code-behind for the envelopes list print section: constructing it loads its XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using Bootstrap;
using CommunityToolkit.Mvvm.ComponentModel;
using SydeNo.Localisation;
using SydeNo.PrintingHelpers.FlowDocTable;

namespace Scage.Printing.Sections.Case;

public partial class EnvelopesListSection
{
    public EnvelopesListSection()
    {
        InitializeComponent();
    }
}
