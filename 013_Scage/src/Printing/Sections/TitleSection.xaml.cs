/*
 * Code-behind for the title print section; its constructor loads the XAML-defined content.
 */
namespace Scage.Printing.Sections;

public partial class TitleSection
{
    public TitleSection()
    {
        InitializeComponent();
    }
}
