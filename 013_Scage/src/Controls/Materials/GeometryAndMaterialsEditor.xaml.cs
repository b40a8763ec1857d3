using System.Windows.Controls;

namespace Scage.Controls.Materials
{
  /// <summary>
  /// Interaction logic for GeometryAndMaterialsEditor.xaml
  /// </summary>
  public partial class GeometryAndMaterialsEditor : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; this code-behind holds no further logic.
    /// </summary>
    public GeometryAndMaterialsEditor()
    {
      this.InitializeComponent();
    }
  }
}
