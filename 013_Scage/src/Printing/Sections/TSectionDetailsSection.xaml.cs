/*
 * Code-behind for the T-section details print section: its constructor calls InitializeComponent
 * to build the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using SydeNo.ModelUtils;
using UnitsNet;
using SydeNo.GraphWithTable;
using static Scage.Printing.Sections.TSectionDetailsSection;
using OxyPlot;
using ScageBusinessLibrary.Options;
using OxyPlot.Series;
using UnitsNet.Units;
using SydeNo.Localisation;

namespace Scage.Printing.Sections;

public partial class TSectionDetailsSection
{
    public TSectionDetailsSection()
    {
        InitializeComponent();
    }
}
