/*
 * Code-behind for the section drawing print element; construction loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Printing.Sections;

public partial class SectionDrawing
{
    public SectionDrawing()
    {
        InitializeComponent();
    }
}
