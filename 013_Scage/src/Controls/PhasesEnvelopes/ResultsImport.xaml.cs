using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
  /// <summary>
  /// Interaction logic for ResultsImport.xaml
  /// </summary>
  public partial class ResultsImport : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; this code-behind holds no other logic.
    /// </summary>
    public ResultsImport()
    {
      this.InitializeComponent();
    }
  }
}
