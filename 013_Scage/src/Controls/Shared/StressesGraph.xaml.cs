/*
 * Code-behind that only builds the graph's layout from its markup.
 */
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
  public partial class StressesGraph : UserControl
  {
    public StressesGraph()
    {
      this.InitializeComponent();
    }
  }
}
