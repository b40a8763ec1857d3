/*
 * Code-behind that loads the editor's markup and adds an IsCollapsable flag. The flag is a
 * dependency property, so bindings and styles can set it.
 */
using System.Windows.Controls;
using System.Windows;

namespace Scage.Controls.Materials
{
  /// <summary>
  /// Interaction logic for SteelEditor.xaml
  /// </summary>
  public partial class SteelEditor : UserControl
  {
    public SteelEditor()
    {
      this.InitializeComponent();
    }

    public bool IsCollapsable
    {
      get { return (bool)GetValue(IsCollapsableProperty); }
      set { SetValue(IsCollapsableProperty, value); }
    }

    /// <summary>
    /// The registered default is false.
    /// </summary>
    public static readonly DependencyProperty IsCollapsableProperty =
       DependencyProperty.Register("IsCollapsable", typeof(bool), typeof(SteelEditor), new PropertyMetadata(false));

  }
}
