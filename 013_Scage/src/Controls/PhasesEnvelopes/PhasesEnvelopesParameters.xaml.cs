using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
  /// <summary>
  /// Interaction logic for PhasesEnvelopesParameters.xaml
  /// </summary>
  public partial class PhasesEnvelopesParameters : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; this code-behind holds no further logic.
    /// </summary>
    public PhasesEnvelopesParameters()
    {
      this.InitializeComponent();
    }
  }
}
