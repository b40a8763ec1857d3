/*
 * Code-behind that only builds the input's layout from its markup.
 */
using System.Windows.Controls;

namespace Scage.Controls.Shared.SharedCage
{
  public partial class ConcretingColumnsInput : UserControl
  {
    public ConcretingColumnsInput()
    {
      this.InitializeComponent();
    }
  }
}
