/*
 * Code-behind that only builds the graph's layout from its markup.
 */
using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
  public partial class LoadsGraph : UserControl
  {
    public LoadsGraph()
    {
      this.InitializeComponent();
    }
  }
}
