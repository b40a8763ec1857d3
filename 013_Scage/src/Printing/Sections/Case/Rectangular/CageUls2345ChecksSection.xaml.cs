/*
 * Code-behind for the cage ULS checks print section; its constructor loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using SydeNo.GraphWithTable;

namespace Scage.Printing.Sections.Case.Rectangular;

public partial class CageUlsChecksSection
{
    public CageUlsChecksSection()
    {
        InitializeComponent();
    }
}
