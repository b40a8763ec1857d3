using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
  /// <summary>
  /// Interaction logic for Envelopes.xaml
  /// </summary>
  public partial class Envelopes : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; this code-behind holds no other logic.
    /// </summary>
    public Envelopes()
    {
      this.InitializeComponent();
    }
  }
}
