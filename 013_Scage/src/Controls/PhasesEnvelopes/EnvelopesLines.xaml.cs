using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
  /// <summary>
  /// Interaction logic for EnvelopesLines.xaml
  /// </summary>
  public partial class EnvelopesLines : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; the imported namespaces are not used by this
    /// code-behind.
    /// </summary>
    public EnvelopesLines()
    {
      this.InitializeComponent();
    }
  }
}
