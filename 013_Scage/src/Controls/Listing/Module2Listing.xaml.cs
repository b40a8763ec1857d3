/*
 * Code-behind that only builds the control's layout from its markup.
 */
using System.Windows.Controls;
using System.Windows;

namespace Scage.Controls.Listing
{
  public partial class Module2Listing : UserControl
  {
    public Module2Listing()
    {
      this.InitializeComponent();
    }
  }
}
