/*
 * Code-behind that only loads the control's XAML layout and holds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using SydeNo.ViewModels;

namespace Scage.Controls.Shared
{
    public partial class CalculatorResults : UserControl
    {
        public CalculatorResults()
        {
            InitializeComponent();
        }
    }
}
