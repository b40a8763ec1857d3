using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
  /// <summary>
  /// Interaction logic for PhasesEnvelopesTab.xaml
  /// </summary>
  public partial class PhasesEnvelopesTab : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; this code-behind holds no further logic.
    /// </summary>
    public PhasesEnvelopesTab()
    {
      this.InitializeComponent();
    }
  }
}
