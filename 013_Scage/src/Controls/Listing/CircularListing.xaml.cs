/*
 * Code-behind that only builds the control's layout from its markup.
 */
using System.Windows.Controls;

namespace Scage.Controls.Listing
{
  public partial class CircularListing : UserControl
  {
    public CircularListing()
    {
      this.InitializeComponent();
    }
  }
}
