/*
 * Code-behind for a WPF UserControl whose only member is the default constructor, which loads the
 * element tree declared in the paired XAML.
 */
using System.Windows.Controls;

using UnitsNet;
using ViewModels.ViewModel.Calculator.Circular;

namespace Scage.Printing.Sections.Calculator.Circular
{
    /// <summary>
    /// Logique d'interaction pour CircularDimensionSection.xaml
    /// </summary>
    public partial class CircularDimensionSection : UserControl
    {
        #region ============================================================= Constructors

        #region ------------------------------------------------------------- Default ctor

        public CircularDimensionSection()
        {
            // InitializeComponent must run first in the constructor, because the elements declared
            // in the markup exist only after this call.
            InitializeComponent();
        }

        #endregion ---------------------------------------------------------- Default ctor

        #endregion ========================================================== Constructors
    }
}
