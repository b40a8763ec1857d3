using System.Windows.Controls;

namespace Scage.Controls.Project
{
  /// <summary>
  /// Interaction logic for CaseProperties.xaml
  /// </summary>
  public partial class CaseProperties : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; this code-behind holds no other logic.
    /// </summary>
    public CaseProperties()
    {
      this.InitializeComponent();
    }
  }
}
