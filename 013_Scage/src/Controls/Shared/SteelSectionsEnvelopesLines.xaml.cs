/*
 * Code-behind that only builds the control's layout from its markup.
 */
using System.Windows.Controls;

namespace Scage.Controls.Shared
{
  public partial class SteelSectionsEnvelopesLines : UserControl
  {
    public SteelSectionsEnvelopesLines()
    {
      this.InitializeComponent();
    }
  }
}
