/*
 * Code-behind for a WPF UserControl; the constructor only calls InitializeComponent, building the
 * content declared in the matching XAML.
 */
using System.Windows.Controls;
using ViewModels.ViewModel.Calculator.Circular;


namespace Scage.Printing.Sections.Case.Circular
{
    /// <summary>
    /// Logique d'interaction pour UlsShearForceVerificationSection
    /// </summary>
    public partial class UlsShearForceVerificationSection : UserControl
    {
        public UlsShearForceVerificationSection()
        {
            InitializeComponent();
        }
    }
}
