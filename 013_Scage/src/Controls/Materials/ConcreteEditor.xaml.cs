/*
 * Code-behind that builds the editor from its markup and adds an IsCollapsable flag. The flag is
 * stored as a WPF dependency property, so bindings, styles and triggers can set it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scage.Controls.Materials
{
  /// <summary>
  /// Interaction logic for ConcreteEditor.xaml
  /// </summary>
  public partial class ConcreteEditor : UserControl
  {
    public ConcreteEditor()
    {
      this.InitializeComponent();
    }

    public bool IsCollapsable
    {
      get { return (bool)GetValue(IsCollapsableProperty); }
      set { SetValue(IsCollapsableProperty, value); }
    }

    /// <summary>
    /// When nothing sets the flag, it reads false.
    /// </summary>
    public static readonly DependencyProperty IsCollapsableProperty =
      DependencyProperty.Register("IsCollapsable", typeof(bool), typeof(ConcreteEditor), new PropertyMetadata(false));

  }
}
