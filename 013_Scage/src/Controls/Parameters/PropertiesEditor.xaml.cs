using System.Windows.Controls;

namespace Scage.Controls.Parameters
{
  /// <summary>
  /// Interaction logic for PropertiesEditor.xaml
  /// </summary>
  public partial class PropertiesEditor : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; this code-behind holds no other logic.
    /// </summary>
    public PropertiesEditor()
    {
      this.InitializeComponent();
    }
  }
}
