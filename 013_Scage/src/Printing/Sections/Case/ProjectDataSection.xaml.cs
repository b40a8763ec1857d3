/*
 * Code-behind for the project data print section: the constructor runs InitializeComponent, which
 * builds the XAML layout and assigns any named elements, so it must come first.
 */
using System.Windows;
using System.Windows.Controls;
using SydeNo.ModelUtils;
using SydeNo.PrintingHelpers.FlowDocTable;
using SydeNo.Localisation;
using UnitsNet;
using UnitsNet.Units;
using static Scage.Printing.Sections.Renderer;

namespace Scage.Printing.Sections.Case;
/// <summary>
/// Logique d'interaction pour ProjectDataSection.xaml
/// </summary>
public partial class ProjectDataSection
{
    public ProjectDataSection()
    {
        InitializeComponent();
    }
}
